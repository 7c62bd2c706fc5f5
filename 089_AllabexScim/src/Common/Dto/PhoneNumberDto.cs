using Newtonsoft.Json;

namespace Allabex.Scim.Common.Dto;

/// <summary>
/// SCIM phone number of a user.
/// </summary>
public class PhoneNumberDto
{
    [JsonProperty("value")]
    public string Value { get; set; }
}
