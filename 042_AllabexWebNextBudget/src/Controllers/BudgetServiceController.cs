/*
 * Groups two unrelated budget lookups that each need their own adapter. It therefore derives from
 * BaseController and takes one IProxy per adapter instead of a single AdapterProxy. Both actions
 * follow the same path: they reject invalid model state, load an outcome for the posted identifier
 * through the matching proxy, and then reshape that outcome for the response.
 */
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.Adapters.MacroAdapters;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models.Trees;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;
using System.Data;
using Allabex.Core.Data;

namespace Allabex.WebNext.Budget.Controllers;

public class BudgetServiceController : BaseController
{
    private readonly IProxy<SetAddAttrAdapter> setAddAttrProxy;
    private readonly IProxy<OperationTreeAdapter> operationTreeProxy;

    public BudgetServiceController
    (
        BaseControllerDeps deps,
        IProxy<SetAddAttrAdapter> setAddAttrProxy,
        IProxy<OperationTreeAdapter> operationTreeProxy
    ) : base(deps)
    {
        this.setAddAttrProxy = setAddAttrProxy;
        this.operationTreeProxy = operationTreeProxy;
    }

    public async Task<ActionResult<DataTable>> SetAddAttr([FromBody] SetAddAttrIdentifierRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var outcome = await setAddAttrProxy.ExecuteAsync(a =>
            a.LoadOutcomeAsync(requestDto.identifier, cancellationToken),
            cancellationToken);

        // Returns only the first table of the outcome's data set, and any other tables are not
        // sent. At least one table must exist.
        return ActionResult(outcome.Data.Tables[0]);
    }

    public async Task<ActionResult<List<TreeNavigation.WebAccessNode>>> OperationTree([FromBody] OperationTreeIdentifierRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var treeOutcome = await operationTreeProxy.ExecuteAsync(a =>
            a.LoadOutcomeAsync(requestDto.identifier, cancellationToken),
            cancellationToken);

        // Only Tree.DirectChildren.Nodes is passed to TreeNavigation.GetTree, which builds the
        // WebAccessNode list sent to the client.
        return TreeNavigation.GetTree(treeOutcome.Tree.DirectChildren.Nodes);
    }
}
