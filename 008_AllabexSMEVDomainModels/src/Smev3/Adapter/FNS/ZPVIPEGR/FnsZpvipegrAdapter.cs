/*
 * Builds the FNS request for an electronic EGRIP or EGRUL extract from the first row of the
 * outgoing data and pairs it with the 4.0.1 schema. Two choices shape the request: the object code
 * picks the registry and the kind of subject block, and the presence of ogrn picks between the
 * main registration number and INN. The applicant block, the fixed codes and the IDs are filled
 * the same way for both registries.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.ZPVIPEGR
{
    /// <summary>
    /// Адаптер запроса выписки из ЕГРИП или ЕГРЮЛ в электронном виде (ФНС, 4.0.1). Реестр - по коду
    /// объекта: FNS_ZPVIPEGRIP_REQ - ЕГРИП, иначе ЕГРЮЛ. Заявитель - организация (столбцы UlName,
    /// UlInn, UlOgrn); сведения - по ОГРН/ОГРНИП (столбец ogrn) или, если он не задан, по ИНН
    /// (столбец inn).
    /// </summary>
    public class FnsZpvipegrAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
    {
        public const string EgripObjCode = "FNS_ZPVIPEGRIP_REQ";

        protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
        {
            Xml xml = MakeRequestXml(outData);
            XmlValidate xmlValidate = new(xml, FnsZpvipegr_v4_0_1.XSD);
            return await Task.FromResult(xmlValidate);
        }

        private static Xml MakeRequestXml(Smev3OutData outData)
        {
            DataRow row = outData.FirstRow;
            // The object code is compared exactly and case-sensitively. Any other code, null
            // included, builds an EGRUL request.
            bool egrip = outData.ObjCode == EgripObjCode;
            object ogrn = row["ogrn"];
            // byOgrn decides both the value and its element name. For example, with an empty ogrn
            // the inn value is sent as ИННФЛВып on an EGRIP request and as ИННЮЛВып on an EGRUL
            // request.
            bool byOgrn = !ogrn.IsNullOrDBNullOrEmpty();
            string value = byOgrn ? ogrn.To<string>() : row["inn"].To<string>();

            object свед = egrip
                ? new FnsZpvipegr_v4_0_1.СведФЛ { Item = value, ItemElementName = byOgrn ? FnsZpvipegr_v4_0_1.СведФЛТип.ОГРНИПВып : FnsZpvipegr_v4_0_1.СведФЛТип.ИННФЛВып }
                : new FnsZpvipegr_v4_0_1.СведЮЛ { Item = value, ItemElementName = byOgrn ? FnsZpvipegr_v4_0_1.СведЮЛТип.ОГРНВып : FnsZpvipegr_v4_0_1.СведЮЛТип.ИННЮЛВып };

            // ИдЗаявл reuses the Link of the outgoing data, and ДатаЗаявл is today's local date.
            // The agency, service and purpose codes are the same for every request. The applicant
            // block is always the organization from UlName, UlInn and UlOgrn, whichever registry
            // is asked.
            var request = new FnsZpvipegr_v4_0_1.ZPVIPEGRRequest
            {
                ИдЗапрос = Guid.NewGuid().ToString(),
                ИдЗаявл = outData.Link,
                ДатаЗаявл = DateTime.Today,
                КодВедом = FnsZpvipegr_v4_0_1.КодВедом.CODE_10000001169,
                КодУслуги = FnsZpvipegr_v4_0_1.КодУслуги.CODE_10000001306,
                КодЦели = FnsZpvipegr_v4_0_1.КодЦели.CODE_314209493,
                Реестр = egrip ? FnsZpvipegr_v4_0_1.Реестр.CODE_EGRIP : FnsZpvipegr_v4_0_1.Реестр.CODE_EGRUL,
                СведЗаяв = new FnsZpvipegr_v4_0_1.СведЗаявЮЛ
                {
                    НаимОрг = row["UlName"].To<string>(),
                    ИННЮЛ = row["UlInn"].To<string>(),
                    ОГРН = row["UlOgrn"].To<string>()
                },
                Свед = свед
            };
            return request;
        }
    }
}
