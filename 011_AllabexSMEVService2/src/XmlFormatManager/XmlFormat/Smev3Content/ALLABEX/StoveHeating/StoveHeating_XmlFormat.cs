/*
 * Processes stove-heating messages of versions 1.0.0 and 1.0.1 through one version-neutral
 * interface. ProcessingAsync gets the version from the element, records an info type and stops
 * early for responses, then deserializes a request into the matching versioned type. A request
 * whose RequestID is in a fixed reference table is answered with a stored embedded response
 * carrying the request's OKTMO and ISC. Any other request is flattened into a one-row DataSet
 * table and passed to the database through a temp table and a stored procedure. The message link,
 * parsed as an integer, ties saved rows and sent responses to the incoming request.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Xml;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.Resources.SMEV_3_REF_MSG.ALLABEX.StoveHeating.v1_0_0;
using Allabex.SMEV.XML.Data.Resources.SMEV_3_REF_MSG.ALLABEX.StoveHeating.v1_0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_0;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_0.StoveHeating_v1_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1.StoveHeating_v1_0_1;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.XML.XML;
using ConnectionSettings = Allabex.DbClient.ConnectionSettings;
using StoveHeatingRequestType = Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_0.StoveHeating_v1_0_0.StoveHeatingRequestType;
using StoveHeatingResponseType = Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_0.StoveHeating_v1_0_0.StoveHeatingResponseType;
using StoveHeatingRequestType_v1_0_1 = Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1.StoveHeating_v1_0_1.StoveHeatingRequestType;
using StoveHeatingResponseType_v1_0_1 = Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1.StoveHeating_v1_0_1.StoveHeatingResponseType;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.StoveHeating;

public class StoveHeating_XmlFormat : Smev3XmlFormat
{
    /// <summary>
    /// This name is used both as the DataTable name and to look the table up in FillData, so the
    /// two must stay equal.
    /// </summary>
    private const string HEAD_TABLE = "stoveheating_head";

    public StoveHeating_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
    {
        // An element outside the known namespaces fails here before any info type is recorded; the
        // out version drives every later ByVersion choice.
        if (!StoveHeatingHelper.IsStoveHeatingNS(Element, out var version)) return XmlProcessingResult.Fail;

        // ByVersion takes one factory per version, in the order 1.0.0 then 1.0.1, matching the
        // deserializers below.
        var infoType = StoveHeatingHelper.ByVersion(version,
            () => Smev3InfoType.Request,
            () => Smev3InfoType.Response);

        await Smev3SetInfoTypeAsync(infoType, cancellationToken).ConfigureAwait(false);

        // Response elements end here after their info type is saved, with nothing deserialized or
        // stored. The comparison is an exact ordinal ==, unlike the EqualsOIC check in
        // KxfStoveHeating.
        if (IsStoveHeatingResponse(Element)) return XmlProcessingResult.Successful;

        // Both versioned request types are read through IStoveHeatingRequestType, so the code
        // after this line does not depend on the version.
        var request = StoveHeatingHelper.ByVersion<StoveHeatingHelper.IStoveHeatingRequestType>(version,
            () => Serializer.DeserializeFromXmlElement<StoveHeatingRequestType>(Element),
            () => Serializer.DeserializeFromXmlElement<StoveHeatingRequestType_v1_0_1>(Element));

        // Test requests are answered and never saved, so no database row is written for them.
        if (IsTestStoveHeatingRequest(version, request, out var responseResourceUri))
        {
            await SendTestStoveHeatingResponseAsync(version, responseResourceUri, request.OKTMO, request.ISC, cancellationToken).ConfigureAwait(false);
            return XmlProcessingResult.Successful;
        }

        // int.Parse throws FormatException if the link is not an integer, so the request is then
        // not saved.
        await ProcessingAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), request, cancellationToken).ConfigureAwait(false);
        return XmlProcessingResult.Successful;
    }

    private static bool IsStoveHeatingResponse([NotNull] XmlElement element)
    {
        return element.LocalName == "StoveHeatingResponse";
    }

    private async Task ProcessingAsync(int linkInReq, [NotNull] StoveHeatingHelper.IStoveHeatingRequestType request, CancellationToken cancellationToken)
    {
        await SaveDataAsync(linkInReq, request, cancellationToken).ConfigureAwait(false);
    }

    private async Task SaveDataAsync(int linkInReq, StoveHeatingHelper.IStoveHeatingRequestType request, CancellationToken cancellationToken)
    {
        // The DataSet holds one table with the fixed column set from CreateHeadTable, and FillData
        // writes into those same column names.
        var data = CreateDataSet();
        FillData(linkInReq, data, request);
        await SaveDataAsync(data, cancellationToken).ConfigureAwait(false);
    }

    private async Task SaveDataAsync(DataSet data, CancellationToken cancellationToken)
    {
        // The temp table is created before the procedure runs, and both calls use the same client,
        // which is disposed when the using block ends.
        using (var client = await GetDbClientAsync(cancellationToken).ConfigureAwait(false))
        {
            await client.CreateTempTableAsync(data).ConfigureAwait(false);
            await client.ExecuteNonQuerySpAsync("dbo.stove_heating3_request_save").ConfigureAwait(false);
        }
    }

    private static void FillData(int linkInReq, DataSet data, [NotNull] StoveHeatingHelper.IStoveHeatingRequestType request)
    {
        // Columns that no Fill method sets keep their default DBNull value.
        var headRow = NewRow(data.Tables[HEAD_TABLE]);
        headRow["LINK_IN_REQ"] = linkInReq;
        headRow["ISC"] = request.ISC;
        headRow["OKTMO"] = request.OKTMO;
        headRow["REQ_ID"] = request.RequestID;
        // The null-conditional chain passes null when Declarant or Item is missing; FillPersonName
        // and FillIdentityDocument then return without writing.
        FillPersonName(headRow, request.Declarant?.Item?.PersonName);
        FillIdentityDocument(headRow, request.Declarant?.Item?.IdentityDocument);
        // The prefix must be "ADR", because AddAdrColumns creates only ADR_ columns; with any
        // other prefix the DataRow indexer would throw for an unknown column.
        FillBuildingAddress(headRow, "ADR", request.BuildingAddress);
    }

    private static void FillBuildingAddress(DataRow row, [NotNull] string prefix, [NotNull] StoveHeatingHelper.BaseAddressType address)
    {
        if (address == null) return;
        // The cast to object lets ?? combine a string with DBNull.Value, so a missing value is
        // stored as a database null. The same pattern is used below.
        row[prefix + "_REGION_CODE"] = address.Region?.Code ?? (object)DBNull.Value;
        // With prefix "ADR", this writes ADR_REGION_TYPE and ADR_REGION_NAME.
        FillAddressElement(row, prefix, "REGION", address.Region);
        FillAddressElement(row, prefix, "DISTRICT", address.District);
        FillAddressElement(row, prefix, "CITY", address.City);
        FillAddressElement(row, prefix, "NPUNKT", address.PopulatedLocality);
        FillAddressElement(row, prefix, "STREET", address.Street);
        row[prefix + "_HOUSE_NUM"] = address.HouseNumber ?? (object)DBNull.Value;
        row[prefix + "_BUILDING_NUM"] = address.BuildingNumber ?? (object)DBNull.Value;
        row[prefix + "_APARTMENT_NUM"] = address.ApartmentNumber ?? (object)DBNull.Value;
    }

    private static void FillAddressElement(DataRow row, [NotNull] string prefix, [NotNull] string elementName, StoveHeatingHelper.BaseAddressElementType addressElement)
    {
        // A missing address part leaves both of its columns as DBNull.
        if (addressElement == null) return;
        row[prefix + "_" + elementName + "_TYPE"] = addressElement.Type ?? (object)DBNull.Value;
        row[prefix + "_" + elementName + "_NAME"] = addressElement.Name ?? (object)DBNull.Value;
    }

    private static void FillIdentityDocument(DataRow row, [NotNull] StoveHeatingHelper.BaseIdentityDocumentType identityDocument)
    {
        if (identityDocument == null) return;
        row["DOC_TYPE_CODE"] = identityDocument.DocumentCode ?? (object)DBNull.Value;
        row["DOC_SER"] = identityDocument.Series ?? (object)DBNull.Value;
        row["DOC_NUM"] = identityDocument.Number ?? (object)DBNull.Value;
        // DOC_DATE is typed DateTime, so IssueDate must be a DateTime or null.
        row["DOC_DATE"] = identityDocument.IssueDate ?? (object)DBNull.Value;
        row["DOC_ISSUER"] = identityDocument.Issuer ?? (object)DBNull.Value;
        row["DOC_ISSUER_CODE"] = identityDocument.IssuerCode ?? (object)DBNull.Value;
    }

    private static void FillPersonName(DataRow row, StoveHeatingHelper.IPersonNameType personName)
    {
        if (personName == null) return;
        row["FM"] = personName.FamilyName ?? (object)DBNull.Value;
        row["IM"] = personName.FirstName ?? (object)DBNull.Value;
        row["OT"] = personName.Patronymic ?? (object)DBNull.Value;
    }

    private static DataTable CreateHeadTable()
    {
        // Column names and types must match what the Fill methods write. The order of columns is
        // whatever the stored procedure's temp-table handling expects.
        var table = new DataTable(HEAD_TABLE);
        table.Columns.Add("LINK_IN_REQ", typeof(int));
        table.Columns.Add("ISC", typeof(string));
        table.Columns.Add("OKTMO", typeof(string));
        table.Columns.Add("REQ_ID", typeof(string));
        table.Columns.Add("FM", typeof(string));
        table.Columns.Add("IM", typeof(string));
        table.Columns.Add("OT", typeof(string));
        table.Columns.Add("DOC_TYPE_CODE", typeof(string));
        table.Columns.Add("DOC_SER", typeof(string));
        table.Columns.Add("DOC_NUM", typeof(string));
        table.Columns.Add("DOC_DATE", typeof(DateTime));
        table.Columns.Add("DOC_ISSUER", typeof(string));
        table.Columns.Add("DOC_ISSUER_CODE", typeof(string));
        table.Columns.Add("ADR_REGION_CODE", typeof(string));
        AddAdrColumns(table, "REGION");
        AddAdrColumns(table, "DISTRICT");
        AddAdrColumns(table, "CITY");
        AddAdrColumns(table, "NPUNKT");
        AddAdrColumns(table, "STREET");
        table.Columns.Add("ADR_HOUSE_NUM", typeof(string));
        table.Columns.Add("ADR_BUILDING_NUM", typeof(string));
        table.Columns.Add("ADR_APARTMENT_NUM", typeof(string));
        return table;
    }

    /// <summary>
    /// "ADR_" is fixed here, which is why FillBuildingAddress only works with the "ADR" prefix.
    /// </summary>
    private static void AddAdrColumns([NotNull] DataTable table, [NotNull] string elementName)
    {
        table.Columns.Add("ADR_" + elementName + "_TYPE", typeof(string));
        table.Columns.Add("ADR_" + elementName + "_NAME", typeof(string));
    }

    private static DataSet CreateDataSet()
    {
        var data = new DataSet();
        data.Tables.Add(CreateHeadTable());
        return data;
    }

    private static bool IsTestStoveHeatingRequest(StoveHeatingVersion version, [NotNull] StoveHeatingHelper.IStoveHeatingRequestType request, out string responseResourceUri)
    {
        // The array is rebuilt on each call; each entry pairs a version and RequestID with the
        // embedded resource returned as the test answer.
        var refs = new[]
        {
            new RefMsg(StoveHeatingVersion.V_1_0_0, "00000000-0000-0000-0000-000000000000", StoveHeating_v1_0_0_RefMsg.Response0),
            new RefMsg(StoveHeatingVersion.V_1_0_0, "00000000-0000-0000-0000-000000000001", StoveHeating_v1_0_0_RefMsg.Response1),
            new RefMsg(StoveHeatingVersion.V_1_0_1, "00000000-0000-0000-0000-000000000000", StoveHeating_v1_0_1_RefMsg.Response0),
            new RefMsg(StoveHeatingVersion.V_1_0_1, "00000000-0000-0000-0000-000000000001", StoveHeating_v1_0_1_RefMsg.Response1),
        };

        // The first entry that matches both version and RequestID wins, with RequestID compared
        // ignoring case. For example, a V_1_0_1 request with the second listed ID yields
        // StoveHeating_v1_0_1_RefMsg.Response1. A null RequestID matches no entry.
        var refMsg = refs.FirstOrDefault(msg => msg.Version == version && msg.RequestID.Equals(request.RequestID, StringComparison.OrdinalIgnoreCase));
        if (refMsg != null)
        {
            responseResourceUri = refMsg.ResponseResourceUri;
            return true;
        }

        responseResourceUri = null;
        return false;
    }

    /// <summary>
    /// Immutable record of one reference entry, used only by IsTestStoveHeatingRequest.
    /// </summary>
    private sealed class RefMsg
    {
        public StoveHeatingVersion Version { get; }
        public string RequestID { get; }
        public string ResponseResourceUri { get; }

        public RefMsg(StoveHeatingVersion version, string requestID, string responseResourceUri)
        {
            Version = version;
            RequestID = requestID;
            ResponseResourceUri = responseResourceUri;
        }
    }

    private async Task SendTestStoveHeatingResponseAsync(StoveHeatingVersion version, string responseResourceUri, string oktmo, string isc, CancellationToken cancellationToken)
    {
        // Builds the stored response first and then sends it through the shared send path with the
        // version's schema.
        var response = GetTestStoveHeatingResponse(version, responseResourceUri, oktmo, isc);
        await SendStoveHeatingResponseAsync(version, response, cancellationToken).ConfigureAwait(false);
    }

    private static StoveHeatingHelper.IStoveHeatingResponseType GetTestStoveHeatingResponse(StoveHeatingVersion version, string responseResourceUri, string oktmo, string isc)
    {
        // The embedded resource is deserialized into the versioned response type chosen by the
        // same version as the request.
        var response = StoveHeatingHelper.ByVersion<StoveHeatingHelper.IStoveHeatingResponseType>(version,
            () => DeserializeFromEmbeddedResource<StoveHeatingResponseType>(responseResourceUri),
            () => DeserializeFromEmbeddedResource<StoveHeatingResponseType_v1_0_1>(responseResourceUri));
        // The stored response's OKTMO and ISC are overwritten so the answer carries the values
        // from the request.
        response.OKTMO = oktmo;
        response.ISC = isc;
        return response;
    }

    private async Task SendStoveHeatingResponseAsync(StoveHeatingVersion version, StoveHeatingHelper.IStoveHeatingResponseType response, CancellationToken cancellationToken)
    {
        // Uses the same int.Parse of the link as the save path, so a non-integer link throws here
        // too.
        await SendStoveHeatingResponseAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), version, response, cancellationToken).ConfigureAwait(false);
    }

    private async Task SendStoveHeatingResponseAsync(int linkInRequest, StoveHeatingVersion version, StoveHeatingHelper.IStoveHeatingResponseType response, CancellationToken cancellationToken)
    {
        // Only the XSD of the message's own version is passed, so a response is checked against
        // one schema.
        var xsd = StoveHeatingHelper.ByVersion(version,
            () => StoveHeating_v1_0_0.XSD,
            () => StoveHeating_v1_0_1.XSD);
        // The cast requires each versioned response type to implement IXml; otherwise it throws
        // InvalidCastException.
        await OutputResponseSaveAndSendAsync(linkInRequest, (IXml)response, new[] { xsd }, "StoveHeating.xml", cancellationToken);
    }
}
