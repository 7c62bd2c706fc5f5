/*
 * Builds one SMEV 3 group INN request for an organisation and many people, validated against the
 * group XSD. The organisation comes from outData.FirstRow, and each row of the second table
 * becomes one СведФЛГруп entry carrying its own ReqId, in table order. Surname, name, document
 * type, series-number and birth date are always set. Patronymic, issuer, issuer code, document
 * date and birthplace are set only when their cells are not null, DBNull or empty, so absent ones
 * stay unset. Only the request side is defined here.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.FNS.INN.v4_0_1;
using Allabex.SMEV.XML.XML;
using ФИОТип = Allabex.SMEV.XML.Data.XML.Smev3.FNS.INN.v4_0_1.FNSInnCommons_v4_0_0.ФИОТип;
using УдЛичнФЛТип = Allabex.SMEV.XML.Data.XML.Smev3.FNS.INN.v4_0_1.FNSInnCommons_v4_0_0.УдЛичнФЛТип;
namespace Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.INN
{
    /// <summary>
    /// Адаптер для групповой выгрузки ИНН
    /// </summary>
    public class InnGroupAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
    {
        protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
        {
            // Building is synchronous; the result is paired with the group XSD and only wrapped in
            // a completed task.
            Xml xml = MakeRequestXml(outData);
            XmlValidate xmlValidate = new(xml, FNSInnGroup_v4_0_1.XSD);
            return await Task.FromResult(xmlValidate);
        }

        private static Xml MakeRequestXml(Smev3OutData outData)
        {
            DataRow row = outData.FirstRow;

            var рЮЛ = new FNSInnGroup_v4_0_1.СведЮЛ
            {
                НаимОрг = row["UlName"].To<string>(),
                OGRNCompany = row["UlOgrn"].To<string>(),
                ИННЮЛ = row["UlInn"].To<string>()
            };

            var request = new FNSInnGroup_v4_0_1.FNSINNGroupRequest()
            {
                СведЮЛ = рЮЛ,
                СведФЛГруп = new(outData.Data.Tables[1].Rows.Count)
            };

            foreach (DataRow rowFL in outData.Data.Tables[1].Rows.Cast<DataRow>())
            {
                var фИОТип = new ФИОТип
                {
                    Фамилия = rowFL["fm"].ToString()!,
                    Имя = rowFL["im"].ToString()!
                };

                if (!rowFL["ot"].IsNullOrDBNullOrEmpty())
                {
                    фИОТип.Отчество = rowFL["ot"].ToString()!;
                }

                // КодВидДок and the space-joined СерНомДок are always filled; the issuer and date
                // fields below are optional.
                var удЛичнФЛТип = new УдЛичнФЛТип
                {
                    КодВидДок = rowFL["DocTypeCode"].ToString()!,
                    СерНомДок = $"{rowFL["DocSer"]} {rowFL["DocNum"]}"
                };

                if (!rowFL["DocIssuer"].IsNullOrDBNullOrEmpty())
                {
                    удЛичнФЛТип.ВыдДок = rowFL["DocIssuer"].ToString()!;
                }

                if (!rowFL["DocIssuerCode"].IsNullOrDBNullOrEmpty())
                {
                    удЛичнФЛТип.КодВыдДок = rowFL["DocIssuerCode"].ToString()!;
                }

                if (!rowFL["DocDate"].IsNullOrDBNullOrEmpty())
                {
                    удЛичнФЛТип.ДатаДок = rowFL["DocDate"].To<DateTime>();
                }

                // birthdate is converted unconditionally, unlike the optional fields around it.
                var сведФЛТип = new XML.Data.XML.Smev3.FNS.INN.v4_0_1.FNSInnCommons_v4_0_0.СведФЛТип
                {
                    ДатаРожд = rowFL["birthdate"].To<DateTime>(),
                    ФИО = фИОТип,
                    УдЛичнФЛ = удЛичнФЛТип
                };

                if (!rowFL["birthplace"].IsNullOrDBNullOrEmpty())
                {
                    сведФЛТип.МестоРожд = rowFL["birthplace"].ToString()!;
                }

                var сведФЛГруп = new FNSInnGroup_v4_0_1.СведФЛГруп
                {
                    ИдЗапрос = rowFL["ReqId"].ToString()!,
                    СведФЛ = сведФЛТип
                };

                request.СведФЛГруп.Add(сведФЛГруп);
            }

            return request;
        }
    }
}
