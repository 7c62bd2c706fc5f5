using Newtonsoft.Json;

namespace Allabex.Scim.Common.Dto;

/// <summary>
/// Description of a schema extension: its attributes and the endpoint it extends.
/// </summary>
public class SchemaDto
{
    [JsonProperty("schema")]
    public string Schema { get; set; }

    [JsonProperty("endpoint")]
    public string Endpoint { get; set; }

    [JsonProperty("attributes")]
    public ResourceAttributeDto[] Attributes { get; set; }
}
