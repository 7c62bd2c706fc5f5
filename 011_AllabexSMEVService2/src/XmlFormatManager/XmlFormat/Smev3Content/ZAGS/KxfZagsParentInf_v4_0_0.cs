/*
 * Adds the PARENTINFResponse element and its 4.0.0 namespace to XmlElements for
 * ZagsParentInf_v4_0_0_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public class KxfZagsParentInf_v4_0_0 : KnownXmlFormat<ZagsParentInf_v4_0_0_XmlFormat>
{
    public KxfZagsParentInf_v4_0_0()
    {
        XmlElements.Add("PARENTINFResponse", "urn://x-artefacts-zags-parentinf/root/112-56/4.0.0");
    }
}
