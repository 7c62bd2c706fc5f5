using Allabex.Core.DomainObjects;

namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// The final result of an exchange: the report for the user and the files of its protocols.
/// </summary>
public class EodResult : IEodResult
{
    public HtmlResult HtmlResult { get; set; }

    public List<ProtocolResult> ProtocolResults { get; set; } = new();
}
