using Allabex.Core.DomainModels;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Result of a sign-in: how the connection to the database ended, with the message for the user.
    /// </summary>
    public class AuthResultDto
    {
        [JsonProperty("connectionResult")]
        public ConnectionResult ConnectionResult { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
