/*
 * Claims the PensionsForPeriodResponse root and processes it by handing a fixed info type to the
 * inherited Smev3InfoTypeSave. The response content is ignored, so nothing beyond that call
 * reaches storage.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class PensionsForPeriod_v1_0_1_XmlFormat : Smev3XmlFormat
    {
        public PensionsForPeriod_v1_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsPensionsForPeriod_v1_0_1(XmlElement element)
        {
            // The local name and the versioned namespace must both match. Another version's
            // namespace under the same name returns false.
            return element.LocalName == "PensionsForPeriodResponse" && element.NamespaceURI == "http://kvs.pfr.com/pensions-for-period/1.0.1";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.PensionsForPeriodV1_0_1);

            // The method never returns a failure result; only an exception from the base call
            // interrupts it.
            return XmlProcessingResult.Successful;
        }
    }
}
