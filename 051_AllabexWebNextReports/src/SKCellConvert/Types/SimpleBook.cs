using System.Collections.Generic;

namespace Allabex.SKCellConvert.Types
{
    /// <summary>
    /// Книга отчёта: листы с ячейками, системные поля ячеек и описания их детализации
    /// </summary>
    public class SimpleBook
    {
        /// <summary> Имя файла книги </summary>
        public string RealFileName { get; set; }

        /// <summary> Листы книги по индексу листа </summary>
        public Dictionary<int, SimplePage> Pages { get; set; } = new Dictionary<int, SimplePage>();

        /// <summary> Идентификаторы системных полей по коду поля </summary>
        public Dictionary<string, int> SystemFields { get; set; }

        /// <summary> Описание детализации (XML) по коду системного поля </summary>
        public Dictionary<string, string> DetalizationDict { get; set; }

        /// <summary> Переменные настроек книги </summary>
        public Dictionary<string, string> NastrVariables { get; set; }
    }
}
