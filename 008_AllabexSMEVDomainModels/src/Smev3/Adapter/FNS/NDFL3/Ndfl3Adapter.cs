/*
 * Builds the 3-NDFL income request for the year in the year column, taken from the first row of
 * the outgoing data. The person is always named by fm and im, with ot added only when it is set.
 * The person is identified either by INN as a plain string or by a СведФЛ block with birth date
 * and identity document, and whichever is chosen goes into the request's single Item. The result
 * is paired with the 4.0.0 schema for validation.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.FNS.NDFL3DOH.v4_0_0;
using Allabex.SMEV.XML.XML;

using Ndfl3DohTypes = Allabex.SMEV.XML.Data.XML.Smev3.FNS.NDFL3DOH.v4_0_0.Ndfl3DohTypes_v4_0_0;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.NDFL3
{
    /// <summary>
    /// Адаптер запроса сведений о доходах по декларации 3-НДФЛ (ФНС, 4.0.0) за отчётный год
    /// (столбец year): физическое лицо (fm, im, ot) по ИНН (столбец inn) или, если он не задан, по
    /// документу (doc_type, doc_ser, doc_num) и дате рождения (birth_date).
    /// </summary>
    public class Ndfl3Adapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
    {
        protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
        {
            Xml xml = MakeRequestXml(outData);
            XmlValidate xmlValidate = new(xml, Ndfl3Doh_v4_0_0.XSD);
            return await Task.FromResult(xmlValidate);
        }

        private static Xml MakeRequestXml(Smev3OutData outData)
        {
            DataRow row = outData.FirstRow;

            var фиоФЛ = new Ndfl3DohTypes.PhysicalPersonNameType
            {
                FamilyName = row["fm"].To<string>(),
                FirstName = row["im"].To<string>()
            };

            object obj = row["ot"];
            // Patronymic is left unset when ot is reported null, DBNull or empty, while the family
            // and first names are always copied.
            if (!obj.IsNullOrDBNullOrEmpty())
            {
                фиоФЛ.Patronymic = obj.To<string>();
            }

            // item ends up as either a string, the INN, or a СведФЛ object. The request takes
            // either kind in its one Item property.
            object item;
            obj = row["inn"];
            if (!obj.IsNullOrDBNullOrEmpty())
            {
                item = obj.To<string>();
            }
            else
            {
                // Series and number are joined with one space, so doc_ser "1234" and doc_num
                // "567890" give "1234 567890". doc_type goes through ToString rather than
                // To<string>.
                item = new Ndfl3Doh_v4_0_0.СведФЛ
                {
                    ДатаРожд = row["birth_date"].To<DateTime>(),
                    УдЛичн = new Ndfl3DohTypes.IdentityDocumentShortType
                    {
                        DocumentCode = row["doc_type"].ToString()!,
                        SeriesNumber = $"{row["doc_ser"]} {row["doc_num"]}"
                    }
                };
            }

            var request = new Ndfl3Doh_v4_0_0.NDFL3DOHRequest
            {
                ИдЗапрос = Guid.NewGuid().ToString(),
                ОтчетГод = row["year"].To<string>(),
                ФИОФЛ = фиоФЛ,
                Item = item
            };
            return request;
        }
    }
}
