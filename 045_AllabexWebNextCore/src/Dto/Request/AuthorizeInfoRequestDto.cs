using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Sign-in request: login, password and connection profile.
    /// </summary>
    public class AuthorizeInfoRequestDto
    {
        [JsonProperty("login")]
        public string Login { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        /// <summary>
        /// Connection profile whose database the user signs in to; empty for the default one.
        /// </summary>
        [JsonProperty("profile")]
        public string Profile { get; set; }
    }
}
