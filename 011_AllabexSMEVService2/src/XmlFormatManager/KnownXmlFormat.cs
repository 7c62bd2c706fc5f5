/*
 * Names the format type to create and the elements that identify it; an element matching any
 * listed entry selects this format.
 */
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager
{
    /// <summary>
    /// Известный формат XML, который характеризуется определенным XmlElement bt определенным значением аттрибута xmlns.
    /// </summary>
    public class KnownXmlFormat : KnownXmlFormatBase
    {
        /// <summary>
        /// Set once at construction and never null.
        /// </summary>
        public override Type XmlFormatType { get; }

        public KnownXmlElementList XmlElements { get; } = new();

        public KnownXmlFormat(Type xmlFormatType)
        {
            if (xmlFormatType == null)
                throw new ArgumentNullException(nameof(xmlFormatType));

            this.XmlFormatType = xmlFormatType;
        }

        public override bool Check(XmlElement element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));

            // An empty XmlElements list makes every check return false.
            return XmlElements.Any(kxe => kxe.Check(element));
        }
    }
}
