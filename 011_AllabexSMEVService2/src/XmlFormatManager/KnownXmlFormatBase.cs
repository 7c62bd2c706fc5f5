/*
 * Abstract pair of a format type and the element test that selects it.
 */
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager
{
    public abstract class KnownXmlFormatBase : IKnownXmlFormat
    {
        public abstract Type XmlFormatType { get; }
        public abstract bool Check(XmlElement element);
    }
}
