using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request with a document to save as its identifier.
/// </summary>
public class DocumentSaveIdentifierRequestDto
{
    public DocumentSaveIdentifier identifier { get; set; }
}
