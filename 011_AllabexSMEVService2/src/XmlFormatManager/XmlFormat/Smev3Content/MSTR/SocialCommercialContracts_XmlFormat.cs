/*
 * Processes a social or commercial contract request. ProcessingAsync sets the version's info type
 * and deserializes the element into that version's request type. A request that matches fixed test
 * values is answered with a stored reference response; any other request is written to the
 * database. Writing builds a one-table data set, fills a head row with the request link and the
 * request fields through the virtual FillData chain, loads the set as temp tables and runs a
 * stored procedure.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.Resources.SMEV_3_REF_MSG.MSTR.SocialCommercialContracts.v1_0_0;
using Allabex.SMEV.XML.Data.Resources.SMEV_3_REF_MSG.MSTR.SocialCommercialContracts.v1_0_2;
using static Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.SocialCommercialContractsСommons;
using Allabex.SMEV.XML.Serialization;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MSTR;

/// <summary>
/// Сведения для заключения договора на заселение в жилые помещения специализированного жилищного фонда из числа социальных наймов/коммерческого найма
/// </summary>
public abstract class SocialCommercialContracts_XmlFormat : Smev3XmlFormat
{
    /// <summary>
    /// This is the name of the only table in the data set; it is used both to create the table and
    /// to look it up when the head row is added.
    /// </summary>
    private const string TABLE_HEAD = "social_contracts";

    protected SocialCommercialContracts_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    protected abstract Smev3InfoType Smev3InfoType { get; }

    protected abstract Type RequestDataType { get; }

    protected abstract Type ResponseDataType { get; }

    protected abstract string XSD { get; }

    public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
    {
        await Smev3SetInfoTypeAsync(Smev3InfoType, cancellationToken).ConfigureAwait(false);

        // Element is read as the subclass's RequestDataType and then used as IRequestDataType, so
        // the shared code sees only RegionCode, ContractNumber and ContractDate.
        var requestData = Serializer.DeserializeFromXmlElement<IRequestDataType>(Element, RequestDataType);

        return await ProcessingAsync(requestData, cancellationToken);
    }

    private async Task<XmlProcessingResult> ProcessingAsync(IRequestDataType requestData, CancellationToken cancellationToken)
    {
        // A request that matches the test values gets a reference response and is never saved to
        // the database.
        var isTestStoveHeatingRequest = IsTestRequest(requestData, out var responseResourceUri);

        if (isTestStoveHeatingRequest)
        {
            await SendTestResponseAsync(responseResourceUri!, cancellationToken).ConfigureAwait(false);

            return XmlProcessingResult.Successful;
        }

        // ProcessingContext.Link must hold an integer or int.Parse throws; the parsed value
        // becomes link_in_req of the head row.
        await ProcessingAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), requestData, cancellationToken).ConfigureAwait(false);

        return XmlProcessingResult.Successful;
    }

    private async Task ProcessingAsync(int linkInRequest, IRequestDataType requestData, CancellationToken cancellationToken)
    {
        var data = CreateRequestDataSet();

        FillData(linkInRequest, data, requestData);
        await SaveDataAsync(data, cancellationToken).ConfigureAwait(false);
    }

    private void FillData(int linkInRequest, DataSet data, IRequestDataType requestData)
    {
        var headRow = NewRow(data.Tables[TABLE_HEAD]);

        headRow["link_in_req"] = linkInRequest;

        // This is a virtual call, so a version subclass adds its own fields after the shared ones.
        FillData(headRow, requestData);
    }

    protected virtual void FillData(DataRow row, IRequestDataType requestData)
    {
        row["region_code"] = requestData.RegionCode;

        row["contract_number"] = requestData.ContractNumber;
        row["contract_date"] = requestData.ContractDate;
    }

    protected static void FillPremisesDecision(DataRow row, IPremisesDecisionType? premisesDecision)
    {
        // A null decision leaves premises_decision_number and premises_decision_date unset, so
        // callers may pass null.
        if (premisesDecision == null) return;

        row["premises_decision_number"] = premisesDecision.DecisionNumber;
        row["premises_decision_date"] = premisesDecision.DecisionDate;
    }

    private async Task SaveDataAsync(DataSet data, CancellationToken cancellationToken)
    {
        await using var client = await GetDbClientAsync(cancellationToken).ConfigureAwait(false);

        // The data set is loaded into temp tables first; the procedure then runs on the same
        // client, and no parameters are added here.
        await client.CreateTempTableAsync(data).ConfigureAwait(false);
        await client.ExecuteNonQuerySpAsync("dbo.social_contract_request_save").ConfigureAwait(false);
    }

    /// <summary>
    /// The columns cover the fields of both versions, so region_code_add and the decision columns
    /// stay unassigned when a request gives no value for them.
    /// </summary>
    private static DataSet CreateRequestDataSet()
    {
        var dataSet = new DataSet();

        var table = new DataTable(TABLE_HEAD);

        table.Columns.Add("link_in_req", typeof(int));
        table.Columns.Add("region_code", typeof(string));
        table.Columns.Add("region_code_add", typeof(string));
        table.Columns.Add("contract_number", typeof(string));
        table.Columns.Add("contract_date", typeof(DateTime));
        table.Columns.Add("premises_decision_number", typeof(string));
        table.Columns.Add("premises_decision_date", typeof(DateTime));

        dataSet.Tables.Add(table);

        return dataSet;
    }

    private bool IsTestRequest(IRequestDataType requestData, out string? responseResourceUri)
    {
        // A test request must match all three fixed values: the region code and contract number
        // are compared through EqualsOIC, and the contract date through DateTime.Equals.
        var isTestRequest = "45000000".EqualsOIC(requestData.RegionCode)
                            && "5656841".EqualsOIC(requestData.ContractNumber)
                            && new DateTime(2018, 9, 29).Equals(requestData.ContractDate);

        if (isTestRequest)
        {
            // The reference response is chosen by the version's info type; any info type other
            // than the two listed throws UnexpectedEnumValueException.
            responseResourceUri = Smev3InfoType switch
            {
                Smev3InfoType.MSTR_USER_PROGRAM_ADM => SocialCommercialContracts_v1_0_0_RefMsg.Response0,
                Smev3InfoType.MSTR_USER_PROGRAM_ADM_2 => SocialCommercialContracts_v1_0_2_RefMsg.Response0,
                _ => throw new UnexpectedEnumValueException<Smev3InfoType>()
            };

            return true;
        }

        responseResourceUri = null;

        return false;
    }

    private async Task SendTestResponseAsync(string responseResourceUri, CancellationToken cancellationToken)
    {
        var response = GetTestResponse(responseResourceUri);

        // The response is sent against the same link as the request, parsed from
        // ProcessingContext.Link the same way.
        await SendResponseAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), response, cancellationToken).ConfigureAwait(false);
    }

    private IResponseDataType GetTestResponse(string responseResourceUri)
    {
        var response = DeserializeFromEmbeddedResource<IResponseDataType>(responseResourceUri, ResponseDataType)!;

        return response;
    }

    private async Task SendResponseAsync(int linkInRequest, IResponseDataType responseData, CancellationToken cancellationToken)
    {
        // The schema array holds only this version's XSD, and the output is named
        // SocialCommercialContracts.xml.
        await OutputResponseSaveAndSendAsync(linkInRequest, responseData, new[] { XSD }, "SocialCommercialContracts.xml", cancellationToken);
    }
}
