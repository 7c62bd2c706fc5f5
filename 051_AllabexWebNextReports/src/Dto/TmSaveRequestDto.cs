using System.Collections.Generic;
using Newtonsoft.Json;
using static Allabex.Reports.DomainModels.TemplateManagerModel;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Запрос на выполнения импорта/копирования/создания
    /// </summary>
    public class TmSaveRequestDto
    {
        /// <summary>
        /// Наименование шаблонов для операции
        /// </summary>
        [JsonProperty("codes")]
        public List<string> Codes { get; set; }

        /// <summary>
        /// Имена для присваивания в операции
        /// </summary>
        [JsonProperty("names")]
        public List<string> Names { get; set; }

        /// <summary>
        /// Системы
        /// </summary>
        [JsonProperty("systems")]
        public List<int> Systems { get; set; }

        /// <summary>
        /// Тип операции
        /// </summary>
        [JsonProperty("operationType")]
        public OperationType OperationType { get; set; }

        /// <summary>
        /// Признак поддержки только php операции
        /// </summary>
        [JsonProperty("isPostgre")]
        public bool IsPostgre { get; set; }
    }
}
