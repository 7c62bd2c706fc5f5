using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.UserSession
{
    /// <summary>
    /// Request for the session information.
    /// </summary>
    public class UserSessionInfoDto
    {
        /// <summary>
        /// LoginHint of the sign-in request.
        /// </summary>
        [JsonProperty("loginHint")]
        public string LoginHint { get; set; }
    }
}
