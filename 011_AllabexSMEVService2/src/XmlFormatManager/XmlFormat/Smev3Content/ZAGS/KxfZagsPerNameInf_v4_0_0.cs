/*
 * Adds the PERNAMEINFResponse element and its 4.0.0 namespace to XmlElements for
 * ZagsPerNameInf_v4_0_0_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public class KxfZagsPerNameInf_v4_0_0 : KnownXmlFormat<ZagsPerNameInf_v4_0_0_XmlFormat>
{
    public KxfZagsPerNameInf_v4_0_0()
    {
        XmlElements.Add("PERNAMEINFResponse", "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0");
    }
}
