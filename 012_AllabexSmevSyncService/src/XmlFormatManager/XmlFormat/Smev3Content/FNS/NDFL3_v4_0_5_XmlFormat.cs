/*
 * Handles an NDFL3Response element in the 4.0.5 namespace. IsNDFL3_v4_0_5 tests an element.
 * Processing passes the fixed info type NDFL3_4_0_5 to the inherited Smev3InfoTypeSave and reports
 * success without reading the element's content.
 */
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using System.Xml;
using Allabex.SMU.DomainObjects.Smev3;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.FNS
{
    /// <summary>
    /// Реализует загрузку и обработку данных.
    /// </summary>
    public class NDFL3_v4_0_5_XmlFormat : Smev3XmlFormat
    {
        public NDFL3_v4_0_5_XmlFormat(
        XmlDocumentProcessing documentProcessing,
        IParentXmlFormat parentFormat,
        XmlElement element)
        : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsNDFL3_v4_0_5(XmlElement element)
        {
            // Both the local name and the namespace must match exactly, because == compares
            // strings ordinally and case-sensitively.
            return (element.LocalName == "NDFL3Response") && (element.NamespaceURI == "urn://x-artefacts-fns-ndfl3/root/210-10/4.0.5");
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.NDFL3_4_0_5);
            return XmlProcessingResult.Successful;
        }
    }
}
