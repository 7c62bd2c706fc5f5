using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Templates stays null, not an empty array, when omitted.
    /// </summary>
    public class TmDeleteRequestDto
    {
        /// <summary>
        /// Массив шаблонов для удаления
        /// </summary>
        [JsonProperty("templates")]
        public TemplateDto[] Templates { get; set; }
    }
}
