using System;
using Allabex.Reports.DomainObjects;
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Модель запроса к методу Render контроллера MksController
    /// </summary>
    public class MKSRenderRequestDto
    {
        /// <summary>
        /// Ссылка на документ
        /// </summary>
        [JsonProperty("link")]
        public string Link { get; set; }

        /// <summary>
        /// Название документа
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Ид. задачи
        /// </summary>
        [JsonProperty("taskId")]
        public Guid TaskId { get; set; }

        /// <summary>
        /// Режим открытия документа
        /// </summary>
        [JsonProperty("mode")]
        public ReportEditMode? Mode { get; set; }

        /// <summary>
        /// Заголовок в Таб документа
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Признак сохранения документа в таблицу REPORTS
        /// </summary>
        [JsonProperty("useSaveReports")]
        public bool UseSaveReports { get; set; }

        /// <summary>
        /// Признак сохранения документа в таблицу PRIM
        /// </summary>
        [JsonProperty("useSavePrim")]
        public bool UseSavePrim { get; set; }
    }
}
