/*
 * Handles a ZadorgResponse element in the 4.0.4 namespace. IsFNSZadorg_v4_0_4 tests an element.
 * Processing passes the fixed info type FNS_Zadorg_4_0_4 to the inherited Smev3InfoTypeSave and
 * reports success without reading the element's content.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.FNS
{    
        /// <summary>
        /// Реализует загрузку и обработку данных.
        /// </summary>
        public class FNSZadorg_v4_0_4_XmlFormat : Smev3XmlFormat
    {
        public FNSZadorg_v4_0_4_XmlFormat(
        XmlDocumentProcessing documentProcessing,
        IParentXmlFormat parentFormat,
        XmlElement element)
        : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsFNSZadorg_v4_0_4(XmlElement element)
        {
            // Both the local name and the namespace must match exactly, because == compares
            // strings ordinally and case-sensitively.
            return (element.LocalName == "ZadorgResponse") && (element.NamespaceURI == "urn://x-artefacts-fns-zadorg/root/548-04/4.0.4");
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(SMU.DomainObjects.Smev3.Smev3InfoType.FNS_Zadorg_4_0_4);
            return XmlProcessingResult.Successful;
        }
    }
}
