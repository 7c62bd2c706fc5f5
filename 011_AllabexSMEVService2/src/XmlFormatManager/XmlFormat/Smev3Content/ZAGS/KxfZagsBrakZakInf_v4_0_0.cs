/*
 * Adds the BRAKZAKINFResponse element and its 4.0.0 namespace to XmlElements for
 * ZagsBrakZakInf_v4_0_0_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public class KxfZagsBrakZakInf_v4_0_0 : KnownXmlFormat<ZagsBrakZakInf_v4_0_0_XmlFormat>
{
    public KxfZagsBrakZakInf_v4_0_0()
    {
        XmlElements.Add("BRAKZAKINFResponse", "urn://x-artefacts-zags-brakzakinf/root/112-54/4.0.0");
    }
}
