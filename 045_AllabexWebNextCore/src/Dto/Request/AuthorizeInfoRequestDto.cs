using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Sign-in request: login and password.
    /// </summary>
    public class AuthorizeInfoRequestDto
    {
        [JsonProperty("login")]
        public string Login { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
