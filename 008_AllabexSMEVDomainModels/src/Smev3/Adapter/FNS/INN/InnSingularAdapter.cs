/*
 * Builds a SMEV 3 single INN request for one person on behalf of an organisation, validated
 * against the singular XSD. Both the organisation and the person are read from outData.FirstRow,
 * using column names that differ from the group adapter (Fm, DocType, DocWhom, Birthdate).
 * Optional patronymic, document date, issuer, issuer code and birthplace are set only when their
 * cell is not null, DBNull or empty. ИдЗапрос is a fresh Guid on every call, so repeated builds
 * from the same row differ.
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
    /// Адаптер для выгрузки ИНН
    /// </summary>
    public class InnSingularAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
    {
        protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
        {
            // No awaitable work happens here; the request is paired with the singular XSD and
            // returned as a completed task.
            Xml xml = MakeRequestXml(outData);
            XmlValidate xmlValidate = new(xml, FNSInnSingular_v4_0_1.XSD);
            return await Task.FromResult(xmlValidate);
        }

        private static Xml MakeRequestXml(Smev3OutData outData)
        {
            DataRow row = outData.FirstRow;

            var рЮЛ = new FNSInnSingular_v4_0_1.СведЮЛ
            {
                НаимОрг = row["UlName"].To<string>(),
                ОГРН = row["UlOgrn"].To<string>(),
                ИННЮЛ = row["UlInn"].To<string>()
            };
                var фИОТип = new ФИОТип
                {
                    Фамилия = row["Fm"].To<string>(),
                    Имя = row["Im"].To<string>()
                };

                // obj is reused for each optional column: it is read once, tested, and converted
                // only when present.
                object obj = row["Ot"];
                if (!obj.IsNullOrDBNullOrEmpty())
                {
                    фИОТип.Отчество = obj.To<string>();
                }

                // DocType and the joined series-number are set unconditionally; DocSer "AB" and
                // DocNum "123" give "AB 123".
                var удЛичнФЛТип = new УдЛичнФЛТип
                {
                    КодВидДок = row["DocType"].ToString()!,
                    СерНомДок = $"{row["DocSer"]} {row["DocNum"]}"
                };

                obj = row["DocDate"];
                if (!obj.IsNullOrDBNullOrEmpty())
                {
                    удЛичнФЛТип.ДатаДок = obj.To<DateTime>();
                }

                obj = row["DocWhom"];
                if (!obj.IsNullOrDBNullOrEmpty())
                {
                    удЛичнФЛТип.ВыдДок = obj.ToString()!;
                }

                obj = row["DocWhomCode"];
                if (!obj.IsNullOrDBNullOrEmpty())
                {
                    удЛичнФЛТип.КодВыдДок = obj.ToString()!;
                }

                // Birthdate is required and converted without a presence check.
                var сведФЛТип = new XML.Data.XML.Smev3.FNS.INN.v4_0_1.FNSInnCommons_v4_0_0.СведФЛТип
                {
                    ДатаРожд = row["Birthdate"].To<DateTime>(),
                    ФИО = фИОТип,
                    УдЛичнФЛ = удЛичнФЛТип
                };

                obj = row["Birthplace"];
                if (!obj.IsNullOrDBNullOrEmpty())
                {
                    сведФЛТип.МестоРожд = obj.ToString()!;
                }

            var request = new FNSInnSingular_v4_0_1.FNSINNSingularRequest()
            {
                ИдЗапрос = Guid.NewGuid().ToString(),
                СведЮЛ = рЮЛ,
                СведФЛ = сведФЛТип
            };
            return request;
        }
    }
}
