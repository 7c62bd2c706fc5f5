/*
 * Request body carrying the one KBK dictionary identifier the controller reads.
 */
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.Enums;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class KBKRequestDto    
    {
            public DictionaryKBKIdentifier identifier { get; set; }
    }
}
