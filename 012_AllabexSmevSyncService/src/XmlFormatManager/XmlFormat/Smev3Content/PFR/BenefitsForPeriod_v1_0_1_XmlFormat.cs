/*
 * Matches the BenefitsForPeriodResponse root and, when processing it, hands a single fixed info
 * type to the inherited Smev3InfoTypeSave. The response contents are neither parsed nor saved.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class BenefitsForPeriod_v1_0_1_XmlFormat : Smev3XmlFormat
    {
        public BenefitsForPeriod_v1_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsBenefitsForPeriod_v1_0_1(XmlElement element)
        {
            // If the local name is right but the namespace belongs to another version, this
            // returns false.
            return element.LocalName == "BenefitsForPeriodResponse" && element.NamespaceURI == "http://kvs.pfr.com/benefits-for-period/1.0.1";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.BenefitsForPeriodV1_0_1);

            // The method has no failure path of its own; only an exception from the base call
            // stops it.
            return XmlProcessingResult.Successful;
        }
    }
}
