using Newtonsoft.Json;

namespace Allabex.Scim.Common.Dto;

/// <summary>
/// The application (complex) the identity manager provisions.
/// </summary>
public class ApplicationDto
{
    [JsonProperty("id")]
    public int Id { get; set; }
}
