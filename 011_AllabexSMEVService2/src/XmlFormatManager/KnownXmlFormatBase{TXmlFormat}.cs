/*
 * Takes the format type from the type argument, which must implement IXmlFormat, so subclasses
 * only supply Check.
 */
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat;
using Allabex.SMEV.Utils.Extensions.Data;

namespace Allabex.SMEV.Service2.XmlFormatManager
{
    public abstract class KnownXmlFormatBase<TXmlFormat> : KnownXmlFormatBase
        where TXmlFormat : IXmlFormat
    {
        public override Type XmlFormatType => typeof(TXmlFormat);
    }
}
