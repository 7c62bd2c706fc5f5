/*
 * Adds the ROGDINFResponse element and its 4.0.1 namespace to XmlElements for
 * ZagsRogdInf_v4_0_1_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public class KxfZagsRogdInf_v4_0_1 : KnownXmlFormat<ZagsRogdInf_v4_0_1_XmlFormat>
{
    public KxfZagsRogdInf_v4_0_1()
    {
        XmlElements.Add("ROGDINFResponse", "urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1");
    }
}
