/*
 * A list of known elements with a two-string Add that builds and validates each entry.
 */
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager
{
    public class KnownXmlElementList : List<KnownXmlElement>
    {
        public void Add(string localName, string namespaceURI)
        {
            base.Add(new KnownXmlElement(localName, namespaceURI));
        }
    }
}
