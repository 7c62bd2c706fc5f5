using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Модель запроса к методу контроллера TmTemplateController
    /// </summary>
    public class TmRenderRequestDto : TmRequestDto
    {
        /// <summary>
        /// Параметры шаблона в случае его отсутствия в ст. шаблонах
        /// </summary>
        [JsonProperty("templateSettings")]
        public TemplateSettingsDto TemplateSettings { get; set; }
    }
}
