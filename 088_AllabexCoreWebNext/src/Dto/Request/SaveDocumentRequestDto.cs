using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request to save a document; noControl skips the checks of the user's access (null: checked).
/// </summary>
public class SaveDocumentRequestDto
{
    public DocumentSaveIdentifier documentSaveIdentifier { get; set; }

    public bool? noControl { get; set; }
}
