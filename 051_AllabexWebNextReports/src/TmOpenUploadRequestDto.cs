/*
 * Request naming a file to open or upload by directory and name, both bound from the JSON keys dir
 * and name with no checks here.
 */
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using Newtonsoft.Json;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TmOpenUploadRequestDto
    {
        [JsonProperty("dir")]
        public string Dir { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
