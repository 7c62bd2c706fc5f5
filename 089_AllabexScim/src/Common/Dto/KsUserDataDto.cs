using Newtonsoft.Json;

namespace Allabex.Scim.Common.Dto;

/// <summary>
/// Attributes of the "urn:ks:user:extension:schema" extension of a user.
/// </summary>
public class KsUserDataDto
{
    [JsonProperty("note")]
    public string Note { get; set; }

    [JsonProperty("certId")]
    public string CertId { get; set; }

    [JsonProperty("certIssuer")]
    public string CertIssuer { get; set; }
}
