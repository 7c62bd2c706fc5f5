/*
 * Exposes a save action that first runs a control pass on the document through the adapter proxy
 * and saves only when that pass returns 0 or 1. Any other result is sent back unchanged and
 * nothing is saved. Both calls share one save identifier, which carries the access-check flag into
 * the control pass and is then altered before saving.
 */
using Allabex.Budget.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Budget.Controllers.Automat;

public class GeneralAutomatCtrlController : BaseAdapterController<GeneralAutomatCtrlSaveAdapter>
{
    public GeneralAutomatCtrlController(AdapterControllerDeps<GeneralAutomatCtrlSaveAdapter> deps) : base(deps)
    {
    }

    public async Task<object> Save([FromBody] SaveDocumentRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        var documentSaveIdentifier = requestDto.documentSaveIdentifier;
        // A missing noControl counts as false, so access checks stay on unless the request asks to
        // skip them.
        var noControl = requestDto.noControl ?? false;
        documentSaveIdentifier.FilterData.NoCheckAccess = noControl;

        var result = await AdapterProxy.ExecuteAsync(a =>
            a.ControlDocumentAsync(documentSaveIdentifier, cancellationToken), cancellationToken);

        switch (result.Result)
        {
            case 0 or 1:
                // This is changed only after the control pass, so the control call sees the value
                // the request sent.
                documentSaveIdentifier.UseAllScripts = false;
                return await AdapterProxy.ExecuteAsync(a =>
                    a.SaveDocumentAsync(documentSaveIdentifier, cancellationToken), cancellationToken);
            default:
                return result;
        }
    }
}
