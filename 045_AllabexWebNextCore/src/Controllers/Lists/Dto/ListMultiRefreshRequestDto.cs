using System.Collections.Generic;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Controllers.Lists.Dto
{
    /// <summary>
    /// Запрос на обновление нескольких списков.
    /// </summary>
    public class ListMultiRefreshRequestDto
    {
        /// <summary>
        /// ID обновления.
        /// </summary>
        [JsonProperty("refreshId")]
        public string RefreshId { get; set; }

        /// <summary>
        /// Кэши для обновления.
        /// </summary>
        [JsonProperty("caches")]
        public Dictionary<string, string> Caches { get; set; }
    }
}
