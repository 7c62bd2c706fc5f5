/*
 * HTTP actions that start, follow, resume after signing and cancel document export tasks. Every
 * start action ends in ExportDocumentsInner, which packs the export objects and options into an
 * identifier, resolves an ExportDocumentModel for the current data source, wraps it in an
 * EODExportTaskModel and returns that task's session id. Later calls use that session id to reach
 * the task. Resume and cancel find the task model through the user session. Progress is read from
 * session storage through EODTaskProgressStorage. The BPMS path first checks the router's sub-key
 * with the adapter and can stop before any task is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.BPMS;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.Core.Exceptions;
using Allabex.Core.Identifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.EOD.Core.Service.Data;
using Allabex.EOD.DomainModels.Models;
using Allabex.WebNext.EOD.Controllers.Dto;
using Allabex.WebNext.EOD.Dto;
using Allabex.WebNext.EOD.Models;
using Allabex.WebNext.EOD.Types;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.EOD.Controllers;

public class EODExportController : BaseController
{
    /// <summary>
    /// Resolves the export domain model. Start actions bind it to an export identifier; the maket
    /// code lookup uses it without one.
    /// </summary>
    private readonly ModelProvider<ExportDocumentModel> exportModelProvider;
    /// <summary>
    /// The same storage is handed to every task model this controller creates and to the progress
    /// reader.
    /// </summary>
    private readonly ISessionStorage sessionStorage;
    /// <summary>
    /// Used only to check a BPMS router's sub-key before a BPMS export.
    /// </summary>
    private readonly BPMSAdapter adapter;


    public EODExportController(
        BaseControllerDeps deps,
        ModelProvider<ExportDocumentModel> exportModelProvider,
        ISessionStorage sessionStorage, 
        BPMSAdapter bpmsAdapter
    ) : base(deps)
    {
        this.exportModelProvider    = exportModelProvider    ?? throw new ArgumentNullException(nameof(exportModelProvider));
        this.sessionStorage         = sessionStorage         ?? throw new ArgumentNullException(nameof(sessionStorage));
        this.adapter                = bpmsAdapter            ?? throw new ArgumentNullException(nameof(adapter));
    }

    /// <summary>
    /// A non-null check result with a non-zero Result ends the call: the reply carries Guid.Empty
    /// as the session id plus the HtmlResult, and no task is started. A null result or a Result of
    /// 0 goes on to a server-side export with entry point BPMS and no report object user.
    /// </summary>
    public async Task<IActionResult> BPMSExport([FromBody] BpmsExportRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        
        var htmlResult = await CheckBpmsLicenceAsync(requestDto.routerCode, cancellationToken);

        if (htmlResult != null && htmlResult.Result != 0)
        {
            return Ok(new EODSessionIdDto {SessionID = Guid.Empty, HtmlResult = htmlResult});
        }

        return await ExportDocumentsInner(requestDto.exportDocumentObjects, requestDto.taskId, requestDto.eodId,
            EodEntryPoint.BPMS, ExportTarget.Server, requestDto.exportEds, requestDto.parameters, null, cancellationToken);
    }

    /// <summary>
    /// Builds the parameter set here and puts it on the first export object only; the shared
    /// parameters argument passed on is null. A null or empty object list is refused with a
    /// SoftException.
    /// </summary>
    public async Task<IActionResult> ExportByServerWithDate([FromBody] ExportWithDateRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var exportDocumentObjects = requestDto.exportDocumentObjects;

        if (exportDocumentObjects == null || exportDocumentObjects.Count == 0)
        {
            throw new SoftException(LocalizableResources.EODExportController_ExportByServerWithDate_Не_определены_выходные_параметры);
        }

        var parameters = new Allabex.Core.Collections.SerializableStringDictionary();
        // REPORT_DATE is passed as the sortable text of the date the client sent.
        parameters.Add("REPORT_DATE", requestDto.date.ToString("s"));

        if (requestDto.corrs != null)
        {
            foreach (var row in requestDto.corrs)
            {
                // Each bank's accounts become one value under that bank's key, separated by ';'.
                parameters.Add(row.Key, string.Join(";", row.Value));
            }
        }

        // Objects after the first keep whatever Parameters they arrived with.
        var exportDocumentObject = exportDocumentObjects[0];
        exportDocumentObject.Parameters = parameters;

        return await ExportDocumentsInner(exportDocumentObjects, requestDto.taskId, requestDto.eodId,
            requestDto.entryPointId, requestDto.target, requestDto.exportEds, null, null, cancellationToken);
    }

    public async Task<IActionResult> ExportDocuments([FromBody] ExportRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        // Only null is refused here, and with a plain Exception; an empty list is passed on to the
        // inner export.
        if (requestDto.exportDocumentObjects == null)
        {
            throw new Exception(LocalizableResources.EODExportController_ExportByServerWithDate_Не_определены_выходные_параметры);
        }

        return await ExportDocumentsInner(requestDto.exportDocumentObjects, requestDto.taskId, requestDto.eodId,
            requestDto.entryPointId, requestDto.target, requestDto.exportEds, requestDto.parameters,
            requestDto.reportObjectUser, cancellationToken);
    }

    /// <summary>
    /// Resumes an export that paused for signing. It finds the task model by session id in the user
    /// session, hands it the signed files, waits for the resume synchronously and returns the
    /// task's session id.
    /// </summary>
    public object ContinueExportAfterSign(string sessionId, List<SignedFile> signedData,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        // The direct cast throws InvalidCastException if the stored model is not an export task
        // model.
        var model = (EODExportTaskModel)EODTaskModel.GetModelFromTaskWrapper(sessionId, UserSession);

        if (model == null)
        {
            throw new Exception("Export model is null");
        }

        model.ContinueExportAfterSign(signedData).GetAwaiter().GetResult();

        return new EODSessionIdDto
        {
            SessionID = model.SessionId
        };
    }
    
    /// <summary>
    /// A session with no task model is logged at information level and then thrown as an exception
    /// instead of being answered with a status code.
    /// </summary>
    public async Task<IActionResult> CancelExport(string sessionId, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        
        var exportTaskModel = (EODExportTaskModel)EODTaskModel.GetModelFromTaskWrapper(sessionId, UserSession);

        if (exportTaskModel != null)
        {
            await exportTaskModel.CancelExportAsync(cancellationToken);
        }
        else
        {
            Logger.LogInformation("CancelExport EODExportTaskModel is null. Session {SessionID}", sessionId);
            throw new Exception("Export model is null");
        }

        return Ok();
    }

    /// <summary>
    /// When a state is found, ClearTaskProgress runs right after the read. A null result is
    /// returned as it is, with nothing cleared.
    /// </summary>
    public ActionResult<EODTaskProgressState> GetExportProgress(string sessionId)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var progressStorage = new EODTaskProgressStorage(ClientId, sessionStorage);
        var result = progressStorage.GetTaskProgressState(sessionId);

        if (result != null)
        {
            progressStorage.ClearTaskProgress(sessionId);
        }

        return result;
    }

    /// <summary>
    /// The model is resolved without an identifier and only looks up the maket code for the given
    /// protocol code.
    /// </summary>
    public async Task<ActionResult> GetExportMaketCode([FromBody] GetExportMaketCodeRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        var model = exportModelProvider.ResolveModel(DataSource, null, null, cancellationToken);
        var result = await model.GetExportMaketCodeAsync(requestDto.protocolCode, cancellationToken);
        return Ok(new GetExportMaketCodeResponseDto {maketCode = result});
    }

    /// <summary>
    /// Cancels through CancelExport and discards its result, so a missing task model still surfaces
    /// as the exception CancelExport throws.
    /// </summary>
    public async Task<IActionResult> OnExportedSignError(string sessionId, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        await CancelExport(sessionId, cancellationToken);
        return Ok();
    }

    private async Task<HtmlResult> CheckBpmsLicenceAsync(string routerCode, CancellationToken cancellationToken)
    {
        return await adapter.CheckSubKeyAsync(routerCode, cancellationToken);
    }

    /// <summary>
    /// The export options reach the model only inside the identifier, and the resolved model is
    /// bound to the current DataSource. The reply is built only after StartExportTaskAsync returns,
    /// so a failure while starting propagates and no session id is returned.
    /// </summary>
    private async Task<IActionResult> ExportDocumentsInner(
        List<ExportDocumentObject> exportDocumentObjects,
        string taskId,
        string eodId,
        EodEntryPoint entryPointId,
        ExportTarget target,
        bool exportEds,
        Allabex.Core.Collections.SerializableStringDictionary parameters,
        Allabex.Core.DomainObjects.Report.ReportObjectUser reportObjectUser,
        CancellationToken cancellationToken)
    {
        var identifier = EODUtils.CreateExportDocumentIdentifier(
            exportDocumentObjects,
            entryPointId,
            target,
            exportEds,
            parameters,
            reportObjectUser
            );

        var model = exportModelProvider.ResolveModel(DataSource, identifier, cancellationToken);

        // The task model makes its own session id, used later for progress and cancel.
        var exportTaskModel = new EODExportTaskModel(Logger, sessionStorage, UserSession, eodId, taskId, model);
        
        await exportTaskModel.StartExportTaskAsync(cancellationToken);

        // The response carries the task's session id, which the client uses for progress and cancel.
        return Ok(new EODSessionIdDto { SessionID = exportTaskModel.SessionId });
    }
}
