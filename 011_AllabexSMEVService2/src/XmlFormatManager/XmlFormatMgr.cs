/*
 * Front for the two lookups that the container supplies: which format type fits an element, and a
 * ready format object for an element.
 */
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager
{
    public class XmlFormatMgr
    {
        private readonly GetXmlFormatType m_getXmlFormatType;
        private readonly GetXmlFormat m_getXmlFormat;

        public XmlFormatMgr(
            GetXmlFormatType getXmlFormatType,
            GetXmlFormat getXmlFormat)
        {
            m_getXmlFormatType = getXmlFormatType;
            m_getXmlFormat = getXmlFormat;
        }

        public Type? GetFormatType(XmlElement element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));

            // Null means that no known format claims the element.
            return m_getXmlFormatType(element);
        }

        public IXmlFormat? GetFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat? parentFormat, XmlElement element)
        {
            // Returns null when no known format matches; a new format adds itself to
            // parentFormat's ChildFormats in its constructor.
            return m_getXmlFormat(documentProcessing, parentFormat, element);
        }
    }
}
