/*
 * Extends the base list init request with a BPMS document list identifier.
 */
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.Dto.Request;
namespace Allabex.WebNext.Core.Controllers.BPMS
{
    public class ListBpmsRequestDto : ListInitBaseRequestDto
    {
        public BPMSDocumentListIdentifier identifier { get; set; }
    }
}
