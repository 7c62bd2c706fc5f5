/*
 * Request for the variants of one other-database item by query code, with an optional isMaket
 * flag.
 */
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto.VariousDB
{
    public class VDBGetVariantsRequestDto
    {
        public VariousDbItem variousDbItem {get;set;}
        public string squeryCode {get;set;}
        public bool? isMaket {get;set;}
    }
}
