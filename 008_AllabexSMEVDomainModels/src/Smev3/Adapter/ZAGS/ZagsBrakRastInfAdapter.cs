/*
 * Builds the BRAKRASTINF request of version 4.0.0 from a DataSet and pairs it with that version's
 * XSD for validation. GetRequestXmlAsync calls MakeRequestXml, which takes request-level values
 * from FirstRow and turns each row of the second table into one СведЗапрос entry. Nothing is
 * stored between calls, so each request is built afresh from its input.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsBrakRastInf.v4_0_0;
using Allabex.SMEV.XML.XML;

using ZagsTypes = Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsBrakRastInf.v4_0_0.ZagsBrakRastInfTypes_v4_0_0;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.ZAGS;

/// <summary>
/// Адаптер запроса сведений о расторжении брака (ЗАГС, 4.0.0). Первая таблица - запрос (req_id,
/// основание norm_code и base_doc), вторая - по строке на человека (doc_id, fm, im, ot,
/// birth_date, snils, region); пустые значения уходят признаками отсутствия.
/// </summary>
public class ZagsBrakRastInfAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
{
    protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
    {
        Xml xml = MakeRequestXml(outData);
        XmlValidate xmlValidate = new(xml, ZagsBrakRastInf_v4_0_0.XSD);
        // The work is synchronous, and Task.FromResult only adapts the result to the asynchronous
        // override.
        return await Task.FromResult(xmlValidate);
    }

    private static Xml MakeRequestXml(Smev3OutData outData)
    {
        DataRow row = outData.FirstRow;
        // Rows keep their table order, and an empty table gives an empty list. A DataSet without a
        // second table makes this indexer throw.
        List<ZagsBrakRastInf_v4_0_0.СведЗапрос> сведЗапрос = [.. outData.Data.Tables[1].Rows.Cast<DataRow>().Select(СведЗапрос)];

        var request = new ZagsBrakRastInf_v4_0_0.BRAKRASTINFRequest
        {
            ИдЗапрос = row["req_id"].To<string>(),
            КолДок = сведЗапрос.Count.ToString(),
            СведОсн = new ZagsBrakRastInf_v4_0_0.СведОсн { КодНормОсн = row["norm_code"].To<string>(), СведДокОснТекст = row["base_doc"].To<string>() },
            СведЗапрос = сведЗапрос
        };
        return request;
    }

    private static ZagsBrakRastInf_v4_0_0.СведЗапрос СведЗапрос(DataRow row)
    {
        var сведФЛ = new ZagsBrakRastInf_v4_0_0.СведФЛ
        {
            ФИО = new ZagsTypes.ФИОПрТип { ФамилияТекст = row["fm"].To<string>(), ИмяТекст = row["im"].To<string>(), ОтчествоТекст = row["ot"].To<string>() },
            СНИЛС = Smev3Adapter.FormatSnils(row["snils"].To<string>())
        };
        // This is assigned through ДатаРождЗнач after the initializer, so that object must already
        // exist on a new СведФЛ or this line throws.
        сведФЛ.ДатаРождЗнач.ДатаРождКаленд = row["birth_date"].To<DateTime?>();

        var сведЗапрос = new ZagsBrakRastInf_v4_0_0.СведЗапрос
        {
            ИдДок = row["doc_id"].To<string>(),
            СведФЛ = сведФЛ,
            РегионРегАГСТекст = row["region"].To<string>()
        };
        return сведЗапрос;
    }
}
