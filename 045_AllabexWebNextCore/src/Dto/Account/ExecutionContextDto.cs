using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.Account
{
    /// <summary>
    /// The service account the session is to work as.
    /// </summary>
    public class ExecutionContextDto
    {
        [JsonProperty("accountName")]
        public string AccountName { get; set; }
    }
}
