using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request for the toolbar of an object's list or form, with the time of the client's copy.
/// </summary>
public class ToolbarRequestDto
{
    public ToolbarIdentifier identifier { get; set; }

    public DateTime? modificationTime { get; set; }
}
