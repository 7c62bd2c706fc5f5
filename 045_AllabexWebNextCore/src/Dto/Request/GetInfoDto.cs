/*
 * JSON request whose login_hint field must be present and non-null, or Newtonsoft deserialization
 * throws.
 */
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class GetInfoDto
    {
        [JsonProperty(PropertyName = "login_hint", Required = Required.Always)]
        public string LoginHint { get; set; }
    }
}
