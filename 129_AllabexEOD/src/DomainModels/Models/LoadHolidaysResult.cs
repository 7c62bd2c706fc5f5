using Allabex.Core.DomainObjects;

namespace Allabex.EOD.DomainModels.Models;

/// <summary>
/// What loading the holiday calendar gave: the files it processed and the report.
/// </summary>
public class LoadHolidaysResult
{
    public List<string> Links { get; set; } = new();

    public HtmlResult HtmlResult { get; set; }
}
