/*
 * Delete request listing the templates to remove as an array under the JSON key templates; if the
 * key is missing, Templates stays null.
 */
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using Newtonsoft.Json;using System.Collections.Generic;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TmDeleteRequestDto
    {
        [JsonProperty("templates")]
        public TemplateDto[] Templates { get; set; }
    }
}
