/*
 * Builds and validates the SMEV 3 IDERN request from a DataSet and hands responses to an XSLT
 * step. GetRequestXmlAsync calls MakeRequestXml, which takes req_id from outData.FirstRow and
 * turns every row of the second table into one document through a chain of row mappers. Each
 * document gets personal details (name, sex, birth and death dates) and one of three identifier
 * shapes chosen by fl_id_type. Missing optional values are replaced by generated enum markers
 * rather than left out, and unknown date or identifier type codes throw UnexpectedValueException.
 */
using System.Data;

using Allabex.Core.Data;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Data.XML.Smev3.FNS.IDERN.v1_0_0;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.XML;

using IdErnTypes = Allabex.SMEV.XML.Data.XML.Smev3.FNS.IDERN.v1_0_0.IdErnTypes_v1_0_0;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.IDERN;

/// <summary>
/// Адаптер для получения идентификаторов
/// </summary>
public class IdErnAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
{
    /// <inheritdoc/>
    protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
    {
        // No awaitable work happens here, so the built request is paired with the IDERN XSD and
        // wrapped in a completed task.
        Xml xml = MakeRequestXml(outData);
        XmlValidate xmlValidate = new(xml, IdErn_v1_0_0.XSD);
        return await Task.FromResult(xmlValidate);
    }

    private Xml MakeRequestXml(Smev3OutData outData)
    {
        // Documents are built first so that КолДок is the count of the very list placed in
        // Документ.
        List<IdErn_v1_0_0.ЗапросДокумент> запросДокументы = ЗапросДокументы(outData);
        // ИдСвед is req_id parsed as a Guid and rewritten in Guid's standard string form; ДатаСвед
        // is the local clock at build time.
        var запросРезультат = new IdErn_v1_0_0.IDERNRequest
        {
            ИдСвед = outData.FirstRow["req_id"].To<Guid>().ToString(),
            ДатаСвед = DateTime.Now,
            КолДок = запросДокументы.Count.ToString(),
            Документ = запросДокументы
        };

        return запросРезультат;
    }

    private List<IdErn_v1_0_0.ЗапросДокумент> ЗапросДокументы(Smev3OutData outData)
    {
        // The second table holds one row per document; an empty table gives an empty list and
        // КолДок "0".
        DataTable documents = outData.Data.Tables[1];
        List<IdErn_v1_0_0.ЗапросДокумент> запросДокументы = [.. documents.Rows.Cast<DataRow>().Select(ЗапросДокумент)];

        return запросДокументы;
    }

    private IdErn_v1_0_0.ЗапросДокумент ЗапросДокумент(DataRow row)
    {
        // Every document gets the same fixed ПричДок value, Item2.
        var причДок = IdErn_v1_0_0.ЗапросДокументПричДок.Item2;
        IdErn_v1_0_0.ЗапросДокументСведФЛ сведФЛ = СведФЛ(row);
        object идФЛ = ИдФЛ(row);

        var запросДокумент = new IdErn_v1_0_0.ЗапросДокумент
        {
            ИдДок = row["doc_id"].To<Guid>().ToString(),
            ПричДок = причДок,
            СведФЛ = сведФЛ,
            ИдФЛ = идФЛ
        };

        return запросДокумент;
    }

    private IdErn_v1_0_0.ЗапросДокументСведФЛ СведФЛ(DataRow row)
    {
        IdErnTypes.ФИОТип фио = ФИО(row);
        object пол = Пол(row);
        object датаРожд = ДатаРожд(row);
        object датаСмерт = ДатаСмерт(row);

        var сведФЛ = new IdErn_v1_0_0.ЗапросДокументСведФЛ
        {
            ФИО = фио,
            Пол = пол,
            ДатаРожд = датаРожд,
            ДатаСмерт = датаСмерт,
        };
        return сведФЛ;
    }

    private object ДатаРожд(DataRow row)
    {
        // Birth and death dates share Дата, each with its own pair of columns and its own enum
        // marker for an absent date.
        object результат = Дата(row, "birth_date", "birth_date_type", IdErn_v1_0_0.ЗапросДокументСведФЛПрДатаРожд.Item0);
        return результат;
    }

    private object ДатаСмерт(DataRow row)
    {
        object результат = Дата(row, "death_date", "death_date_type", IdErn_v1_0_0.ЗапросДокументСведФЛПрДатаСмерт.Item0);
        return результат;
    }

    private object Дата(DataRow row, string dateColumn, string dateTypeColumn, object emptyValue)
    {
        // A null date returns the caller's marker without reading the type column, so the type
        // cell may be empty in that case.
        DateTime? дата = row[dateColumn].To<DateTime?>();
        if (!дата.HasValue)
            return emptyValue;

        int датаТип = row[dateTypeColumn].To<int>();
        // The type code picks the precision: 1 keeps the full date, 2 keeps year and month, 3
        // keeps year and day, and 4 keeps the year only. For 14.03.1985 with type 2, the result
        // has Год "1985", Месяц "3" and the day marker.
        object результат = датаТип switch
        {
            1 => дата.Value,
            2 => ДатаДокТип(дата.Value.Year, дата.Value.Month, null),
            3 => ДатаДокТип(дата.Value.Year, null, дата.Value.Day),
            4 => ДатаДокТип(дата.Value.Year, null, null),
            _ => throw new UnexpectedValueException(датаТип),
        };
        return результат;
    }

    private IdErnTypes.ДатаДокТип ДатаДокТип(int year, int? month, int? day)
    {
        // An absent month or day is filled with ДатаДокТип's own Item0 marker instead of a number.
        var результат = new IdErnTypes.ДатаДокТип
        {
            Год = year.ToString(),
            Месяц = month.HasValue ? month.Value.ToString() : IdErnTypes.ДатаДокТипПрМесяц.Item0,
            День = day.HasValue ? day.Value.ToString() : IdErnTypes.ДатаДокТипПрДень.Item0
        };

        return результат;
    }

    private object Пол(DataRow row)
    {
        string? пол = row["sex"].To<string>();
        if (string.IsNullOrWhiteSpace(пол))
            return IdErn_v1_0_0.ЗапросДокументСведФЛПрПол.Item0;

        // Non-blank text is mapped to the enum member whose XmlEnum value matches it.
        return пол.GetEnumValueByXmlEnumValue<IdErn_v1_0_0.ЗапросДокументСведФЛПол>();
    }

    private IdErnTypes.ФИОТип ФИО(DataRow row)
    {
        var фио = new IdErnTypes.ФИОТип
        {
            Фамилия = ЗначениеИлиПрОтсутствия(row, "fm", IdErnTypes.ФИОТипПрФамилия.Item0),
            Имя = ЗначениеИлиПрОтсутствия(row, "im", IdErnTypes.ФИОТипПрИмя.Item0),
            Отчество = ЗначениеИлиПрОтсутствия(row, "ot", IdErnTypes.ФИОТипПрОтчество.Item0)
        };

        return фио;
    }

    private static object ЗначениеИлиПрОтсутствия(DataRow row, string columnName, object emptyVal)
    {
        // DBNull.ToString() gives an empty string, so null, empty and whitespace cells all yield
        // the marker.
        string? значение = row[columnName].ToString();
        return string.IsNullOrWhiteSpace(значение) ? emptyVal : значение;
    }

    private object ИдФЛ(DataRow row)
    {
        int flIdType = row["fl_id_type"].To<int>();
        // Code 1 gives the SNILS/INN/ESIA/birth-act block, 2 gives an identity document, and 3
        // gives a work patent; any other code throws.
        object result = flIdType switch
        {
            1 => ЗапросДокументИдФЛ(row),
            2 => УдЛичнФЛТип(row),
            3 => СведПатентРР(row),
            _ => throw new UnexpectedValueException(flIdType),
        };
        return result;
    }

    private IdErn_v1_0_0.ЗапросДокументИдФЛ ЗапросДокументИдФЛ(DataRow row)
    {
        var идФЛ = new IdErn_v1_0_0.ЗапросДокументИдФЛ
        {
            СНИЛС = Smev3Adapter.FormatSnils(row["snils"].ToString()),
            ИННФЛ = row["inn"].ToString(),
            ИдЕСИА = row["esia_id"].ToString(),
            НомЗапРожд = row["birth_act_num"].ToString(),
            ДатаАктЗап = row["birth_act_date"].To<DateTime>()
        };

        return идФЛ;
    }

    private IdErn_v1_0_0.ЗапросДокументСведПатентРР СведПатентРР(DataRow row)
    {
        var типДок = row["work_doc_type"].ToString().GetEnumValueByXmlEnumValue<IdErn_v1_0_0.ЗапросДокументСведПатентРРТипДок>();
        var сведПатентРР = new IdErn_v1_0_0.ЗапросДокументСведПатентРР
        {
            ТипДок = типДок,
            СерДок = row["work_doc_ser"].ToString(),
            НомДок = row["work_doc_num"].ToString(),
            ДатаВыд = row["work_doc_date"].To<DateTime>()
        };
        return сведПатентРР;
    }

    private IdErnTypes.УдЛичнФЛТип УдЛичнФЛТип(DataRow row)
    {
        var удЛичнФЛТип = new IdErnTypes.УдЛичнФЛТип
        {
            КодВидДок = row["doc_type_code"].ToString()!,
            СерНомДок = $"{row["doc_ser"]} {row["doc_num"]}",
            ДатаДок = row["doc_date"].To<DateTime>()
        };

        return удЛичнФЛТип;
    }

    /// <summary>
    /// Обработка xml-овета от Smev3
    /// </summary>
    protected override async Task ProcessingResponseAsync(DataSource dataSource, Smev3RequestInfo requestInfo, CancellationToken cancellationToken)
    {
        // The response is transformed by the base ApplyXslt with the IdErnResponse.xml stylesheet;
        // the awaited completed task only keeps the async signature.
        ApplyXslt(dataSource, requestInfo, "IdErnResponse.xml");
        await Task.CompletedTask;
    }
}
