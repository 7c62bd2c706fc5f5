/*
 * A format node bound to one XML element and its parent node. Its Processing call returns one of
 * the XmlProcessingResult outcomes.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat
{
    public interface IXmlFormat : IParentXmlFormat
    {
        XmlDocumentProcessing DocumentProcessing { get; }

        IParentXmlFormat ParentFormat { get; }

        XmlElement Element { get; }

        XmlProcessingResult Processing();
    }
}
