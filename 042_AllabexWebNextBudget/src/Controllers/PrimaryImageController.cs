/*
 * Exposes POST endpoints whose actions each check model-state validity first and then hand the
 * work to a PrimaryImageAdapter through AdapterProxy.ExecuteAsync. The cancellation token goes
 * both to the adapter method and to the proxy call. The save action unpacks one submitted data row
 * into positional adapter arguments. The other actions pass request values straight through, and
 * only GetOpenDataShowED wraps its result with the base ActionResult helper.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Allabex.WebNext.Budget.Controllers.Attrs;
using Allabex.WebNext.Budget.Controllers.Dto;

namespace Allabex.WebNext.Budget.Controllers;

[Subsys("ocpb")]
public class PrimaryImageController: BaseAdapterController<PrimaryImageAdapter> {

    public PrimaryImageController(AdapterControllerDeps<PrimaryImageAdapter> deps) : base(deps) {
    }

    [HttpPost(nameof(SavePrimaryObraz))]
    public async Task<ActionResult<HtmlResult>> SavePrimaryObraz([FromBody] SaveDocumentRequestDto requestDto, CancellationToken cancellationToken) {
        if (!ModelState.IsValid) return ModelStateError();
        // Only the first row of the first table is read, so a submission with no tables or an
        // empty table throws here instead of saving anything.
        var dr = requestDto.documentSaveIdentifier.DocumentEditOutcome.Data.Tables[0].Rows[0];
        // Only "link" is converted to a string; the other column values go to the adapter as raw
        // objects, which may be DBNull. Their order must match the adapter's parameter order
        // exactly, because they are passed by position.
        var result = await AdapterProxy.ExecuteAsync(a => a.SavePrimaryImageAsync(dr["link"].ToString(), dr["ccorr1"],
            dr["corr_n1"], dr["ccorr2"], dr["corr_n2"], dr["note1"], dr["pay_stack"], dr["cppu1"], dr["cppu2"], dr["paycincome"],
            dr["paycate"], dr["payreason"], dr["payperiod"], dr["payincnumb"], dr["payincdate"],
            dr["payinctype"], dr["paystatus"], dr["pay_type"],
            cancellationToken), cancellationToken);
        return result;
    }

    [HttpPost(nameof(GetPrimaryXml))]
    public async Task<ActionResult<HtmlResult>> GetPrimaryXml(string code, string link, CancellationToken cancellationToken = default) {
        if (!ModelState.IsValid) return ModelStateError();
        var result = await AdapterProxy.ExecuteAsync(a => a.GetXmlAsync(code, link, cancellationToken), cancellationToken);
        return result;
    }

    [HttpPost(nameof(GetOpenDataShowED))]
    public async Task<ActionResult<DocumentEditOutcome>> GetOpenDataShowED([FromBody] PrimaryImageIdentifierRequestDto requestDto, CancellationToken cancellationToken = default) {
        if (!ModelState.IsValid) return ModelStateError();
        var outcome = await AdapterProxy.ExecuteAsync(a => a.LoadOutcomeAsync(requestDto.identifier, cancellationToken), cancellationToken);
        // The loaded outcome goes through the base class's ActionResult helper, whereas the
        // HtmlResult actions return the adapter result directly through the implicit conversion to
        // ActionResult<T>.
        return ActionResult(outcome);
    }

    [HttpPost(nameof(FormPrimaryImage))]
    public async Task<ActionResult<HtmlResult>> FormPrimaryImage([FromBody] ListLinksRequestDto requestDto, CancellationToken cancellationToken) {
        if (!ModelState.IsValid) return ModelStateError();
        var result = await AdapterProxy.ExecuteAsync(a => a.FormPrimaryImageAsync(requestDto.values, cancellationToken), cancellationToken);
        return result;
    }
}
