/*
 * Builds the EGRIP extract request for one individual entrepreneur from the first row of the
 * outgoing data and pairs it with the 4.0.6 schema for validation.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRIP.Vipip.v4_0_6;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.EGRIP
{
    /// <summary>
    /// Адаптер запроса выписки из ЕГРИП (ФНС, 4.0.6): индивидуальный предприниматель по ОГРНИП
    /// (столбец ogrnip) или, если он не задан, по ИНН (столбец inn); номер дела - столбец case_num.
    /// </summary>
    public class VipIPAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
    {
        protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
        {
            Xml xml = MakeRequestXml(outData);
            XmlValidate xmlValidate = new(xml, VipIP_v4_0_6.XSD);
            return await Task.FromResult(xmlValidate);
        }

        private static Xml MakeRequestXml(Smev3OutData outData)
        {
            DataRow row = outData.FirstRow;

            var запросИП = new VipIP_v4_0_6.ЗапросИП();
            object ogrnip = row["ogrnip"];
            // OGRNIP wins when it is present, and inn is read only when it is absent. Item holds
            // the value and ItemElementName names the choice element it stands for, so the two are
            // always set together.
            if (!ogrnip.IsNullOrDBNullOrEmpty())
            {
                запросИП.Item = ogrnip.To<string>();
                запросИП.ItemElementName = VipIP_v4_0_6.ЗапросИПТип.ОГРНИП;
            }
            else
            {
                запросИП.Item = row["inn"].To<string>();
                запросИП.ItemElementName = VipIP_v4_0_6.ЗапросИПТип.ИНН;
            }

            // A new GUID is made on each call, so building the request twice gives two different
            // document IDs.
            var request = new VipIP_v4_0_6.FNSVipIPRequest
            {
                ИдДок = Guid.NewGuid().ToString(),
                НомерДела = row["case_num"].To<string>(),
                ЗапросИП = запросИП
            };
            return request;
        }
    }
}
