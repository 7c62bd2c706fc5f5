/*
 * Loads and saves level isolation settings through a LevelIsolationSettingsModel. The model is
 * resolved from the injected provider against the controller's DataSource. LoadOutcome resolves it
 * for the posted identifier and returns its data. Save resolves it without an identifier and
 * applies the posted changes for an object code and level.
 */
using Allabex.Budget.DataPrimitivesParser;
using Allabex.Budget.DomainModels;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Budget.Controllers;

public class LevelIsolationController : BaseAdapterController<LevelIsolationSettingsAdapter>
{
    /// <summary>
    /// Each action resolves a new model from this provider on every call, so no model state is kept
    /// between requests.
    /// </summary>
    private ModelProvider<LevelIsolationSettingsModel> modelProvider;

    public LevelIsolationController(AdapterControllerDeps<LevelIsolationSettingsAdapter> deps, ModelProvider<LevelIsolationSettingsModel> modelProvider) : base(deps) => this.modelProvider = modelProvider;

    public async Task<ActionResult> LoadOutcome([FromBody] LevelIsolationSettingsIdentifierRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid) return ModelStateError();

        var identifier = requestDto.identifier;
        var outcome = await modelProvider.ResolveModel(DataSource, identifier, cancellationToken).GetDataAsync(null, cancellationToken);
        // The identifier goes back alongside the outcome, so the client receives the same
        // identifier it sent.
        return ActionResult(new { outcome, identifier });
    }

    public async Task<ActionResult<DataSet>> Save([FromBody] LevelIsolationSaveRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid) return ModelStateError();

        // The model is resolved with null arguments here. What to save comes from the DTO's object
        // code and level, passed on the next call.
        var model = modelProvider.ResolveModel(DataSource, null, null, cancellationToken);

        // SignalR_Progress is passed first, before the changes, object code, level and token, and
        // the saved result is returned to the client.
        var result = await model.SaveChangesAsync(SignalR_Progress, requestDto.changes, requestDto.objCode, requestDto.level, cancellationToken);

        return ActionResult(result);
    }
}
