/*
 * Maps a route's header JSON, whose keys are snake_case such as router_code, onto PascalCase
 * properties with Newtonsoft.Json. Day, Hour and Minute are non-nullable ints, so absent keys
 * leave them at 0.
 */
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto.BPMNReport
{
    public class BpmnRouteInfoDto
    {
        [JsonProperty("link")]
        public string Link { get; set; }

        [JsonProperty("router_code")]
        public string Code { get; set; }

        [JsonProperty("router_name")]
        public string Name { get; set; }

        [JsonProperty("router_sname")]
        public string SName { get; set; }

        [JsonProperty("desc_note")]
        public string Note { get; set; }

        [JsonProperty("router_day")]
        public int Day { get; set; }

        [JsonProperty("router_hour")]
        public int Hour { get; set; }

        [JsonProperty("router_minute")]
        public int Minute { get; set; }
    }
}
