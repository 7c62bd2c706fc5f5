/*
 * Base request identifying a template by name and id, both strings. TmIdRequestDto and
 * TmRenderRequestDto extend it, so every derived request shares these two JSON keys.
 */
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using Newtonsoft.Json;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TmRequestDto
    {
        [JsonProperty("templateName")]
        public string TemplateName { get; set; }

        [JsonProperty("templateId")]
        public string TemplateId { get; set; }
    }
}
