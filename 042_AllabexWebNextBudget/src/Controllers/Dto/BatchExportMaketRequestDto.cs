using Allabex.Core.DomainObjects.Report;
using Allabex.Reports.Core.Enums;
using Newtonsoft.Json;
using System;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Code and ReportObjectUser are public fields, not properties. Their JsonProperty attributes
    /// fix the JSON names. Links starts as an empty array, so it is not null unless the client
    /// sends null. PrintFormat defaults to the enum's zero value when it is left out.
    /// </summary>
    public class BatchExportMaketRequestDto
    {
        /// <summary>
        /// Код печатной формы
        /// </summary>
        [JsonProperty("code")]
        public string Code;

        /// <summary>
        /// Идентификатор печатной формы
        /// </summary>
        [JsonProperty("reportObjectUser")]
        public ReportObjectUser ReportObjectUser;

        /// <summary>
        /// Xml-Декларация печатной формы
        /// </summary>
        [JsonProperty("reportXml")]
        public string ReportXml { get; set; }

        /// <summary>
        /// Идентификатор запроса
        /// </summary>
        [JsonProperty("rid")]
        public string Rid { get; set; }

        /// <summary>
        /// Множество внешних связей
        /// </summary>
        [JsonProperty("links")]
        public string[] Links { get; set; } = Array.Empty<string>();

        /// <summary>
        /// Формат вывода печатной формы
        /// </summary>
        [JsonProperty("printFormat")]
        public ReportFormatEnum PrintFormat { get; set; } = default;
    }
}
