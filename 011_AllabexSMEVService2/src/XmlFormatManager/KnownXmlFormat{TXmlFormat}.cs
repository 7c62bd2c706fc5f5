/*
 * Passes typeof(TXmlFormat) to the base, so subclasses such as KxfSoap only add their elements.
 */
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat;

namespace Allabex.SMEV.Service2.XmlFormatManager
{
    public class KnownXmlFormat<TXmlFormat> : KnownXmlFormat
        where TXmlFormat : IXmlFormat
    {
        public KnownXmlFormat() : base(typeof(TXmlFormat))
        {

        }
    }
}
