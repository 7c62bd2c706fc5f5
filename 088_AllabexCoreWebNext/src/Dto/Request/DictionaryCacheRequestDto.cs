using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request with the identifier of a dictionary opened on the web side.
/// </summary>
public class DictionaryCacheRequestDto
{
    public DictionaryCacheIdentifier identifier { get; set; }
}
