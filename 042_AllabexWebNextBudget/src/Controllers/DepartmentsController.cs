/*
 * Serves the departments panel. Load returns the departments outcome only when the adapter reports
 * the panel as enabled. SaveCbState stores a state value for one link, and SaveChanges stores a
 * list of links and then runs Load again. All adapter calls go through the base AdapterProxy, so
 * the response from SaveChanges passes through the same enabled check as a plain load.
 */
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Budget.DomainObjects;
using Allabex.Core.Data;
using Allabex.Core.WebNext.Dto.Request;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Budget.Controllers;

public class DepartmentsController : BaseAdapterController<DepartmentsAdapter>
{
    public DepartmentsController(AdapterControllerDeps<DepartmentsAdapter> deps) : base(deps)
    {
    }

    public async Task<ActionResult<DepartmentsOutcome>> Load(CancellationToken cancellationToken)
    {
        var isAllowed = await IsAllowed(cancellationToken);
        if (!isAllowed)
        {
            // When the panel is disabled, the cancel result is returned and LoadOutcomeAsync is
            // never called.
            return CancelResult();
        }

        // Load takes no request input, so the adapter receives EmptyIdentifier.Instance.
        var outcome = await AdapterProxy.ExecuteAsync(a =>
            a.LoadOutcomeAsync(EmptyIdentifier.Instance, cancellationToken),
            cancellationToken);

        return ActionResult(outcome);
    }

    private async Task<bool> IsAllowed(CancellationToken cancellationToken)
    {
        var isAllowed = await AdapterProxy.ExecuteAsync(a =>
            a.IsDepartsPanelEnabledAsync(cancellationToken),
            cancellationToken);

        return isAllowed.Value;
    }

    public async Task<ActionResult<QueryResult>> SaveCbState(CancellationToken cancellationToken, int state, string link)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var queryResult = await AdapterProxy.ExecuteAsync(a =>
            a.SaveCbStateAsync(state ,link, cancellationToken),
            cancellationToken);

        return queryResult;
    }

    public async Task<ActionResult<DepartmentsOutcome>> SaveChanges(ListLinksRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        await AdapterProxy.ExecuteAsync(a =>
            a.SaveChangesAsync(requestDto.links, cancellationToken),
            cancellationToken);
           
        // After saving, the reply is a fresh Load. If the panel is disabled, the caller gets the
        // cancel result even though the save has already completed.
        return await Load(cancellationToken);
    }
}
