using Newtonsoft.Json;

namespace Allabex.Scim.Common.Dto;

/// <summary>
/// SCIM e-mail of a user.
/// </summary>
public class EmailDto
{
    [JsonProperty("value")]
    public string Value { get; set; }

    [JsonProperty("primary")]
    public bool Primary { get; set; }
}
