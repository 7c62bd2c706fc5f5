/*
 * Request and response shapes for export calls: a BPMS export request that adds a router code, a
 * document protocol lookup, and a maket code query with its reply.
 */
using Allabex.Core.DomainObjects.EOD;

namespace Allabex.WebNext.EOD.Controllers.Dto;

public class BpmsExportRequestDto: ExportRequestDto
{
    public string routerCode { get; set; }
}

public class EodDocumentProtocolRequestDto
{
    public string objectCode { get; set; }
    public EodProtocolDirection direction { get; set; }
}

public class GetExportMaketCodeRequestDto
{
    public string protocolCode { get; set; }
}

public class GetExportMaketCodeResponseDto
{
    public string maketCode { get; set; }
}
