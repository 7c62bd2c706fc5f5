/*
 * Adds the BapForPeriodResponse element name and its 1.0.1 namespace to XmlElements of the known
 * format bound to BapForPeriod_v1_0_1_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class KxfBapForPeriod_v1_0_1 : KnownXmlFormat<BapForPeriod_v1_0_1_XmlFormat>
    {
        public KxfBapForPeriod_v1_0_1()
        {
            XmlElements.Add(
                "BapForPeriodResponse",
                "http://kvs.pfr.com/bap-for-period/1.0.1");
        }
    }
}
