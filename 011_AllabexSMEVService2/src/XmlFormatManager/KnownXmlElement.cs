/*
 * Describes one XML element by its local name and namespace URI, and tests whether a given
 * XmlElement is that element.
 */
using Allabex.SMEV.Utils.Extensions.Data;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager
{
    public class KnownXmlElement
    {
        public string LocalName { get; }
        public string NamespaceURI { get; }

        public KnownXmlElement(string localName, string namespaceURI)
        {
            // Empty names are rejected with ArgumentNullException, the same as null ones.
            if (string.IsNullOrEmpty(localName))
                throw new ArgumentNullException(nameof(localName));

            if (string.IsNullOrEmpty(namespaceURI))
                throw new ArgumentNullException(nameof(namespaceURI));

            this.LocalName = localName;
            this.NamespaceURI = namespaceURI;
        }

        public bool Check(XmlElement element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));

            // LocalName excludes the prefix, so soap:Envelope and env:Envelope both match when the
            // namespace URI is the same; both parts are compared through DataExtension.EqualsOIC.
            return DataExtension.EqualsOIC(LocalName, element.LocalName) &&
                DataExtension.EqualsOIC(NamespaceURI, element.NamespaceURI);
        }

        public override string ToString()
        {
            return LocalName + " : " + NamespaceURI;
        }
    }
}
