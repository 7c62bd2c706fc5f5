using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The user's answer when a sign-in asks whether to go on.
    /// </summary>
    public class SearchParamsDto
    {
        [JsonProperty("answer")]
        public bool Answer { get; set; }
    }
}
