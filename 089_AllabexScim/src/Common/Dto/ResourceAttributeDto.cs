using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Allabex.Scim.Common.Dto;

/// <summary>
/// Description of one attribute of a schema extension.
/// </summary>
public class ResourceAttributeDto
{
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("description")]
    public string Description { get; set; }

    [JsonProperty("type")]
    [JsonConverter(typeof(StringEnumConverter), true)]
    public ResourceAttributeTypes Type { get; set; }

    [JsonProperty("required")]
    public bool Required { get; set; }

    [JsonProperty("schema")]
    public string Schema { get; set; }
}
