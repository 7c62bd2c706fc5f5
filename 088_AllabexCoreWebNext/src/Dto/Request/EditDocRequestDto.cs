using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request to open a record for editing.
/// </summary>
public class EditDocRequestDto
{
    public DocumentEditIdentifier identifier { get; set; }
}
