/*
 * Detects the BenefitsCareForPeriodResponse root and processes it by passing only its info type to
 * the inherited Smev3InfoTypeSave. Nothing from the response content is read, so the element's
 * children have no effect on the result.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class BenefitsCareForPeriod_v1_0_1_XmlFormat : Smev3XmlFormat
    {
        public BenefitsCareForPeriod_v1_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsBenefitsCareForPeriod_v1_0_1(XmlElement element)
        {
            // The comparison is exact and case-sensitive on both parts. A namespace prefix does
            // not matter, because LocalName and NamespaceURI leave it out.
            return element.LocalName == "BenefitsCareForPeriodResponse" && element.NamespaceURI == "http://kvs.pfr.com/benefits-care-for-period/1.0.1";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.BenefitsCareForPeriodV1_0_1);

            return XmlProcessingResult.Successful;
        }
    }
}
