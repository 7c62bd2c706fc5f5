using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Adds the storage flag to TmRequestDto. The flag is false when omitted.
    /// </summary>
    public class TmIdRequestDto : TmRequestDto
    {
        /// <summary>
        /// Признак использования новой системы хранения
        /// </summary>
        [JsonProperty("isNewVersionDb")]
        public bool IsNewVersionDb { get; set; }
    }
}
