/*
 * Handles an FNSINNGroupResponse element in the 4.0.1 namespace. IsFNSInnGroup_v4_0_1 tests an
 * element. Processing passes the fixed info type FNS_INN_Group_4_0_1 to the inherited
 * Smev3InfoTypeSave and reports success without reading the element's content.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.FNS
{
    /// <summary>
    /// Реализует загрузку и обработку данных.
    /// </summary>
    public class FNSInnGroup_v4_0_1_XmlFormat : Smev3XmlFormat
    {
        public FNSInnGroup_v4_0_1_XmlFormat(
        XmlDocumentProcessing documentProcessing,
        IParentXmlFormat parentFormat,
        XmlElement element)
        : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsFNSInnGroup_v4_0_1(XmlElement element)
        {
            // Both the local name and the namespace must match exactly, because == compares
            // strings ordinally and case-sensitively.
            return (element.LocalName == "FNSINNGroupResponse") && (element.NamespaceURI == "urn://x-artefacts-fns-inn-group/root/270-24/4.0.1");
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(SMU.DomainObjects.Smev3.Smev3InfoType.FNS_INN_Group_4_0_1);

            return XmlProcessingResult.Successful;
        }
    }
}
