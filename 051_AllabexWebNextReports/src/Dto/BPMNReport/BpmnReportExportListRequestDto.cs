/*
 * Request body combining route header info, route element arrays and a Base64 PNG image, bound to
 * camelCase JSON keys.
 */
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto.BPMNReport
{
    public class BpmnReportExportListRequestDto
    {
        [JsonProperty("routeInfo")]
        public BpmnRouteInfoDto RouteInfo { get; set; }

        [JsonProperty("routeData")]
        public BpmnRouteDataDto RouteData { get; set; }

        [JsonProperty("pngBase64")]
        public string PngBase64 { get; set; }
    }
}
