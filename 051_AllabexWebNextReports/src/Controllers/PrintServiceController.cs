/*
 * Gathers the rows checked in a document list, wraps a copy of them in a new DataSet inside a
 * RelationalOutcome, and hands that to the print adapter through AdapterProxy.
 * ServiceCloseOperations sends only the checked rows with the object code.
 * ServiceGenerateDocuments first validates its request body and also passes the head alias and
 * head fields from it. Both return the adapter's SvodPrintParameters.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Lists;
using Allabex.Core.WebNext.Models.List;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.WebNext.Reports.Dto;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Reports.Controllers;

public class PrintServiceController: ListOperationController<DocumentListAdapter, SvodPrintAdapter>
{
  public PrintServiceController(AdapterControllerDeps<SvodPrintAdapter> deps, ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider): base(deps, listProvider)
  {
  }
  
  public async Task<SvodPrintParameters> ServiceCloseOperations(
    CancellationToken cancellationToken
  )
  {
    var listChecked = await GetChecked(cancellationToken);
    var outcome = new RelationalOutcome()
    {
      Data = new DataSet()
    };

    // Copy gives a table that no DataSet owns, because DataTableCollection.Add throws if the table
    // already belongs to another DataSet.
    outcome.Data.Tables.Add(listChecked.CheckedTable.Copy());

    return await AdapterProxy.ExecuteAsync(a => a.ServiceCloseOperationsAsync(ObjCode, outcome, cancellationToken), cancellationToken);
  }
  
  public async Task<ActionResult<SvodPrintParameters>> ServiceGenerateDocuments(
    [FromBody] ServiceGenerateDocumentsRequestDto model,
    CancellationToken cancellationToken
  ) {
    // An invalid body returns before the checked rows are read or the adapter is called.
    if (!ModelState.IsValid)
    {
      return ModelStateError();
    }

    // Head alias and fields come from the request; ObjCode comes from the controller.
    var forwardParams = new ReportManager.SvodForwardParams
    {
      HeadAlias = model.tHeadAlias,
      HeadFields = model.tHeadFields,
      ObjCode = ObjCode
    };

    var listChecked = await GetChecked(cancellationToken);
    var outcome = new RelationalOutcome
    {
      Data = new DataSet()
    };

    outcome.Data.Tables.Add(listChecked.CheckedTable.Copy());

    var result = await AdapterProxy.ExecuteAsync(a => a.ServiceGenerateDocumentsAsync(forwardParams, outcome, cancellationToken), cancellationToken);
    return result;
  }
}
