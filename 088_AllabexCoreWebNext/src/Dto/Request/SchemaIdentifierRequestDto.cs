using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request for the settings or form of an object, with the time of the copy the client holds.
/// </summary>
public class SchemaIdentifierRequestDto
{
    public DocumentSchemaIdentifier identifier { get; set; }

    public DateTime? modificationTime { get; set; }
}
