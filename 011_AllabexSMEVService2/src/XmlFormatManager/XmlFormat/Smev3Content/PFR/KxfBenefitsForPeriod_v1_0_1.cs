/*
 * Adds the BenefitsForPeriodResponse element name and its 1.0.1 namespace to XmlElements of the
 * known format bound to BenefitsForPeriod_v1_0_1_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class KxfBenefitsForPeriod_v1_0_1 : KnownXmlFormat<BenefitsForPeriod_v1_0_1_XmlFormat>
    {
        public KxfBenefitsForPeriod_v1_0_1()
        {
            XmlElements.Add(
                "BenefitsForPeriodResponse",
                "http://kvs.pfr.com/benefits-for-period/1.0.1");
        }
    }
}
