/*
 * Registers the FNS extract response elements this format recognises: one local name for
 * entrepreneurs and one for legal entities. Each is paired with every namespace version that
 * EgripEgrulVip_XmlFormat can map to an info type.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.EGRIP_EGRUL
{
    public class KxfEgripEgrulVip : KnownXmlFormat<EgripEgrulVip_XmlFormat>
    {
        private const string FNSVipIPResponse = "FNSVipIPResponse";
        private const string FNSVipULResponse = "FNSVipULResponse";

        public KxfEgripEgrulVip()
        {
            XmlElements.Add(FNSVipIPResponse, "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.2");
            XmlElements.Add(FNSVipIPResponse, "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.5");
            XmlElements.Add(FNSVipIPResponse, "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.6");

            XmlElements.Add(FNSVipULResponse, "urn://x-artefacts-fns-vipul-tosmv-ru/311-14/4.0.2");
            XmlElements.Add(FNSVipULResponse, "urn://x-artefacts-fns-vipul-tosmv-ru/311-14/4.0.6");
        }
    }
}
