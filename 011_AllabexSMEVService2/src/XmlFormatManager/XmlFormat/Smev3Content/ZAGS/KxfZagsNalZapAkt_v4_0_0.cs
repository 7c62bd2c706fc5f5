/*
 * Adds the NALZAPAKTResponse element and its 4.0.0 namespace to XmlElements for
 * ZagsNalZapAkt_v4_0_0_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public class KxfZagsNalZapAkt_v4_0_0 : KnownXmlFormat<ZagsNalZapAkt_v4_0_0_XmlFormat>
{
    public KxfZagsNalZapAkt_v4_0_0()
    {
        XmlElements.Add("NALZAPAKTResponse", "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0");
    }
}
