/*
 * Accepts an element as an EGRIP/EGRUL information response when its local name matches one of six
 * names, ignoring case. The namespace is not checked here; EgripEgrulSv_XmlFormat throws for
 * namespaces it does not know.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.EGRIP_EGRUL
{
    /// <summary>
    /// Формат XML ФНС м/в "cведений ЕГРИП/ЕГРЮЛ". Ver 4.0.0.
    /// </summary>
    public class KxfEgripEgrulSv : KnownXmlFormatBase<EgripEgrulSv_XmlFormat>
    {
        public override bool Check(System.Xml.XmlElement element)
        {
            var localNames = new List<string>
            {
                "OGRSVEGRIPResponse",
                "OTSVEGRIPResponse",
                "ZAKSVEGRIPResponse",

                "OGRSVEGRULResponse",
                "OTSVEGRULResponse",
                "ZAKRSVEGRULResponse"
            };

            return localNames.Contains(element.LocalName, StringComparer.OrdinalIgnoreCase);
        }
    }
}
