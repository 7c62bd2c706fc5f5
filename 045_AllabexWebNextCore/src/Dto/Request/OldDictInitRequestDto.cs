/*
 * Adds a DictionaryIdentifier to the list and dictionary init fields it inherits.
 */
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class OldDictInitRequestDto : OldListDictInitRequestDto
    {
        public DictionaryIdentifier identifier { get; set; }
    }
}
