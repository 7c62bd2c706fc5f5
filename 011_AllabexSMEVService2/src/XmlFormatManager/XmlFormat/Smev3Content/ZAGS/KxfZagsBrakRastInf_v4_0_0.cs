/*
 * Adds the BRAKRASTINFResponse element and its 4.0.0 namespace to XmlElements for
 * ZagsBrakRastInf_v4_0_0_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public class KxfZagsBrakRastInf_v4_0_0 : KnownXmlFormat<ZagsBrakRastInf_v4_0_0_XmlFormat>
{
    public KxfZagsBrakRastInf_v4_0_0()
    {
        XmlElements.Add("BRAKRASTINFResponse", "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0");
    }
}
