/*
 * Pairs a format type with a check of whether an element matches it.
 */
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager;

public interface IKnownXmlFormat
{
    Type XmlFormatType { get; }
    bool Check(XmlElement element);
}
