/*
 * Exposes budget hierarchy operations over HTTP by passing each request to a
 * BudgetHierarchyAdapter through the base AdapterProxy. The two actions are independent and share
 * no state.
 */
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.Data;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Microsoft.AspNetCore.Mvc;
using System.Data;

namespace Allabex.WebNext.Budget.Controllers;

public class BudgetHierarchyController : BaseAdapterController<BudgetHierarchyAdapter>
{
    public BudgetHierarchyController(AdapterControllerDeps<BudgetHierarchyAdapter> deps) : base(deps)
    {
    }

    public async Task<ActionResult<DataTable>> LoadOutcome(CancellationToken cancellationToken)
    {
        // Passes null as the load argument and hands the request's cancellation token to both the
        // adapter call and the proxy.
        var result = await AdapterProxy.ExecuteAsync(a => a.LoadDataSetAsync(null, cancellationToken),
            cancellationToken);

        // Returns only the first table of the loaded data set, so the set must contain at least
        // one table.
        return ActionResult(result.Value.Tables[0]);
    }

    public async Task<ActionResult<QueryResult>> ResetAccountHandler(int account, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var result = await AdapterProxy
            .ExecuteAsync(a => a.ResetAccountHandlerAsync(account, cancellationToken), cancellationToken);

        return result;
    }
}
