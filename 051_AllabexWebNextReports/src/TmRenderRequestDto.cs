/*
 * Render request combining the template name and id from TmRequestDto with a TemplateSettingsDto,
 * whose public fields Newtonsoft binds directly.
 */
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using Newtonsoft.Json;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TmRenderRequestDto : TmRequestDto
    {
        [JsonProperty("templateSettings")]
        public TemplateSettingsDto TemplateSettings { get; set; }
    }
}
