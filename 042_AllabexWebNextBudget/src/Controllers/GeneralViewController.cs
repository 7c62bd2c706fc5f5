/*
 * Provides HTTP POST endpoints for a list view of documents. Init builds the list from the posted
 * identifier, filters, sort and client-side state. Refresh reloads a window of records from a
 * cached list. BigDataView opens the same list with a fixed object code and mode. Each action
 * rejects an invalid model state first, then hands the work to the injected ListProvider and wraps
 * its result with ActionResult.
 */
using Allabex.Budget.DataPrimitivesParser;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Lists;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.List;
using Allabex.Utilities;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Budget.Controllers;

public class GeneralViewController : ListBaseController<GeneralViewAdapter, GeneralViewIdentifier, DocumentListOutcome>
{
    public GeneralViewController(BaseControllerDeps deps, ListProvider<GeneralViewAdapter, GeneralViewIdentifier, DocumentListOutcome> listProvider) : base(deps, listProvider) { }     

    [HttpPost("~/[controller]/[action]")]
    public async Task<ActionResult<ListResult>> Init([FromBody] ListGeneralViewRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid) return ModelStateError();
        // The request fields are passed by position, so their order must match the provider's Init
        // parameters. The cancellation token comes before ProgressMessage.
        var listResult = await ListProvider.Init(requestDto.identifier, requestDto.clientListId, requestDto.addInitParams, requestDto.checkedOnClient, requestDto.rou, requestDto.filters, requestDto.filtersUnion, requestDto.sort, cancellationToken, ProgressMessage); 
        return ActionResult(listResult);
    }

    [HttpPost("~/[controller]/[action]")]
    public async Task<ActionResult<DocumentListRefreshDto>> Refresh([FromBody] ListGeneralViewRefreshRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid) return ModelStateError();
        // The cache value names the cached list, and start and limit choose which slice of its
        // records comes back.
        var refreshData = await ListProvider.RefreshRecords(requestDto.cache, requestDto.identifier, requestDto.start, requestDto.limit, cancellationToken); 
        return ActionResult(refreshData);
    }

    [HttpPost("~/[controller]/[action]")]
    public async Task<ActionResult<ListResult>> BigDataView([FromBody] GeneralViewIdentifierRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid) return ModelStateError();

        var identifier = requestDto.identifier;
        // These values replace whatever the client sent, so this endpoint always opens the list
        // with this object code and mode 1.
        identifier.ObjectCode = "DOCUMENTS_XXXXXXX";
        identifier.Mode = 1;
        // RequestId goes in the second position, where the Init action passes the client's list
        // id. The named cancellationToken argument leaves every other optional parameter unset.
        var listResult = await ListProvider.Init(identifier, RequestId, cancellationToken: cancellationToken); 
        return ActionResult(listResult);
    }
}
