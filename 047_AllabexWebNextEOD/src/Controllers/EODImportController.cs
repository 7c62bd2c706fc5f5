/*
 * HTTP actions for importing documents: reading import settings, receiving uploaded files in
 * chunks, starting, tracking and cancelling import tasks, and loading documents from a service.
 * Uploaded chunks are written to a per-task folder under the incoming EOD files path. StartImport
 * builds an ImportDocumentIdentifier, resolves an ImportDocumentModel and awaits the start of an
 * EODImportTaskModel. BeginImport and LoadFromService hand the work to a background runner
 * instead. Progress and cancel calls find a task by session id through session storage or the user
 * session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Streaming;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.EOD.DomainModels.Models;
using Allabex.EOD.DomainModels.Settings;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.WebNext.EOD.Controllers.Dto;
using Allabex.WebNext.EOD.Dto;
using Allabex.WebNext.EOD.Models;
using Allabex.WebNext.EOD.Types;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.EOD.Controllers;

public class EODImportController : BaseController
{
    /// <summary>
    /// Resolves the import domain model. StartImport binds it to an identifier; the file filter
    /// lookup uses it without one.
    /// </summary>
    private readonly ModelProvider<ImportDocumentModel> importModelProvider;
    /// <summary>
    /// Used for the protocol code and EOD service settings lookups.
    /// </summary>
    private readonly ModelProvider<ProtocolCodeModel> protocolCodeModelProvider;
    private readonly ModelProvider<SettingsModel> settingsModelProvider;
    private readonly ISessionStorage sessionStorage;
    /// <summary>
    /// Runs the background work behind BeginImport and LoadFromService; each run exposes its own
    /// SessionId.
    /// </summary>
    private readonly IAsyncRunner<LoadFromServiceUriBackgroundTask> asyncRunner;


    public EODImportController(
        BaseControllerDeps deps,
        ModelProvider<ImportDocumentModel> importModelProvider,
        ModelProvider<ProtocolCodeModel> protocolCodeModelProvider,
        ModelProvider<SettingsModel> settingsModelProvider,
        ISessionStorage sessionStorage,
        IAsyncRunner<LoadFromServiceUriBackgroundTask> asyncRunner
    ): base(deps)
    {
        this.importModelProvider      = importModelProvider      ?? throw new ArgumentNullException(nameof(importModelProvider));
        this.protocolCodeModelProvider= protocolCodeModelProvider?? throw new ArgumentNullException(nameof(protocolCodeModelProvider));
        this.settingsModelProvider    = settingsModelProvider    ?? throw new ArgumentNullException(nameof(settingsModelProvider));
        this.sessionStorage           = sessionStorage           ?? throw new ArgumentNullException(nameof(sessionStorage));
        this.asyncRunner              = asyncRunner              ?? throw new ArgumentNullException(nameof(asyncRunner));
    }

    /// <summary>
    /// Returns the EOD service settings from the protocol code model, passing true to
    /// GetEodServiceSettingAsync, and skips the ModelState check.
    /// </summary>
    public async Task<EodServiceSettings> GetSettingsEodService(CancellationToken cancellationToken)
    {
        var model = protocolCodeModelProvider.ResolveModel(DataSource, null, null, cancellationToken);
        var result = await model.GetEodServiceSettingAsync(true, cancellationToken);
        return result;
    }
    
    /// <summary>
    /// Looks up the incoming-direction protocol code for an object code. It resolves the model with
    /// UserSession.DataSource, while the other actions use DataSource.
    /// </summary>
    public async Task<ActionResult<string>> GetImportProtocolCode(string objCode, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        var model = protocolCodeModelProvider.ResolveModel(UserSession.DataSource, null, null, cancellationToken);
        var result = await model.GetProtocolCodeAsync(objCode, EODDirection.Incoming, cancellationToken);
        return result;
    }
    
    /// <summary>
    /// A null or empty protocol code is refused with a SoftException. ReadSettingValuesAsync yields
    /// three values, and only the second, the file filter, is returned.
    /// </summary>
    public async Task<ActionResult<string>> GetImportFileFilter(string importProtocolCode, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        if (string.IsNullOrEmpty(importProtocolCode))
        {
            throw new SoftException("Отсутствуют входные параметры");
        }

        var (_, fileFilter, _) = await importModelProvider.ResolveModel(DataSource, null, null, cancellationToken)
            .ReadSettingValuesAsync(DataSource, importProtocolCode, cancellationToken);

        return fileFilter;
    }

    /// <summary>
    /// Reads the object's TITLE setting from the settings model.
    /// </summary>
    public async Task<ActionResult<string>> GetImportTaskName(string objCode, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        var model = settingsModelProvider.ResolveModel(DataSource, null, null, cancellationToken);

        var result = await model.GetValueAsync(objCode, "TITLE", cancellationToken: cancellationToken)
            .ConfigureAwait(false);
        return result;
    }
    
    /// <summary>
    /// Uses the same read-then-clear progress pattern as GetExportProgress, but returns the state
    /// as an untyped object.
    /// </summary>
    public object GetImportProgress(string sessionId)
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
    /// Receives one chunk of a file upload per call and writes it to disk. Chunks must arrive in
    /// order, because part 0 starts the file and every later part is appended. With three parts,
    /// index 0 deletes any old file and creates a new one, index 1 appends, and index 2 appends and
    /// returns the success reply with the file name and taskId. Middle parts return isChunked.
    /// </summary>
    public async Task<object> UploadFile(string qqfilename, int qqtotalfilesize, int qqpartindex, int qqtotalparts, int qqchunksize, int qqpartbyteoffset,
        string qquuid, string checksum, string taskId,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            var files = HttpContext.Request.Form.Files;
            // The chunk must come in the form field named qqfile; without it a critical error is
            // returned.
            var file = files["qqfile"];

            if (file == null)
            {
                return Json(new
                {
                    isSuccess = false,
                    error = "Неопознанная ошибка",
                    isCritical = true
                });
            }

            // Both names go into a physical path, so each must be a single plain file name; taskId
            // is checked only when it is given.
            if (!IsSingleFileName(qqfilename) || (!string.IsNullOrEmpty(taskId) && !IsSingleFileName(taskId)))
            {
                return Json(new
                {
                    isSuccess = false,
                    error = "Недопустимое имя файла",
                    isCritical = true
                });
            }

            using var readStream = file.OpenReadStream();
            // The folder comes from the user session and taskId, and the file keeps the client's
            // name inside it.
            var pathFolderName = EODUtils.GetFolderName(UserSession, taskId);
            var phisicalPath = PathProvider.IncomesEodFilesPathPhis(pathFolderName, qqfilename);

            var mode = FileMode.Append;

            // Starting over on part 0 means a repeated upload under the same name replaces the
            // earlier file instead of growing it.
            if (qqpartindex == 0)
            {
                if (System.IO.File.Exists(phisicalPath))
                {
                    System.IO.File.Delete(phisicalPath);
                }

                mode = FileMode.Create;
            }

            await using (var writeStream = new FileStream(phisicalPath, mode))
            {
                // The whole chunk is read into memory and then written in one call.
                var nextBytes = readStream.ReadFully();
                await writeStream.WriteAsync(nextBytes, cancellationToken);
            }

            // Only the last part returns the final reply; when qqtotalparts is 1, the first part
            // is also the last.
            if (qqpartindex == qqtotalparts - 1)
            {
                var newFileName = qqfilename;

                try
                {
                    return Json(new
                    {
                        success = true,
                        fileName = newFileName,
                        taskId
                    });
                }
                catch (Exception exp)
                {
                    return Json(new
                    {
                        isSuccess = false,
                        error = exp.Message,
                        isCritical = true
                    });
                }
            }

            return new
            {
                isSuccess = true,
                isChunked = true
            };
        }
        catch (Exception exception)
        {
            // Any failure in the steps above, including file system errors, is logged and returned
            // as a critical error carrying the generated message.
            return new
            {
                isSuccess = false,
                isCritical = true,
                error = await CreateAndLogError(exception, "Ошибка выполнения операции", "")
            };
        }
    }

    public async Task<IActionResult> CancelImport(string sessionId, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        
        // The direct cast throws if the stored model is of another type; a missing model is logged
        // and then thrown.
        var importTaskModel = (EODImportTaskModel)EODTaskModel.GetModelFromTaskWrapper(sessionId, UserSession);

        if (importTaskModel != null)
        {
            await importTaskModel.CancelImportAsync(cancellationToken);
        }
        else
        {
            Logger.LogInformation("CancelImport ImportDocumentModel is null. Session {SessionID}", sessionId);
            throw new Exception("Import model is null");
        }

        return Ok();
    }

    /// <summary>
    /// A session id whose cancel fails, for example because its model is missing, is logged and
    /// skipped; the ids after it are still cancelled. A null list throws as well.
    /// </summary>
    public async Task<IActionResult> CancelAllImports(List<string> sessionIDs, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        
        foreach (var sessionId in sessionIDs)
        {
            try
            {
                // The filter below does not swallow an OperationCanceledException, so request
                // cancellation stops the loop and propagates.
                await CancelImport(sessionId, cancellationToken);
            }
            catch (Exception exp) when (exp is not OperationCanceledException)
            {
                Logger.LogWarning(exp, "CancelAllImports could not cancel session {SessionID}", sessionId);
            }
        }

        return Ok();
    }

    /// <summary>
    /// Passes the request's files to the task model and waits until the import task has started. It
    /// then returns an empty Ok; unlike BeginImport, it gives the client no session id.
    /// </summary>
    public async Task<IActionResult> StartImport(
        [FromBody] StartImportRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            var identifier = GetImportDocumentIdentifier(requestDto);

            var model = importModelProvider.ResolveModel(DataSource, identifier, cancellationToken);

            var importTaskModel =
                new EODImportTaskModel(Logger, sessionStorage, UserSession, requestDto.EodID, requestDto.taskId, model, requestDto.files);

            await importTaskModel.StartImportAsync(cancellationToken);

            return Ok();
        }
        catch (Exception exp)
        {
            // Any failure during setup or start is logged and returned as a 400 response with an
            // error message as its body.
            return BadRequest(await CreateAndLogError(exp, "Ошибка выполнения операции", ""));
        }
    }

    /// <summary>
    /// Hands the import to the background runner and returns at once without awaiting it. The
    /// background work gets CancellationToken.None, so aborting this request does not cancel it.
    /// Guid.Parse throws inside that work if the runner's SessionId is not a GUID.
    /// </summary>
    public async Task<IActionResult> BeginImport([FromBody] StartImportRequestDto requestDto)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var identifier = GetImportDocumentIdentifier(requestDto);

        string sessionId = null;

        asyncRunner.RunAsync(async bg =>
        {
            sessionId = bg.SessionId;
            await bg.BeginImportAsync(
                DataSource,
                UserSession,
                identifier,
                Guid.Parse(sessionId),
                requestDto.taskId,
                requestDto.EodID,
                requestDto.files,
                CancellationToken.None);
        });

        return await Task.FromResult(Ok(new BackgroundTaskStartResponseDto
        {
            sessionId = sessionId
        }));
    }

    /// <summary>
    /// Accepts only a bare file name. For example, report.xml passes, while empty text, "." and
    /// "..", and names with invalid characters or either directory separator, such as dir/a.txt,
    /// fail. The final GetFileName comparison also rejects any remaining name the platform reads as
    /// having a directory part.
    /// </summary>
    private static bool IsSingleFileName(string name)
    {
        return !string.IsNullOrEmpty(name)
            && name != "." && name != ".."
            && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
            && name.IndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }) < 0
            && Path.GetFileName(name) == name;
    }

    /// <summary>
    /// Builds the identifier by position. Only objCode, importProtocolCode, importOnServer,
    /// objectParameters and link come from the request; the other arguments are fixed as empty,
    /// null, false or a new DocumentIdentifier.
    /// </summary>
    private static ImportDocumentIdentifier GetImportDocumentIdentifier(StartImportRequestDto requestDto)
    {
        return new ImportDocumentIdentifier(
            requestDto.objCode, 
            requestDto.importProtocolCode, 
            string.Empty, 
            null, 
            new DocumentIdentifier(),
            false, 
            requestDto.importOnServer, 
            false, 
            false, 
            false, 
            requestDto.objectParameters,
            requestDto.link);
    }

    /// <summary>
    /// Sets ImportAsXml to 1, creating the parameter set if it is absent and overwriting any value
    /// the client sent. It then starts the load in the background under the request's cancellation
    /// token, with DirectImport and ImportServer both false.
    /// </summary>
    public async Task<ActionResult<BackgroundTaskStartResponseDto>> LoadFromService([FromBody] EODLoadFromServiceRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        requestDto.objectParameters ??= new SerializableStringDictionary();
        requestDto.objectParameters["ImportAsXml"] = "1";

        var identifier = new ImportDocumentIdentifier
        {
            ObjectCode                  = requestDto.objCode,
            ProtocolCode                = requestDto.importProtocolCode,
            Parameters                  = requestDto.objectParameters,
            DirectImport                = false,
            ImportServer                = false,
            Links                       = requestDto.links,
            Values                      = requestDto.values,
            ExecutingMacro              = string.Empty,
            DocumentModelKey            = null,
            DocumentIdentifier          = new DocumentIdentifier()
        };

        string sessionId = null;

        asyncRunner.RunAsync(async bg =>
        {
            sessionId = bg.SessionId;
            await bg.StartAsync(DataSource, UserSession, identifier, cancellationToken);
        });
        
        return new BackgroundTaskStartResponseDto
        {
            sessionId = sessionId
        };
    }
}
