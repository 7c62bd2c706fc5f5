using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.WebNext.Controllers.Lists.Dto;

/// <summary>
/// Request to open a dictionary as a list: the list request with the dictionary's identifier.
/// </summary>
public class ListDictInitRequestDto : ListInitBaseRequestDto
{
    public DictionaryIdentifier identifier { get; set; }
}
