/*
 * Adds the Response element in the 1.2.2 EGRN statement namespace for
 * EgrnStatement_v1_2_2_XmlFormat; only the namespace separates it from 1.1.2.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    public class KxfEgrnStatement_v1_2_2 : KnownXmlFormat<EgrnStatement_v1_2_2_XmlFormat>
    {
        public KxfEgrnStatement_v1_2_2()
        {
            XmlElements.Add("Response", "urn://x-artefacts-rosreestr-gov-ru/virtual-services/egrn-statement/1.2.2");
        }
    }
}
