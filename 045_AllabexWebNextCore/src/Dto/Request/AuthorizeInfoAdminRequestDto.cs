using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Sign-in request of the administrator: login and password.
    /// </summary>
    public class AuthorizeInfoAdminRequestDto
    {
        [JsonProperty("login")]
        public string Login { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
