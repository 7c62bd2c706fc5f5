/*
 * Extends the dictionary list init request with a BPMS dictionary identifier.
 */
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.Dto.Request;
namespace Allabex.WebNext.Core.Controllers.BPMS
{
public class ListBpmsDictRequestDto : ListDictInitRequestDto
{
public BPMSDictionaryIdentifier identifier { get; set; }
}
}
