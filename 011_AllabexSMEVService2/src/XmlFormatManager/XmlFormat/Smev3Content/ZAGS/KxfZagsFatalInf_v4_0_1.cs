/*
 * Adds the FATALINFResponse element and its 4.0.1 namespace to XmlElements for
 * ZagsFatalInf_v4_0_1_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public class KxfZagsFatalInf_v4_0_1 : KnownXmlFormat<ZagsFatalInf_v4_0_1_XmlFormat>
{
    public KxfZagsFatalInf_v4_0_1()
    {
        XmlElements.Add("FATALINFResponse", "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1");
    }
}
