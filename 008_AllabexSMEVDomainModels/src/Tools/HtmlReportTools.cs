using System.Net;
using Allabex.Core.DomainObjects;

namespace Allabex.SMEV.DomainModels.Tools;

/// <summary>
/// Reports shown to the user as HTML.
/// </summary>
public static class HtmlReportTools
{
    /// <summary>
    /// A report of the caption (as its heading) and the text, with the filter as its data.
    /// </summary>
    public static HtmlResult GetHtmlResult(string caption, string text, FilterResult filterResult)
    {
        var body = $"<h3>{WebUtility.HtmlEncode(caption)}</h3><p>{WebUtility.HtmlEncode(text)}</p>";
        return new HtmlResult(body, filterResult);
    }
}
