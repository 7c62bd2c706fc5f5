/*
 * Recognises the BenefitsOnDateResponse root and handles it by passing one fixed info type to the
 * inherited Smev3InfoTypeSave. The body of the response is not read or stored.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class BenefitsOnDate_v1_0_1_XmlFormat : Smev3XmlFormat
    {
        public BenefitsOnDate_v1_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsBenefitsOnDate_v1_0_1(XmlElement element)
        {
            // Both checks are exact string comparisons. An element whose namespace differs in any
            // character is rejected.
            return element.LocalName == "BenefitsOnDateResponse" && element.NamespaceURI == "http://kvs.pfr.com/benefits-on-date/1.0.1";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.BenefitsOnDateV1_0_1);

            // Successful is returned unconditionally once the base call returns.
            return XmlProcessingResult.Successful;
        }
    }
}
