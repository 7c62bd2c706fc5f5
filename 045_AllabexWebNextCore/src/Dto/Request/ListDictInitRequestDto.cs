using System.ComponentModel.DataAnnotations;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Opening of a dictionary as a list: the list request with the dictionary's identifier.
    /// </summary>
    public class ListDictInitRequestDto : ListInitBaseRequestDto
    {
        [Required]
        public DictionaryIdentifier identifier { get; set; }
    }
}
