/*
 * Describes a node in a tree of XML formats that holds child formats and child XML elements.
 */
using System.Collections.Generic;
using System.Xml;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat
{
    public interface IParentXmlFormat
    {
        List<IXmlFormat> ChildFormats { get; }

        List<XmlElement> ChildElements { get; }
    }
}
