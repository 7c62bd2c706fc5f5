using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Rules a new password must meet, sent when a password-recovery link is checked.
    /// </summary>
    public class PasswordPoliciesResponse
    {
        [JsonProperty("policies")]
        public string[] Policies { get; set; }
    }
}
