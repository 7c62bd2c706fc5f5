/*
 * Resolves an XPath variable by asking the context's ArgList for a parameter, using the stored
 * name and prefix, and reports itself as global, non-parameter and of any result type.
 */
using System.Xml.Xsl;
using System.Xml.XPath;

namespace Allabex.SMU.ROI.Utils.XsltContextEx
{
    public class XsltContextVariableEx : IXsltContextVariable
    {
        private readonly string m_prefix;
        private readonly string m_varName;

        public XsltContextVariableEx(string prefix, string varName)
        {
            m_prefix = prefix;
            m_varName = varName;
        }

        public object Evaluate(XsltContext xsltContext)
        {
            // The cast throws InvalidCastException if any other XsltContext type is passed in.
            var args = ((XsltContextEx) xsltContext).ArgList;
            return args.GetParam(m_varName, m_prefix);
        }

        public bool IsLocal { get { return false; } }

        public bool IsParam { get { return false; } }

        public XPathResultType VariableType { get { return XPathResultType.Any; } }
    }
}
