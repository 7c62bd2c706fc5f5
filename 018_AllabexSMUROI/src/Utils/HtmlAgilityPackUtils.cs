/*
 * Extensions for HtmlAgilityPack nodes. One turns a null node collection into an empty one. The
 * other runs a precompiled XPathExpression from a given node, building the navigator through a
 * non-public HtmlNodeNavigator constructor found by reflection.
 */
using System.Reflection;
using System.Xml.XPath;
using HtmlAgilityPack;

namespace Allabex.SMU.ROI.Utils
{
    public static class HtmlAgilityPackUtils
    {
        private static volatile ConstructorInfo m_htmlNodeNavigatorCtor;

        public static HtmlNodeCollection CreateIfNull(this HtmlNodeCollection htmlNodeCollection)
        {
            return htmlNodeCollection ?? new HtmlNodeCollection(null);
        }

        private static HtmlNodeNavigator CreateHtmlNodeNavigator(HtmlDocument document, HtmlNode currentNode)
        {
            // The constructor is looked up on the first call and reused afterwards; the field is
            // volatile, so other threads see the cached value.
            if (m_htmlNodeNavigatorCtor == null)
            {
                m_htmlNodeNavigatorCtor = typeof(HtmlNodeNavigator).GetConstructor(
                    BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(HtmlDocument), typeof(HtmlNode) }, null);
            }

            return (HtmlNodeNavigator)m_htmlNodeNavigatorCtor.Invoke(new object[] { document, currentNode });
        }

        public static HtmlNodeCollection SelectNodes(this HtmlNode node, XPathExpression expression)
        {
            var nodeCollection = new HtmlNodeCollection(null);

            // The navigator starts at the given node, so relative expressions are evaluated from
            // that node within its owning document.
            var htmlNodeNavigator = CreateHtmlNodeNavigator(node.OwnerDocument, node);
            var iterator = htmlNodeNavigator.Select(expression);
            if (iterator.Count == 0) return nodeCollection;
            // Each iterated item is a navigator positioned on a match, and its CurrentNode gives
            // the HTML node to collect.
            foreach (HtmlNodeNavigator item in iterator)
            {
                nodeCollection.Add(item.CurrentNode);
            }

            return nodeCollection;
        }
    }
}
