namespace Allabex.Smeta.Utils.Html.HtmlAgilityPack
{
    /// <summary>
    /// The HTML document of the HTML parser vendored under this namespace: the parser is the
    /// HtmlAgilityPack package.
    /// </summary>
    public class HtmlDocument : global::HtmlAgilityPack.HtmlDocument
    {
    }
}
