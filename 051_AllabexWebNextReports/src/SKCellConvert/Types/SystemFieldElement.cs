using System.Collections.Generic;
using Allabex.Reports.DomainObjects.ReportManager.TaskArguments.ExecSqueryParams;

namespace Allabex.SKCellConvert.Types
{
    /// <summary>
    /// Пункт меню детализации ячейки отчёта, прочитанный из описания детализации системного поля
    /// </summary>
    public class SystemFieldElement
    {
        /// <summary> Наименование пункта меню </summary>
        public string Name { get; set; }

        /// <summary> Группа добавляемых параметров </summary>
        public string AddGroup { get; set; }

        /// <summary> Добавляемые настройки, через запятую </summary>
        public string AddNastr { get; set; }

        /// <summary> Добавляемые значения по кодам </summary>
        public Dictionary<string, string> AddValueDict { get; set; }

        /// <summary> Метод детализации (SQUERY, EXEC_TASK, PRINT_DOC ...) </summary>
        public string Method { get; set; }

        /// <summary> Код запроса </summary>
        public string SqueryCode { get; set; }

        /// <summary> Поле ссылки </summary>
        public string LinkField { get; set; }

        /// <summary> Поле кода объекта </summary>
        public string ObjCodeField { get; set; }

        /// <summary> Пункт меню печати документа </summary>
        public PrintDocMenuEnum PrintDocMenuItem { get; set; }

        /// <summary> Текст описания детализации </summary>
        public string DetailXmlText { get; set; }

        /// <summary> Индекс колонки ячейки </summary>
        public int ColumnIndex { get; set; }

        /// <summary> Индекс строки ячейки </summary>
        public int RowIndex { get; set; }

        /// <summary> Индекс листа ячейки </summary>
        public int SheetIndex { get; set; }

        /// <summary>
        /// Копия пункта; словарь добавляемых значений копируется, чтобы копии не делили его
        /// </summary>
        public SystemFieldElement GetCopy()
        {
            var copy = (SystemFieldElement)MemberwiseClone();
            if (AddValueDict != null)
                copy.AddValueDict = new Dictionary<string, string>(AddValueDict);
            return copy;
        }
    }
}
