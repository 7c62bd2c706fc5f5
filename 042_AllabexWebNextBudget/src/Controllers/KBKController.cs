/*
 * Exposes two actions over a DictionaryKBKAdapter. GetOpenData loads an outcome for the posted
 * identifier, and DocBRLBOSums loads sums for it. Both reject an invalid model state, then run the
 * adapter call through AdapterProxy.ExecuteAsync with the request's cancellation token.
 */
using Allabex.Budget.DataPrimitivesParser;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Budget.Controllers;

public class KBKController : BaseAdapterController<DictionaryKBKAdapter>
{
    public KBKController(AdapterControllerDeps<DictionaryKBKAdapter> deps) : base(deps) { }

    public async Task<ActionResult<DocumentKBKSelectOutcome>> GetOpenData([FromBody] KBKRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid) return ModelStateError();

        return await AdapterProxy.ExecuteAsync(a => a.LoadOutcomeAsync(requestDto.identifier, cancellationToken), cancellationToken);
    }

    /// <summary>
    /// The return type is Task&lt;object&gt;, so the validation error and the loaded sums both fit
    /// it without a typed ActionResult wrapper.
    /// </summary>
    public async Task<object> DocBRLBOSums([FromBody] KBKRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid) return ModelStateError();

        return await AdapterProxy.ExecuteAsync(a => a.LoadSumsAsync(requestDto.identifier, cancellationToken), cancellationToken);
    }
}
