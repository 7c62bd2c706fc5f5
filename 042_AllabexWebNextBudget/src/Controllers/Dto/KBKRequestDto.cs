/*
 * Request wrapper whose only member is a DictionaryKBKIdentifier named identifier.
 */
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;



namespace Allabex.WebNext.Budget.Controllers.Dto;

public class KBKRequestDto
{
    public DictionaryKBKIdentifier identifier { get; set; }
}
