/*
 * An XsltContext for XPath evaluation that adds the custom functions listed in Functions. It
 * resolves every variable reference to a new XsltContextVariableEx, reports whitespace as
 * significant, and orders documents by ordinal comparison of their base URIs.
 */
using System.Xml.Xsl;
using System.Xml.XPath;

namespace Allabex.SMU.ROI.Utils.XsltContextEx
{
    public class XsltContextEx : XsltContext
    {
        /// <summary>
        /// Кастомные функции xPath
        /// </summary>
        private static readonly XsltContextFunction[] Functions =
        {
            new EndsWithFunction()
            , new MatchesFunction()
        };

        /// <summary>
        /// ArgList creates this on the first read, so the getter never returns null, even after
        /// null has been assigned.
        /// </summary>
        private XsltArgumentList m_argList;
        public XsltArgumentList ArgList
        {
            get
            {
                return m_argList ?? (m_argList = new XsltArgumentList());
            }
            set
            {
                m_argList = value;
            }
        }

        public override IXsltContextVariable ResolveVariable(string prefix, string name)
        {
            return new XsltContextVariableEx(prefix, name);
        }

        /// <summary>
        /// Matches on the function name only, ignoring the prefix and argument types; the first
        /// match in Functions wins, and null means the name is unresolved.
        /// </summary>
        public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] argTypes)
        {
            foreach (var function in Functions)
            {
                if (function.FunctionName.Equals(name)) return function;
            }

            return null;
        }

        public override bool PreserveWhitespace(XPathNavigator node)
        {
            return true;
        }

        /// <summary>
        /// Returns a negative, zero or positive value as baseUri sorts before, equal to or after
        /// nextbaseUri.
        /// </summary>
        public override int CompareDocument(string baseUri, string nextbaseUri)
        {
            return string.CompareOrdinal(baseUri, nextbaseUri);
        }

        public override bool Whitespace
        {
            get
            {
                return true;
            }
        }
    }
}
