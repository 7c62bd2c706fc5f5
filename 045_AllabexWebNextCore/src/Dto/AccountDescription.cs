using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// An account the user may sign in as.
    /// </summary>
    public class AccountDescription
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
