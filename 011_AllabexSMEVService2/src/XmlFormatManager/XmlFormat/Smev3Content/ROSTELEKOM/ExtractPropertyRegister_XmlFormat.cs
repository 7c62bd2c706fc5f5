/*
 * Handles an incoming ExtractPropertyRegister 1.0.2 request element. After setting the info type,
 * it deserializes the element into requestType and either answers a fixed test request with a
 * response loaded from an embedded resource or stores the request. Storing builds a DataSet of
 * four typed tables, fills one head row from the request sections, adds one row per
 * additional-information string and per attached document, then creates temp tables from the
 * DataSet on a database client and runs a save procedure. The integer request link from the
 * processing context goes into every row written and is also used when sending the test response.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.Resources.SMEV_3_REF_MSG.ROSTELEKOM.ExtractPropertyRegister.v1_0_2;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSTELEKOM.ExtractPropertyRegister.ExtractPropertyRegister_v1_0_2;
using XmlDocInfoType = Allabex.SMEV.XML.Data.XML.Smev3.ROSTELEKOM.ExtractPropertyRegister.ExtractPropertyRegister_v1_0_2.DocInfoType;
using Allabex.SMEV.XML.Serialization;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSTELEKOM;

public class ExtractPropertyRegister_XmlFormat : Smev3XmlFormat
{
    public ExtractPropertyRegister_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat,
                                             XmlElement       element,
                                             Smev3XmlFormatDeps deps)
        : base(documentProcessing, parentFormat, element, deps)
    {
    }

    /// <summary>
    /// Sets the info type to OtherSys before deserializing, so that call has run even when
    /// deserialization or date parsing later throws. A matching test request is answered at once
    /// and never reaches the database; any other request is stored. Both paths return Successful,
    /// and failures surface as exceptions.
    /// </summary>
    public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken ct)
    {
        await Smev3SetInfoTypeAsync(Smev3InfoType.OtherSys, ct).ConfigureAwait(false);

        var request = Serializer.DeserializeFromXmlElement<requestType>(Element);

        // IsTestRequest parses Service.CurrentDate, so a date not in dd.MM.yyyy layout throws
        // FormatException here, before any data is stored.
        bool isTestRequest = IsTestRequest(request, out string responseResourceUri);
        if (isTestRequest)
        {
            await SendTestResponseAsync(responseResourceUri, ct).ConfigureAwait(false);
            return XmlProcessingResult.Successful;
        }

        // ProcessingContext.Link must hold an integer string; int.Parse throws FormatException
        // otherwise, or OverflowException beyond the Int32 range.
        await ProcessingAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), request, ct).ConfigureAwait(false);
        return XmlProcessingResult.Successful;
    }

    private async Task ProcessingAsync(int linkInRequest, requestType requestData, CancellationToken ct)
    {
        // Builds the empty typed tables first and fills them in memory; a database client is
        // opened only afterwards, so a failure while filling leaves the database untouched.
        DataSet data = CreateRequestDataSet();
        FillData(linkInRequest, data, requestData);
        await SaveDataAsync(data, ct).ConfigureAwait(false);
    }

    private void FillData(int linkInRequest, DataSet data, requestType requestData)
    {
        // The head table gets exactly one row per request; every section filler below writes into
        // this same row, and a null section leaves its columns unset.
        DataRow head = XmlFormat.NewRow(data.Tables[TABLE_HEAD]);
        head["link_in_req"]  = linkInRequest;
        head["oktmo"]        = requestData.Oktmo;
        head["delegate_info"] = requestData.DelegateInfo;
        FillService(head, requestData.Service);
        FillVariantChoice(head, requestData.VariantChoice);
        FillMethodGettingResults(head, requestData.MethodGettingResults);
        FillCompetentOrganization(head, requestData.CompetentOrganization);
        // The list sections go to their own tables, each row carrying the same link_in_req value
        // as the head row.
        FillAddInfo(data, linkInRequest, requestData.AdditionalInformation);
        FillDocInfo(data, linkInRequest, requestData.Documents);
    }

    private static void FillService(DataRow row, FormStepServiceType? service)
    {
        if (service == null) return;
        // IsTestRequest has already parsed this same string whenever Service is present, so this
        // parse cannot fail here; the layout is day, month, four-digit year separated by dots,
        // read with the invariant culture.
        DateTime dt = DateTime.ParseExact(service.CurrentDate, "dd.MM.yyyy", CultureInfo.InvariantCulture);
        row["current_date"]       = dt;
        // The enum is stored by its numeric value in the int column user_type.
        row["user_type"]          = (int)service.UserType;
        row["order_id"]           = service.OrderId;
        row["order_status_code"]  = service.OrderStatusCode;
        row["org_brief"]          = service.OrgBrief;
        row["target_id"]          = service.TargetId;
        row["target_name"]        = service.TargetName;
        row["department_id"]      = service.DepartmentId;
        row["department_name"]    = service.DepartmentName;
        row["okato"]              = service.Okato;
    }

    private static void FillVariantChoice(DataRow row, VariantChoiceType? variantChoice)
    {
        if (variantChoice == null) return;
        row["kpOa03"] = variantChoice.KpOa03;
        row["kpOa04"] = variantChoice.KpOa04;
        row["kpOa05"] = variantChoice.KpOa05;
        row["kpOa06"] = variantChoice.KpOa06;
    }

    private static void FillMethodGettingResults(DataRow row, MethodGettingResultsType? methodGettingResults)
    {
        if (methodGettingResults == null) return;
        row["paper_doc_required"] = methodGettingResults.IsPaperDocumentRequired;
        row["field_radio"]        = methodGettingResults.FieldRadio;
    }

    private static void FillCompetentOrganization(DataRow row, CompetentOrganizationType? competentOrganization)
    {
        if (competentOrganization == null) return;
        row["competent_org_id"]   = competentOrganization.OrganizationID;
        row["competent_org_name"] = competentOrganization.Name;
    }

    private static void FillAddInfo(DataSet data, int linkInRequest, AdditionalInformationType? addInfo)
    {
        // A null section, a null list or an empty list adds no rows; otherwise each string becomes
        // one row, in list order.
        if (addInfo?.Information == null || addInfo.Information.Count == 0) return;
        DataTable tab = data.Tables[TABLE_ADD_INFO];
        foreach (string info in addInfo.Information)
        {
            DataRow row = XmlFormat.NewRow(tab);
            row["link_in_req"] = linkInRequest;
            row["info"]        = info;
        }
    }

    /// <summary>
    /// Each of the five document lists goes to the same table, tagged with its DocInfoType number;
    /// for example two DelegateDocFile entries and one AdditionalDocument give three rows with type
    /// 3, 3 and 5.
    /// </summary>
    private static void FillDocInfo(DataSet data, int linkInRequest, DocumentsType? documents)
    {
        if (documents == null) return;
        DataTable tab = data.Tables[TABLE_DOC_INFO];
        FillDocInfo(tab, linkInRequest, DocInfoType.DelegateLegalDocFile, documents.DelegateLegalDocFile);
        FillDocInfo(tab, linkInRequest, DocInfoType.DelegateLegalDocSigFile, documents.DelegateLegalDocSigFile);
        FillDocInfo(tab, linkInRequest, DocInfoType.DelegateDocFile, documents.DelegateDocFile);
        FillDocInfo(tab, linkInRequest, DocInfoType.DelegateDocSigFile, documents.DelegateDocSigFile);
        FillDocInfo(tab, linkInRequest, DocInfoType.AdditionalDocument, documents.AdditionalDocument);
    }

    /// <summary>
    /// DocInfoType here is the nested enum, while list entries are the XML type aliased as
    /// XmlDocInfoType. Writes one row per entry with code, name, URL and MIME type; a null or empty
    /// list writes nothing.
    /// </summary>
    private static void FillDocInfo(DataTable table, int linkInRequest, DocInfoType type,
                                    System.Collections.Generic.List<XmlDocInfoType>? docInfos)
    {
        if (docInfos == null || docInfos.Count == 0) return;
        foreach (XmlDocInfoType docInfo in docInfos)
        {
            DataRow row = XmlFormat.NewRow(table);
            row["link_in_req"] = linkInRequest;
            row["type"]       = (int)type;
            row["doc_code"]   = docInfo.CodeDocument;
            row["doc_name"]   = docInfo.Name;
            row["url"]        = docInfo.URL;
            row["mime_type"]  = docInfo.MimeType;
        }
    }

    private static void FillPersDoc(DataSet data, int linkInRequest, PersDocType type,
                                    DocumentPersonalType? persDoc)
    {
        if (persDoc == null) return;
        DataRow row = XmlFormat.NewRow(data.Tables[TABLE_PERS_DOC]);
        row["link_in_req"]  = linkInRequest;
        row["type"]         = (int)type;
        row["doc_type"]     = persDoc.TypeDoc;
        row["doc_name"]     = persDoc.NameDoc;
        row["doc_ser"]      = persDoc.DocSeries;
        row["doc_num"]      = persDoc.DocNumber;
        row["issue_date"]   = persDoc.IssueDate;
        row["issuer"]       = persDoc.IssueOrg;
        row["issuer_code"]  = persDoc.IssueIdPassportRF;
        row["validate"]     = persDoc.Validate;
    }

    /// <summary>
    /// Every table name and column that FillData writes must exist here: indexing a DataRow by an
    /// unknown column name throws ArgumentException, and a value that cannot be stored in its
    /// column's declared type makes the assignment throw.
    /// </summary>
    private static DataSet CreateRequestDataSet()
    {
        var data = new DataSet();
        data.Tables.Add(CreateHeadTable());
        data.Tables.Add(CreateAddInfoTable());
        data.Tables.Add(CreateDocInfoTable());
        data.Tables.Add(CreatePersDocTable());
        return data;
    }

    /// <summary>
    /// Columns of the single head row: request link, oktmo and delegate_info, then service, variant
    /// choice, result method and competent organization fields; order_id is long, current_date
    /// DateTime, org_brief and paper_doc_required bool.
    /// </summary>
    private static DataTable CreateHeadTable()
    {
        var table = new DataTable(TABLE_HEAD);
        table.Columns.Add("link_in_req",        typeof(int));
        table.Columns.Add("oktmo",              typeof(string));
        table.Columns.Add("delegate_info",      typeof(int));
        table.Columns.Add("current_date",       typeof(DateTime));
        table.Columns.Add("user_type",          typeof(int));
        table.Columns.Add("order_id",           typeof(long));
        table.Columns.Add("order_status_code",  typeof(string));
        table.Columns.Add("org_brief",          typeof(bool));
        table.Columns.Add("target_id",          typeof(string));
        table.Columns.Add("target_name",        typeof(string));
        table.Columns.Add("department_id",      typeof(string));
        table.Columns.Add("department_name",    typeof(string));
        table.Columns.Add("okato",              typeof(string));
        table.Columns.Add("kpOa03",             typeof(int));
        table.Columns.Add("kpOa04",             typeof(int));
        table.Columns.Add("kpOa05",             typeof(int));
        table.Columns.Add("kpOa06",             typeof(int));
        table.Columns.Add("paper_doc_required", typeof(bool));
        table.Columns.Add("field_radio",        typeof(int));
        table.Columns.Add("competent_org_id",   typeof(string));
        table.Columns.Add("competent_org_name", typeof(string));
        return table;
    }

    /// <summary>
    /// One row per additional-information string.
    /// </summary>
    private static DataTable CreateAddInfoTable()
    {
        var table = new DataTable(TABLE_ADD_INFO);
        table.Columns.Add("link_in_req", typeof(int));
        table.Columns.Add("info",        typeof(string));
        return table;
    }

    /// <summary>
    /// type holds the DocInfoType number of the list the document came from.
    /// </summary>
    private static DataTable CreateDocInfoTable()
    {
        var table = new DataTable(TABLE_DOC_INFO);
        table.Columns.Add("link_in_req", typeof(int));
        table.Columns.Add("type",        typeof(int));
        table.Columns.Add("doc_code",    typeof(string));
        table.Columns.Add("doc_name",    typeof(string));
        table.Columns.Add("url",         typeof(string));
        table.Columns.Add("mime_type",   typeof(string));
        return table;
    }

    private static DataTable CreatePersDocTable()
    {
        var table = new DataTable(TABLE_PERS_DOC);
        table.Columns.Add("link_in_req", typeof(int));
        table.Columns.Add("type",        typeof(int));
        table.Columns.Add("doc_type",    typeof(string));
        table.Columns.Add("doc_name",    typeof(string));
        table.Columns.Add("doc_ser",     typeof(string));
        table.Columns.Add("doc_num",     typeof(string));
        table.Columns.Add("issue_date",  typeof(string));
        table.Columns.Add("issuer",      typeof(string));
        table.Columns.Add("issuer_code", typeof(string));
        table.Columns.Add("validate",    typeof(string));
        return table;
    }

    /// <summary>
    /// The temp tables are created from the DataSet before the stored procedure runs on the same
    /// client; await using disposes the client after both calls, including when one of them throws.
    /// </summary>
    private async Task SaveDataAsync(DataSet data, CancellationToken ct)
    {
        await using KsDbClientAsync client = await GetDbClientAsync(ct).ConfigureAwait(false);
        await client.CreateTempTableAsync(data).ConfigureAwait(false);
        await client.ExecuteNonQuerySpAsync("dbo.extract_property_register_request_save").ConfigureAwait(false);
    }

    /// <summary>
    /// A request with no Service section is a normal request; otherwise CurrentDate is parsed
    /// before anything else is checked.
    /// </summary>
    private static bool IsTestRequest(requestType request, out string responseResourceUri)
    {
        if (request.Service == null)
        {
            responseResourceUri = null;
            return false;
        }
        // A CurrentDate not in dd.MM.yyyy layout throws FormatException here, which aborts the
        // whole request rather than counting as a non-test one.
        DateTime dt = DateTime.ParseExact(request.Service.CurrentDate, "dd.MM.yyyy", CultureInfo.InvariantCulture);
        // All four checks must hold at once: oktmo and okato are compared with EqualsOIC against
        // the fixed strings, the order id must equal the fixed number, and the parsed date must
        // equal the fixed date, both being midnight values.
        if ("MNSV75_3T".EqualsOIC(request.Oktmo) &&
            "14000000000".EqualsOIC(request.Service.Okato) &&
            request.Service.OrderId == 764553722L &&
            new DateTime(2022, 9, 26).Equals(dt))
        {
            // Only this one resource is ever chosen; the out value is null on every path that
            // returns false.
            responseResourceUri = ExtractPropertyRegister_v1_0_2_RefMsg.Response0;
            return true;
        }
        responseResourceUri = null;
        return false;
    }

    private async Task SendTestResponseAsync(string responseResourceUri, CancellationToken cancellationToken)
    {
        // Loads the FormResponseType from the embedded resource named by the URI and sends it for
        // the request link, which again must parse as an integer.
        FormResponseType testResponse = GetTestResponse(responseResourceUri);
        await SendResponseAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), testResponse, cancellationToken)
           .ConfigureAwait(false);
    }

    private FormResponseType GetTestResponse(string responseResourceUri)
    {
        FormResponseType response =
            DeserializeFromEmbeddedResource<FormResponseType>(responseResourceUri);
        return response;
    }

    private async Task SendResponseAsync(int linkInRequest, FormResponseType responseData,
                                         CancellationToken cancellationToken)
    {
        // Saves and sends the response as ExtractPropertyRegister.xml, with XSD as the only entry
        // in the schema array.
        await OutputResponseSaveAndSendAsync(linkInRequest, responseData, new[] { XSD },
                                             "ExtractPropertyRegister.xml", cancellationToken);
    }

    /// <summary>
    /// Names given to the DataTables; they travel with the DataSet into CreateTempTableAsync.
    /// </summary>
    private const string TABLE_HEAD     = "epr_request_save";
    private const string TABLE_ADD_INFO = "erp_add_info_save";
    private const string TABLE_DOC_INFO = "erp_doc_info_save";
    private const string TABLE_PERS_DOC = "erp_pers_doc_save";

    /// <summary>
    /// These numbers are stored in the type column of the document table, so changing them changes
    /// what saved rows mean.
    /// </summary>
    private enum DocInfoType
    {
        DelegateLegalDocFile    = 1,
        DelegateLegalDocSigFile = 2,
        DelegateDocFile         = 3,
        DelegateDocSigFile      = 4,
        AdditionalDocument      = 5
    }

    private enum PersDocType
    {
        DelegatePersonalDataType   = 1,
        DelegateBusinessmanDataType = 2,
        RecipientPersonalDataType  = 3,
        BusinessmanDataType        = 4,
        RepresentativeInfoType     = 5
    }
}
