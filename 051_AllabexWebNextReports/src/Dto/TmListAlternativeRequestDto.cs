using System.Collections.Generic;
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Запрос на формирование печатной формы журнального списка
    /// </summary>
    public class TmListAlternativeRequestDto
    {
        /// <summary>
        /// Код объекта
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// Заголовок отчета
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Коллекция с сортировку и группировки
        /// </summary>
        [JsonProperty("columns")]
        public List<PrintColumn> Columns { get; set; }

        /// <summary>
        /// Флаг формирования
        /// </summary>
        [JsonProperty("isSummary")]
        public bool IsSummary { get; set; }
    }
}
