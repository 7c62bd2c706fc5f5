using Allabex.Core.DomainObjects;
using Newtonsoft.Json;

namespace Allabex.Core.WebNext.Dto;

/// <summary>
/// What the web client needs to build a document form: the form's controls and the object's settings.
/// </summary>
public class SchemasEditDto
{
    [JsonProperty("editSchema")]
    public DocumentEditSchemaOutcome EditSchema { get; set; }

    [JsonProperty("settings")]
    public DocumentSettingsOutcome Settings { get; set; }
}
