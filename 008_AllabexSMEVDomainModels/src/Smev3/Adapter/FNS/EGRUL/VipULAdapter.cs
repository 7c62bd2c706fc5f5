/*
 * Builds the EGRUL extract request for one legal entity from the first row of the outgoing data
 * and pairs it with the 4.0.6 schema for validation.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRUL.Vipul.v4_0_6;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.EGRUL
{
    /// <summary>
    /// Адаптер запроса выписки из ЕГРЮЛ (ФНС, 4.0.6): юридическое лицо по ОГРН (столбец ogrn) или,
    /// если он не задан, по ИНН (столбец inn); номер дела - столбец case_num.
    /// </summary>
    public class VipULAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
    {
        protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
        {
            Xml xml = MakeRequestXml(outData);
            XmlValidate xmlValidate = new(xml, VipUL_v4_0_6.XSD);
            return await Task.FromResult(xmlValidate);
        }

        private static Xml MakeRequestXml(Smev3OutData outData)
        {
            DataRow row = outData.FirstRow;

            var запросЮЛ = new VipUL_v4_0_6.ЗапросЮЛ();
            object ogrn = row["ogrn"];
            // OGRN wins when it is present, and inn is read only when it is absent. Item and
            // ItemElementName are always set as a pair, with ИННЮЛ as the element name in the inn
            // case.
            if (!ogrn.IsNullOrDBNullOrEmpty())
            {
                запросЮЛ.Item = ogrn.To<string>();
                запросЮЛ.ItemElementName = VipUL_v4_0_6.ЗапросЮЛТип.ОГРН;
            }
            else
            {
                запросЮЛ.Item = row["inn"].To<string>();
                запросЮЛ.ItemElementName = VipUL_v4_0_6.ЗапросЮЛТип.ИННЮЛ;
            }

            // Each call makes a new GUID for ИдДок, and the case number is copied from case_num as
            // To returns it.
            var request = new VipUL_v4_0_6.FNSVipULRequest
            {
                ИдДок = Guid.NewGuid().ToString(),
                НомерДела = row["case_num"].To<string>(),
                ЗапросЮЛ = запросЮЛ
            };
            return request;
        }
    }
}
