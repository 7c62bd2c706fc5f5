/*
 * Stores a place-of-registration response from an MVD export. A subclass deserializes its response
 * and calls ResponseDataSaveAsync, which builds a two-table data set. It fills one head row with
 * the person and document details and one address row for each registration address item. It then
 * loads the tables as temp tables and runs a stored procedure, passing the response link as a
 * parameter. The head row's link_in_resp and each address row's link_up hold that same link, which
 * is what ties the addresses to their head row. Many address columns are created here but never
 * filled here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Exceptions;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.MvdGismuExportPlaceRegistration;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons.MvdGismuBasicTypes_v1_2_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons.MvdGismuRegistrationCommons_v1_2_0;
using Allabex.SMEV.XML.Serialization;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MVD;

/// <summary>
/// Родительский формат для сведений о регистрациях (из экспортов мвд)
/// </summary>
public abstract class MvdGismuExportPlaceRegistration_XmlFormat : Smev3XmlFormat
{
    private const string HEAD_TABLE = "place_reg_head";

    private const string ADDRESS_TABLE = "place_reg_adr";

    protected MvdGismuExportPlaceRegistration_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    /// <summary>
    /// This is the entry point for subclasses: linkInResp is the processing link, and response is
    /// any type that implements IPlaceRegistrationResponse.
    /// </summary>
    protected async Task ResponseDataSaveAsync(int linkInResp, IPlaceRegistrationResponse response, CancellationToken ct)
    {
        var data = CreateDataSet();

        FillResponseData(linkInResp, data, response);
        await ResponseDataSaveAsync(linkInResp, data, ct).ConfigureAwait(false);
    }

    private static void FillResponseData(int linkInResp, DataSet data, IPlaceRegistrationResponse response)
    {
        var headRow = NewRow(data, HEAD_TABLE);

        headRow["link_in_resp"] = linkInResp;
        headRow["reg_adr_type_code"] = response.RegAddressType;
        headRow["not_found_reg"] = response.NotFoundRegistration;

        // When PersonInfo is missing, all four person fields become null, and each is passed
        // through NullToDBNull.
        headRow["fm"] = NullToDBNull(response.PersonInfo?.LastName);
        headRow["im"] = NullToDBNull(response.PersonInfo?.FirstName);
        headRow["ot"] = NullToDBNull(response.PersonInfo?.MiddleName);
        headRow["birth_date"] = NullToDBNull(response.PersonInfo?.BirthDate);

        // An Item that is not an IDocumentInfo reaches FillDocument as null, so the doc columns
        // stay unset.
        FillDocument(headRow, response.Document.Item as IDocumentInfo);

        FillAddressData(linkInResp, data.Tables[ADDRESS_TABLE], response.Items);
    }

    private static void FillDocument(DataRow row, IDocumentInfo? documentInfo)
    {
        if (documentInfo == null) return;

        // An IDocumentInfo of a kind that GetDocType does not know throws here, which stops
        // processing before anything is saved.
        var docType = GetDocType(documentInfo);

        row["doc_type"] = docType;
        row["doc_ser"] = NullToDBNull(documentInfo.Series);
        row["doc_num"] = NullToDBNull(documentInfo.Number);
        row["doc_issue_date"] = NullToDBNull(documentInfo.IssueDate);
    }

    /// <summary>
    /// Maps the document class to a code: RussianPassport gives 1, ForeignPassport 2 and
    /// BirthCertificate 3; any other type throws UnexpectedValueException naming that type.
    /// </summary>
    private static int GetDocType(object document) => document switch
    {
        RussianPassport => 1,
        ForeignPassport => 2,
        BirthCertificate => 3,
        _ => throw new UnexpectedValueException(document.GetType())
    };

    private static void FillAddressData(int linkInResp, DataTable table, List<object>? adrItems)
    {
        // A null or empty list adds no address rows, but the head row is still filled and saved.
        if (adrItems == null || adrItems.Count == 0) return;

        // Only IRegAddressItem entries become rows and other entries in Items are skipped; for
        // example, three items of which two are IRegAddressItem give two rows.
        foreach (var item in adrItems!.Where(o => o is IRegAddressItem).Cast<IRegAddressItem>())
        {
            var row = table.NewRow();

            row["link_up"] = linkInResp;
            // Each row gets a fresh Guid, so two identical addresses still end up with different
            // row_guid values.
            row["row_guid"] = Guid.NewGuid();
            row["from_dt"] = NullToDBNull(item.FromDt);
            row["to_dt"] = NullToDBNull(item.ToDt);
            row["adress_guid"] = NullToDBNull(item.AdressGUID);
            row["full_address"] = NullToDBNull(item.FullAddress);

            table.Rows.Add(row);
        }
    }

    private async Task ResponseDataSaveAsync(int linkInResp, DataSet data, CancellationToken ct)
    {
        // The temp tables are created first, then the parameter is added and the procedure runs,
        // all on this one client; the client is disposed when the method returns.
        using var client = await GetDbClientAsync(ct).ConfigureAwait(false);

        await client.CreateTempTableAsync(data).ConfigureAwait(false);

        client.AddParameter("LinkInResp", linkInResp);
        await client.ExecuteNonQuerySpAsync("dbo.MvdPlaceRegistrationResponseSave").ConfigureAwait(false);
    }

    private static DataTable CreateHeadTable()
    {
        var table = new DataTable(HEAD_TABLE);

        table.Columns.Add("link_in_resp", typeof(int));
        table.Columns.Add("reg_adr_type_code", typeof(string));
        // This class never fills reg_adr_type; the RegAddressType value goes to reg_adr_type_code
        // instead.
        table.Columns.Add("reg_adr_type", typeof(int));
        table.Columns.Add("not_found_reg", typeof(bool));

        table.Columns.Add("fm", typeof(string));
        table.Columns.Add("im", typeof(string));
        table.Columns.Add("ot", typeof(string));
        table.Columns.Add("birth_date", typeof(DateTime));

        table.Columns.Add("doc_type", typeof(int));
        table.Columns.Add("doc_ser", typeof(string));
        table.Columns.Add("doc_num", typeof(string));
        table.Columns.Add("doc_issue_date", typeof(DateTime));

        return table;
    }

    private static DataTable CreateAddressTable()
    {
        var table = new DataTable(ADDRESS_TABLE);

        // The link column, the link_* columns and the house, corp, flat and room columns are never
        // assigned by FillAddressData.
        table.Columns.Add("link", typeof(int));
        table.Columns.Add("link_up", typeof(int));
        table.Columns.Add("row_guid", typeof(Guid));

        table.Columns.Add("from_dt", typeof(DateTime));
        table.Columns.Add("to_dt", typeof(DateTime));
        table.Columns.Add("adress_guid", typeof(string));
        table.Columns.Add("full_address", typeof(string));

        var parsedKladr = table.Columns.Add("parsed_kladr", typeof(bool));
        // With a default of false, every address row added here starts with parsed_kladr set to
        // false.
        parsedKladr.DefaultValue = false;

        table.Columns.Add("link_person", typeof(int));
        table.Columns.Add("link_reg", typeof(int));
        table.Columns.Add("link_adr", typeof(int));

        table.Columns.Add("link_country", typeof(int));
        table.Columns.Add("link_index", typeof(int));
        table.Columns.Add("link_region", typeof(int));
        table.Columns.Add("link_rayon", typeof(int));
        table.Columns.Add("link_city", typeof(int));
        table.Columns.Add("link_npunkt", typeof(int));
        table.Columns.Add("link_street", typeof(int));

        table.Columns.Add("house", typeof(string));
        table.Columns.Add("corp", typeof(string));
        table.Columns.Add("flat", typeof(string));
        table.Columns.Add("room", typeof(string));

        return table;
    }

    private static DataSet CreateDataSet()
    {
        var dataSet = new DataSet();

        // The tables are named HEAD_TABLE and ADDRESS_TABLE, and FillResponseData uses those names
        // to find each table again.
        dataSet.Tables.Add(CreateHeadTable());
        dataSet.Tables.Add(CreateAddressTable());

        return dataSet;
    }
}
