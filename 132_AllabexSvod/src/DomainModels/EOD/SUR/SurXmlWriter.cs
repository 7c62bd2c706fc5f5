using System.IO;
using System.Xml;

namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// Writes the content of a message of the interagency exchange with every element under the
    /// given prefix (e.g. RPNSUR:ChainMessageID), as the answer templates embed it.
    /// </summary>
    public class SurXmlWriter : XmlTextWriter
    {
        private readonly string m_prefix;

        public SurXmlWriter(string prefix, TextWriter writer) : base(writer)
        {
            m_prefix = prefix;
            // The prefix is written as part of the name: the templates declare it themselves.
            Namespaces = false;
        }

        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            base.WriteStartElement(null, string.IsNullOrEmpty(m_prefix) ? localName : m_prefix + ":" + localName, null);
        }
    }
}
