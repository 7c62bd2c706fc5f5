/*
 * Serves budget account data through a single action. It validates the posted identifier, passes
 * it to a BudgetAccountAdapter through AdapterProxy, and returns the loaded DocumentEditOutcome.
 */
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Budget.Controllers;

public class BudgetModeController : BaseAdapterController<BudgetAccountAdapter>
{
    public BudgetModeController(AdapterControllerDeps<BudgetAccountAdapter> deps) : base(deps)
    {
    }

    public async Task<ActionResult<DocumentEditOutcome>> GetData([FromBody] BudgetAccountIdentifierRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        // When the bound input is invalid, the model-state error is returned before any adapter
        // call is made.
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        // The adapter uses only the identifier from the request DTO.
        var outcome = await AdapterProxy.ExecuteAsync(a =>
            a.LoadOutcomeAsync(requestDto.identifier, cancellationToken),
            cancellationToken);

        return ActionResult(outcome);
    }
}
