namespace Allabex.Core.DomainObjects.DataHelpers
{
    /// <summary>
    /// The HTML protocols shown to the user: the page's head, which the protocol's body (ending with
    /// &lt;/body&gt;&lt;/html&gt;) follows.
    /// </summary>
    public static class HtmlProtocolMaker
    {
        public static string GetHeader() =>
            "<html>\n<head>\n<meta charset=\"utf-8\">\n<style>\n" +
            ".protocol-grid-table{border-collapse:collapse;width:100%}\n" +
            ".protocol-grid-table__cell--head{text-align:left;font-weight:bold;border-bottom:1px solid #ccc}\n" +
            ".pr-g-tb__c{padding:2px 6px;border-bottom:1px solid #eee}\n" +
            "</style>\n</head>\n<body>\n";
    }
}
