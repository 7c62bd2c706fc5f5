/*
 * Request body for old BPMS document lists, which adds a document list identifier to the inherited
 * request fields.
 */
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.Dto.Request;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Controllers.BPMS
{
    public class OldBpmsDocListRequestDto : OldListDictInitRequestDto
    {
        public BPMSDocumentListIdentifier identifier { get; set; }
    }
}
