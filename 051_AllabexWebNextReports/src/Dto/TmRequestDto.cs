using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Base of TmIdRequestDto and TmRenderRequestDto. Both template values are strings and stay
    /// null when omitted.
    /// </summary>
    public class TmRequestDto
    {
        /// <summary>
        /// Наименование шаблона для обновления BIG_TEXT и TABLEAU
        /// </summary>
        [JsonProperty("templateName")]
        public string TemplateName { get; set; }

        /// <summary>
        /// Идентификатор шаблона
        /// </summary>
        [JsonProperty("templateId")]
        public string TemplateId { get; set; }
    }
}
