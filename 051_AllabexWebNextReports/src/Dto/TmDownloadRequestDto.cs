using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Inherits templateName, templateId and isNewVersionDb, and is itself the base of
    /// TmImportRequestDto.
    /// </summary>
    public class TmDownloadRequestDto : TmIdRequestDto
    {
        /// <summary>
        /// Тип просмотра
        /// </summary>
        [JsonProperty("viewType")]
        public string ViewType { get; set; }

        /// <summary>
        /// Отдельное окно
        /// </summary>
        [JsonProperty("standalone")]
        public bool Standalone { get; set; }
    }
}
