/*
 * Download request built on TmIdRequestDto, so it also carries templateName, templateId and
 * isNewVersionDb, plus viewType and the standalone flag.
 */
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using Newtonsoft.Json;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TmDownloadRequestDto: TmIdRequestDto
    {
        [JsonProperty("viewType")]
        public string ViewType { get; set; }

        /// <summary>
        /// A bool, so it reads false when the JSON omits standalone.
        /// </summary>
        [JsonProperty("standalone")]
        public bool Standalone { get; set; }
    }
}
