using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request to open a record for editing, with the time of the object's settings the client holds.
/// </summary>
public class DocumentEditRequestDto
{
    public DocumentEditIdentifier identifier { get; set; }

    /// <summary>
    /// When the client's copy of the object's settings was made; null when it has none.
    /// </summary>
    public DateTime? modificationTime { get; set; }
}
