/*
 * Import-from-service request: the document request plus the import protocol code to use.
 */
using Allabex.Core.WebNext.Dto.Request;

namespace Allabex.WebNext.EOD.Controllers.Dto
{
    public class EODLoadFromServiceRequestDto : DocumentSPRequestDto
    {
        public string importProtocolCode { get; set; }
    }
}
