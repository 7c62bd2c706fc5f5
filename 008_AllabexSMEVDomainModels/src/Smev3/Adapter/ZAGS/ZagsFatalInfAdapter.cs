/*
 * Builds the FATALINF request of version 4.0.1 for validation against that version's XSD.
 * GetRequestXmlAsync delegates to MakeRequestXml, which fills the header from FirstRow and
 * collects one СведЗапрос per row of the second table. The header count КолДок is taken from that
 * collection, so the two cannot disagree.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsFatalInf.v4_0_1;
using Allabex.SMEV.XML.XML;

using ZagsTypes = Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsFatalInf.v4_0_1.ZagsFatalInfTypes_v4_0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.ZAGS;

/// <summary>
/// Адаптер запроса сведений о смерти (ЗАГС, 4.0.1). Первая таблица - запрос (req_id,
/// основание norm_code и base_doc), вторая - по строке на человека (doc_id, fm, im, ot,
/// birth_date, snils, region); пустые значения уходят признаками отсутствия.
/// </summary>
public class ZagsFatalInfAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
{
    protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
    {
        Xml xml = MakeRequestXml(outData);
        XmlValidate xmlValidate = new(xml, ZagsFatalInf_v4_0_1.XSD);
        return await Task.FromResult(xmlValidate);
    }

    private static Xml MakeRequestXml(Smev3OutData outData)
    {
        // The header fields req_id, norm_code and base_doc are all read from this one row.
        DataRow row = outData.FirstRow;
        List<ZagsFatalInf_v4_0_1.СведЗапрос> сведЗапрос = [.. outData.Data.Tables[1].Rows.Cast<DataRow>().Select(СведЗапрос)];

        var request = new ZagsFatalInf_v4_0_1.FATALINFRequest
        {
            ИдЗапрос = row["req_id"].To<string>(),
            КолДок = сведЗапрос.Count.ToString(),
            СведОсн = new ZagsFatalInf_v4_0_1.СведОсн { КодНормОсн = row["norm_code"].To<string>(), СведДокОснТекст = row["base_doc"].To<string>() },
            СведЗапрос = сведЗапрос
        };
        return request;
    }

    private static ZagsFatalInf_v4_0_1.СведЗапрос СведЗапрос(DataRow row)
    {
        // The SNILS text passes through the base class's FormatSnils before it is stored, while
        // the three name parts are copied as read.
        var сведФЛ = new ZagsFatalInf_v4_0_1.СведФЛ
        {
            ФИО = new ZagsTypes.ФИОПрТип { ФамилияТекст = row["fm"].To<string>(), ИмяТекст = row["im"].To<string>(), ОтчествоТекст = row["ot"].To<string>() },
            СНИЛС = Smev3Adapter.FormatSnils(row["snils"].To<string>())
        };
        // birth_date is read as a nullable DateTime and written into the nested ДатаРождЗнач,
        // which must be non-null right after construction for this line to succeed.
        сведФЛ.ДатаРождЗнач.ДатаРождКаленд = row["birth_date"].To<DateTime?>();

        var сведЗапрос = new ZagsFatalInf_v4_0_1.СведЗапрос
        {
            ИдДок = row["doc_id"].To<string>(),
            СведФЛ = сведФЛ,
            РегионРегАГСТекст = row["region"].To<string>()
        };
        return сведЗапрос;
    }
}
