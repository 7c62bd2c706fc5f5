using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Data of a password-recovery link, with the new password when it is saved.
    /// </summary>
    public class PasswordRecoveryParamsRequestDto
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
