using Newtonsoft.Json;

namespace Allabex.Scim.Common.Dto;

/// <summary>
/// Group membership of a SCIM user: the group's id and its name.
/// </summary>
public class UserGroupDto
{
    [JsonProperty("value")]
    public string Value { get; set; }

    [JsonProperty("display")]
    public string Display { get; set; }
}
