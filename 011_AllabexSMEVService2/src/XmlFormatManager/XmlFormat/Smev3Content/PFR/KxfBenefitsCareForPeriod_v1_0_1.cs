/*
 * Adds the BenefitsCareForPeriodResponse element name and its 1.0.1 namespace to XmlElements of
 * the known format bound to BenefitsCareForPeriod_v1_0_1_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class KxfBenefitsCareForPeriod_v1_0_1 : KnownXmlFormat<BenefitsCareForPeriod_v1_0_1_XmlFormat>
    {
        public KxfBenefitsCareForPeriod_v1_0_1()
        {
            XmlElements.Add(
                "BenefitsCareForPeriodResponse",
                "http://kvs.pfr.com/benefits-care-for-period/1.0.1");
        }
    }
}
