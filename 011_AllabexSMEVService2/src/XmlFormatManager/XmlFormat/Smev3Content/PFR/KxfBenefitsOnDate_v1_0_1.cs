/*
 * Adds the BenefitsOnDateResponse element name and its 1.0.1 namespace to XmlElements of the known
 * format bound to BenefitsOnDate_v1_0_1_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class KxfBenefitsOnDate_v1_0_1 : KnownXmlFormat<BenefitsOnDate_v1_0_1_XmlFormat>
    {
        public KxfBenefitsOnDate_v1_0_1()
        {
            XmlElements.Add(
                "BenefitsOnDateResponse",
                "http://kvs.pfr.com/benefits-on-date/1.0.1");
        }
    }
}
