/*
 * Carries report-signing parameters to and from JSON. Each property is bound to a camelCase key
 * through Newtonsoft.Json attributes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto.ReportSign
{
    public class ReportSignParam
    {
        [JsonProperty("isSigned")]
        public bool IsSigned { get; set; }
        /// <summary>
        /// Links has no initializer, so it stays null unless it is set.
        /// </summary>
        [JsonProperty("links")]
        public List<string> Links { get; set; }
        [JsonProperty("objectCode")]
        public string ObjectCode { get; set; }
        [JsonProperty("imageId")]
        public string ImageId { get; set; }
    }
}
