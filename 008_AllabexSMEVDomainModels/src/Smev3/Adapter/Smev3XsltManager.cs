/*
 * Looks up the XSL stylesheet tied to a Smev3InfoType and reports through its return value whether
 * that type has one. Each call builds a fresh dictionary of the known pairs and then queries it,
 * so no state is shared between calls.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using System.Collections.Generic;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    public static class Smev3XsltManager
    {
        public static bool GetXsl(Smev3InfoType infoType, out string xsl)
        {
            // The three SvEgripRequest versions share one stylesheet, as do the three
            // SvEgrulRequest versions; a repeated key here would make this initializer throw.
            var xsls = new Dictionary<Smev3InfoType, string>
            {
                { Smev3InfoType.VipIp_4_0_2, XML.Data.XML.Smev3.FNS.EGRIP.Vipip.v4_0_2.VipIP_v4_0_2.XSL },
                { Smev3InfoType.VipIp_4_0_5, XML.Data.XML.Smev3.FNS.EGRIP.Vipip.v4_0_5.VipIP_v4_0_5.XSL },
                { Smev3InfoType.VipIp_4_0_6, XML.Data.XML.Smev3.FNS.EGRIP.Vipip.v4_0_6.VipIP_v4_0_6.XSL },
                { Smev3InfoType.SvEgripRequest_4_0_1, XML.Data.XML.Smev3.FNS.SvEgripRequest.XSL },
                { Smev3InfoType.SvEgripRequest_4_0_2, XML.Data.XML.Smev3.FNS.SvEgripRequest.XSL },
                { Smev3InfoType.SvEgripRequest_4_0_6, XML.Data.XML.Smev3.FNS.SvEgripRequest.XSL },
                { Smev3InfoType.VipUl_4_0_2, XML.Data.XML.Smev3.FNS.EGRUL.Vipul.v4_0_2.VipUL_v4_0_2.XSL },
                { Smev3InfoType.VipUl_4_0_6, XML.Data.XML.Smev3.FNS.EGRUL.Vipul.v4_0_6.VipUL_v4_0_6.XSL },
                { Smev3InfoType.SvEgrulRequest_4_0_1, XML.Data.XML.Smev3.FNS.SvEgrulRequest.XSL },
                { Smev3InfoType.SvEgrulRequest_4_0_2, XML.Data.XML.Smev3.FNS.SvEgrulRequest.XSL },
                { Smev3InfoType.SvEgrulRequest_4_0_6, XML.Data.XML.Smev3.FNS.SvEgrulRequest.XSL },
                { Smev3InfoType.FnsZpvipegr_4_0_1, XML.Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1.FnsZpvipegr_v4_0_1.XSL }
            };

            // An unlisted type returns false and leaves xsl null.
            return xsls.TryGetValue(infoType, out xsl);
        }
    }
}
