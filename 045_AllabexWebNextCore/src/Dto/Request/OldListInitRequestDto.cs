/*
 * Adds a DocumentListIdentifier to the list and dictionary init fields it inherits.
 */
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class OldListInitRequestDto : OldListDictInitRequestDto
    {
        public DocumentListIdentifier identifier { get; set; }
    }
}
