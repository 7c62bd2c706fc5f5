using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request for the accounts a certificate may sign in as.
    /// </summary>
    public class CertAccountsDto
    {
        [JsonProperty("certificate")]
        public string Certificate { get; set; }
    }
}
