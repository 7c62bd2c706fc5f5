using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Lists;
using Allabex.Core.WebNext.Models.List;
using Allabex.WebNext.GZ.Dto.Request;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.GZ.Controllers;

/// <summary>
/// The plain document lists (the list procedure of the list's object) opened into the web core's list
/// cache under the client's list id, the key the list actions of the other controllers take
/// (e.g. cacheList of GzAdministrationCertificate/ApproveCert).
/// </summary>
public class GzListController : ListBaseController<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>
{
    public GzListController(BaseControllerDeps deps, ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider) : base(deps, listProvider) { }

    [HttpPost]
    public async Task<ActionResult<ListResult>> Init([FromBody] GzListInitRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid) return ModelStateError();
        var listResult = await ListProvider.Init(requestDto.identifier, requestDto.clientListId, requestDto.addInitParams, requestDto.checkedOnClient, requestDto.rou,
            requestDto.filters, requestDto.filtersUnion, requestDto.sort, cancellationToken, ProgressMessage);
        return ActionResult(listResult);
    }
}
