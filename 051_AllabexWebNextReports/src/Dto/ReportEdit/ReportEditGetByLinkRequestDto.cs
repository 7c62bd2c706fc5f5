/*
 * Request with a single link string, bound from the JSON key link.
 */
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto.ReportEdit
{
    public class ReportEditGetByLinkRequestDto
    {
        [JsonProperty("link")]
        public string Link { get; set; }
    }
}
