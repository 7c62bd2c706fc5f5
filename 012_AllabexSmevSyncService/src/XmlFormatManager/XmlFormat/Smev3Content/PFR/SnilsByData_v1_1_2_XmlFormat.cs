using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    /// <summary>
    /// Only records the reply type; no data from this reply is saved.
    /// </summary>
    public class SnilsByData_v1_1_2_XmlFormat : Smev3XmlFormat
    {
        public SnilsByData_v1_1_2_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Both the root name and the 1.1.2 namespace must match.
        /// </summary>
        public static bool IsSnilsByData_v1_1_2(XmlElement element)
        {
            return element.LocalName == "SnilsByDataResponse" && element.NamespaceURI == "http://kvs.pfr.com/snils-by-data/1.1.2";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.SnilsByDataV1_1_2);

            return XmlProcessingResult.Successful;
        }
    }
}
