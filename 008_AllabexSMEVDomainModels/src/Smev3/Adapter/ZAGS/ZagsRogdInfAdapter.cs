/*
 * Builds the birth-record inquiry XML from the outgoing data and pairs it with its schema for
 * validation. MakeRequestXml takes the request header from outData.FirstRow and turns each row of
 * the second table into one request entry through СведЗапрос, so the header and entry list come
 * from different tables of the same data set.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsRogdInf.v4_0_1;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.XML;

using ZagsTypes = Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsRogdInf.v4_0_1.ZagsRogdInfTypes_v4_0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.ZAGS;

/// <summary>
/// Адаптер запроса сведений о рождении (ЗАГС, 4.0.1). Первая таблица - запрос (req_id,
/// основание norm_code и base_doc), вторая - по строке на человека (doc_id, fm, im, ot,
/// birth_date, snils, region, member_type - тип участника записи); пустые значения уходят
/// признаками отсутствия.
/// </summary>
public class ZagsRogdInfAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
{
    protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
    {
        Xml xml = MakeRequestXml(outData);
        XmlValidate xmlValidate = new(xml, ZagsRogdInf_v4_0_1.XSD);
        // The XML is built synchronously, so the finished value is only wrapped in a task to fit
        // the async override.
        return await Task.FromResult(xmlValidate);
    }

    private static Xml MakeRequestXml(Smev3OutData outData)
    {
        DataRow row = outData.FirstRow;
        // The list is materialised first because its Count becomes КолДок; with no person rows,
        // КолДок is "0".
        List<ZagsRogdInf_v4_0_1.СведЗапрос> сведЗапрос = [.. outData.Data.Tables[1].Rows.Cast<DataRow>().Select(СведЗапрос)];

        var request = new ZagsRogdInf_v4_0_1.ROGDINFRequest
        {
            ИдЗапрос = row["req_id"].To<string>(),
            КолДок = сведЗапрос.Count.ToString(),
            СведОсн = new ZagsRogdInf_v4_0_1.СведОсн { КодНормОсн = row["norm_code"].To<string>(), СведДокОснТекст = row["base_doc"].To<string>() },
            СведЗапрос = сведЗапрос
        };
        return request;
    }

    private static ZagsRogdInf_v4_0_1.СведЗапрос СведЗапрос(DataRow row)
    {
        // member_type is matched against the XmlEnum values of ТипУчАЗ, not the C# member names.
        var сведФЛ = new ZagsRogdInf_v4_0_1.СведФЛ
        {
            ФИО = new ZagsTypes.ФИОПрТип { ФамилияТекст = row["fm"].To<string>(), ИмяТекст = row["im"].To<string>(), ОтчествоТекст = row["ot"].To<string>() },
            СНИЛС = Smev3Adapter.FormatSnils(row["snils"].To<string>()),
            ТипУчАЗ = row["member_type"].ToString().GetEnumValueByXmlEnumValue<ZagsRogdInf_v4_0_1.ТипУчАЗ>()
        };
        // This assigns inside ДатаРождЗнач, which the initializer above does not create, so it
        // relies on СведФЛ already holding that object.
        сведФЛ.ДатаРождЗнач.ДатаРождКаленд = row["birth_date"].To<DateTime?>();

        var сведЗапрос = new ZagsRogdInf_v4_0_1.СведЗапрос
        {
            ИдДок = row["doc_id"].To<string>(),
            СведФЛ = сведФЛ,
            РегионРегАГСТекст = row["region"].To<string>()
        };
        return сведЗапрос;
    }
}
