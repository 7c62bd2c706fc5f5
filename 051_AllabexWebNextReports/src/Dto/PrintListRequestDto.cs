using Allabex.Core.DomainObjects;
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Nothing here has a default. Omitted lists, outcome, header and footer text stay null,
    /// polling stays false and linkTemplate stays null. Each entry in columns is a PrintColumn, so
    /// a column sent with only some values takes that class's defaults for the rest.
    /// </summary>
    public class PrintListRequestDto
    {
        /// <summary>
        /// Идентификатор кеша
        /// </summary>
        public string cache { get; set; }

        /// <summary>
        /// Код объекта
        /// </summary>
        public string objCode { get; set; }

        /// <summary>
        /// Родительский код
        /// </summary>
        public string clCode { get; set; }

        /// <summary>
        /// Подренципируемые строки
        /// </summary>
        public List<string> listChecked { get; set; }

        /// <summary>
        /// Колонки экспорта
        /// </summary>
        public List<PrintColumn> columns { get; set; }

        /// <summary>
        /// Результаты работы отчета
        /// </summary>
        public DocumentEditOutcome outcome { get; set; }

        /// <summary>
        /// Верхний колонтитул
        /// </summary>
        public string cHeader { get; set; }

        /// <summary>
        /// Нижний колонтитул
        /// </summary>
        public string cFooter { get; set; }

        /// <summary>
        /// Общий итог
        /// </summary>
        public string bTotal { get; set; }

        /// <summary>
        /// Заголовок Таб
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// Признак асинхронного ожидания печати
        /// </summary>
        public bool polling { get; set; }

        /// <summary>
        /// Связь печатной формы
        /// </summary>
        public int? linkTemplate { get; set; }
    }
}
