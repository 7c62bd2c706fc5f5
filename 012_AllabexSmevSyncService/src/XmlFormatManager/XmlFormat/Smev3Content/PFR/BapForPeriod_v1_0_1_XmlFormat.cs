/*
 * Recognises one response root and handles it by passing a fixed info type to the inherited
 * Smev3InfoTypeSave. The response body is never deserialized or stored here.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class BapForPeriod_v1_0_1_XmlFormat : Smev3XmlFormat
    {
        public BapForPeriod_v1_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsBapForPeriod_v1_0_1(XmlElement element)
        {
            // Both the local name and the versioned namespace must match; the same name in any
            // other namespace returns false.
            return element.LocalName == "BapForPeriodResponse" && element.NamespaceURI == "http://kvs.pfr.com/bap-for-period/1.0.1";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.BapForPeriodV1_0_1);

            // Success is reported whenever Smev3InfoTypeSave returns without throwing.
            return XmlProcessingResult.Successful;
        }
    }
}
