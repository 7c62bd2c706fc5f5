/*
 * Checks that HtmlAgilityPackUtils.SelectNodes evaluates compiled XPath expressions using
 * ends-with and matches. These functions come from XsltContextEx, not from XPath 1.0.
 */
using System.Xml.XPath;
using Allabex.SMU.ROI.Utils;
using HtmlAgilityPack;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class RoiTests
    {
        [Fact]
        public void SelectNodes_UsesCustomXPathFunctions()
        {
            var document = new HtmlDocument();
            document.LoadHtml("<div><a href='a.pdf'>Объект 12</a><a href='b.htm'>Объект 7</a><a href='c.pdf'>Список</a></div>");
            var endsWith = XPathExpression.Compile("//a[ends-with(@href, '.pdf')]");
            // Each expression gets the custom context before it is used; without it, the extra
            // functions cannot be resolved at evaluation.
            endsWith.SetContext(new Allabex.SMU.ROI.Utils.XsltContextEx.XsltContextEx());
            var matches = XPathExpression.Compile("//a[matches(., 'Объект \\d+')]");
            matches.SetContext(new Allabex.SMU.ROI.Utils.XsltContextEx.XsltContextEx());

            // ends-with keeps a.pdf and c.pdf. matches tests the link text, so the two Объект
            // links with digits match and Список does not.
            Assert.Equal(new[] { "a.pdf", "c.pdf" }, Hrefs(HtmlAgilityPackUtils.SelectNodes(document.DocumentNode, endsWith)));
            Assert.Equal(new[] { "a.pdf", "b.htm" }, Hrefs(HtmlAgilityPackUtils.SelectNodes(document.DocumentNode, matches)));
        }

        /// <summary>
        /// Collects each node's href, null where it is missing, and sorts them so the assertions do
        /// not depend on document order.
        /// </summary>
        private static string[] Hrefs(HtmlNodeCollection nodes)
        {
            var result = new string[nodes.Count];
            for (var i = 0; i < nodes.Count; i++)
                result[i] = nodes[i].GetAttributeValue("href", null);
            System.Array.Sort(result);
            return result;
        }
    }
}
