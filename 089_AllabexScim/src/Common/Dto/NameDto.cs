using Newtonsoft.Json;

namespace Allabex.Scim.Common.Dto;

/// <summary>
/// SCIM name of a user.
/// </summary>
public class NameDto
{
    [JsonProperty("formatted")]
    public string Formatted { get; set; }
}
