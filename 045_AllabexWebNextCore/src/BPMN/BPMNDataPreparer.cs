/*
 * Adjusts a route outcome around a save. PrepareData first turns a copy request into a new-record
 * request. It then copies the head row's link from the bpms_router table into the identifier and
 * outcome, and gives negative-link routes a fresh guid. The head table and row are cached once
 * found.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.BPMN;

public class BPMNDataPreparer
{
    private readonly UserSession _user;
    private readonly BPMNIdentifier _identifier;
    private readonly DocumentEditOutcome _outcome;
    private DataTable _headTable;
    private DataRow _headRow;

    private DataTable HeadTable => _headTable ??= _outcome.Data.Tables[BPMNConstant.BPMS_ROUTER];
    /// <summary>
    /// Only row 0 is used. A missing or empty table leaves this null, and SetOutcomeLink,
    /// IsSystemRoute and PrepareOutcome then skip their work.
    /// </summary>
    private DataRow HeadRow => _headRow ??= HeadTable is not null && HeadTable.Rows.Count > 0 ? HeadTable.Rows[0] : null;

    public BPMNDataPreparer(BPMNIdentifier identifier, DocumentEditOutcome outcome, UserSession user)
    {
        _identifier = identifier;
        _outcome = outcome;
        _user = user;
    }

    public void SetOutcomeLink(string link)
    {
        if (HeadRow is not null && HeadTable.Columns.Contains(BPMNConstant.BPMS_ROUTER_LINK))
        {
            HeadRow[BPMNConstant.BPMS_ROUTER_LINK] = link;
        }
    }

    public bool IsSystemRoute()
    {
        var result = false;
        // Не новая запись - проверка по link
        if (HeadRow is not null && HeadTable.Columns.Contains(BPMNConstant.BPMS_ROUTER_CODE))
        {
            var code = HeadRow[BPMNConstant.BPMS_ROUTER_CODE].ToString();
            // A non-numeric link parses as 0, so like a negative new-record link it never counts
            // as a system route.
            int.TryParse(_identifier.Link, out var intLink);
            result = intLink > 0 && code.ToUpper().StartsWith("SYS_");
        }
        return result;
    }

    public async Task PrepareOutcomeDataSet(ISchemaProvider schemaProvider, CancellationToken cancellationToken)
    {
        await schemaProvider.PrepareOutcomeDataSetAsync(_identifier.ObjectCode, _outcome, cancellationToken);
    }

    public void PrepareData()
    {
        PrepareIdentifier();

        // перенос данных из DataSet в идентификатор
        PrepareOutcome();
    }

    private void PrepareOutcome()
    {
        // после записи обновить Link
        if (HeadTable is not null && HeadRow is not null && HeadTable.Columns.Contains(BPMNConstant.BPMS_ROUTER_LINK))
        {
            var link = HeadRow[BPMNConstant.BPMS_ROUTER_LINK].ToString();
            if (!string.IsNullOrEmpty(link))
            {
                _identifier.Link = link;
                _outcome.Link = link;
            }

            // Link is now the row's non-empty value or the earlier identifier value. int.Parse
            // throws if it is not numeric, and a value such as "-1000" from a copy gets a new
            // guid.
            if (int.Parse(_identifier.Link) < 0)
            {
                HeadRow[BPMNConstant.BPMS_ROUTER_GUID] = Guid.NewGuid().ToString();
            }
        }
    }

    private void PrepareIdentifier()
    {
        var identifier = _identifier;
        if (identifier.FilterData.CMode == "copy")
        {
            identifier.FilterData.CMode = identifier.BPMNMode.ToString();
            // The negative link marks the copy as new for PrepareOutcome, unless the head row's
            // own non-empty link replaces it first.
            identifier.Link = "-1000";
        }
    }
}
