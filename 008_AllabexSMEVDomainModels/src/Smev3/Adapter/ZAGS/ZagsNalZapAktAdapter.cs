/*
 * Builds the NALZAPAKT request of version 4.0.0 and pairs it with that version's XSD. Unlike the
 * other builders here, it also sets ТипАГС, the record type, from the ags_type column. Person
 * entries come one per row of the second table through СведЗапрос, and КолДок reports how many
 * there are.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsNalZapAkt.v4_0_0;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.XML;

using ZagsTypes = Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsNalZapAkt.v4_0_0.ZagsNalZapAktTypes_v4_0_0;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.ZAGS;

/// <summary>
/// Адаптер запроса сведений о наличии записи акта (ЗАГС, 4.0.0). Первая таблица - запрос (req_id,
/// вид записи ags_type, основание norm_code и base_doc), вторая - по строке на человека (doc_id, fm, im, ot,
/// birth_date, snils, region); пустые значения уходят признаками отсутствия.
/// </summary>
public class ZagsNalZapAktAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
{
    protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
    {
        Xml xml = MakeRequestXml(outData);
        XmlValidate xmlValidate = new(xml, ZagsNalZapAkt_v4_0_0.XSD);
        return await Task.FromResult(xmlValidate);
    }

    private static Xml MakeRequestXml(Smev3OutData outData)
    {
        DataRow row = outData.FirstRow;
        // This yields one entry per row of the second table, in row order, so two rows give two
        // entries and a КолДок of "2".
        List<ZagsNalZapAkt_v4_0_0.СведЗапрос> сведЗапрос = [.. outData.Data.Tables[1].Rows.Cast<DataRow>().Select(СведЗапрос)];

        // ags_type goes through ToString and GetEnumValueByXmlEnumValue to select the ТипАГС
        // member, unlike the other columns, which use To<string>.
        var request = new ZagsNalZapAkt_v4_0_0.NALZAPAKTRequest
        {
            ИдЗапрос = row["req_id"].To<string>(),
            ТипАГС = row["ags_type"].ToString().GetEnumValueByXmlEnumValue<ZagsNalZapAkt_v4_0_0.ТипАГС>(),
            КолДок = сведЗапрос.Count.ToString(),
            СведОсн = new ZagsNalZapAkt_v4_0_0.СведОсн { КодНормОсн = row["norm_code"].To<string>(), СведДокОснТекст = row["base_doc"].To<string>() },
            СведЗапрос = сведЗапрос
        };
        return request;
    }

    private static ZagsNalZapAkt_v4_0_0.СведЗапрос СведЗапрос(DataRow row)
    {
        var сведФЛ = new ZagsNalZapAkt_v4_0_0.СведФЛ
        {
            ФИО = new ZagsTypes.ФИОПрТип { ФамилияТекст = row["fm"].To<string>(), ИмяТекст = row["im"].To<string>(), ОтчествоТекст = row["ot"].To<string>() },
            СНИЛС = Smev3Adapter.FormatSnils(row["snils"].To<string>())
        };
        // This is set after the initializer, so it writes into whatever ДатаРождЗнач the new
        // СведФЛ already holds. If that object were null, this line would throw.
        сведФЛ.ДатаРождЗнач.ДатаРождКаленд = row["birth_date"].To<DateTime?>();

        var сведЗапрос = new ZagsNalZapAkt_v4_0_0.СведЗапрос
        {
            ИдДок = row["doc_id"].To<string>(),
            СведФЛ = сведФЛ,
            РегионРегАГСТекст = row["region"].To<string>()
        };
        return сведЗапрос;
    }
}
