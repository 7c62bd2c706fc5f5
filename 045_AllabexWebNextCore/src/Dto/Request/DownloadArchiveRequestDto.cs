/*
 * JSON request body carrying a cache string and a list of link strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class DownloadArchiveRequestDto
    {
        [JsonProperty("cache")]
        public string Cache { get; set; }
        [JsonProperty("links")]
        public List<string> Links { get; set; }
    }
}
