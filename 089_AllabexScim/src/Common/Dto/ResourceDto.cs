using Newtonsoft.Json;

namespace Allabex.Scim.Common.Dto;

/// <summary>
/// SCIM list of resources with the schemas they follow.
/// </summary>
public class ResourceDto<T>
{
    [JsonProperty("schemas")]
    public string[] Schemas { get; set; }

    [JsonProperty("Resources")]
    public IEnumerable<T> Resources { get; set; }
}
