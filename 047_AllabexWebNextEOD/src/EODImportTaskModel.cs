/*
 * Runs one import for a user session in a single pass. The constructor copies the session, client,
 * task and window ids onto the import document model and resolves the uploaded file names to full
 * paths inside a per-user, per-task incoming folder. StartImportAsync registers the task,
 * subscribes to progress, announces the start and runs the import. It sends the outcome
 * (long-running status, final result or error) over SignalR or caches it per client. On every path
 * it then unregisters the task and deletes the incoming folder, and the static CancelImportAsync
 * cancels only a task owned by the calling client.
 */
using Allabex.Core.Multithreading;
using Allabex.EOD.Core.Service.Data;
using Allabex.EOD.DomainModels.Models;
using Allabex.ErrorManager.Client;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Models.BackgroundTask;
using Allabex.WebNext.EOD.Dto;
using Allabex.WebNext.EOD.Types;
using Microsoft.Extensions.Logging;
using Allabex.MQ.Core.Exceptions;
using System.ComponentModel;
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.EOD;

/// <summary>
/// Задача импорта
/// </summary>
public class EODImportTaskModel : EODTaskModel
{
    private readonly ImportDocumentModel m_importModel;
    /// <summary>
    /// Full paths of the files to import, computed once in the constructor.
    /// </summary>
    private readonly List<string> m_filePathList;
    /// <summary>
    /// Built from the user name and the task id; also names the folder deleted after the import.
    /// </summary>
    private readonly string m_folderName;

    /// <summary>
    /// Отмена импорта
    /// </summary>
    /// <param name="sessionID">Идентификатор сессии</param>
    /// <param name="userSession">Текущая сессия пользователя</param>
    /// <param name="logger">Логгер</param>
    /// <param name="cancellationToken">Токен отмены операции</param>
    public static async Task CancelImportAsync(string sessionID, UserSession userSession, ILogger logger, CancellationToken cancellationToken = default)
    {
        // Reads the handler map directly instead of going through GetModelFromTaskWrapper, so the
        // owner check is done separately below.
        var hasModel = BackgroundTaskProvider.Handlers.TryGetValue(sessionID, out object? model);

        if (hasModel)
        {
            var importTaskModel = (EODImportTaskModel?)model;
            // A task owned by another client is ignored without logging; only an unknown session
            // id is logged.
            if (importTaskModel != null && importTaskModel.ClientId == userSession.ClientId)
            {
                await importTaskModel.CancelImportAsync(cancellationToken);
            }
        }
        else
        {
            logger.LogInformation("CancelImport ImportDocumentModel is null. Session {SessionID}",
                sessionID);
        }
    }

    /// <summary>
    /// Задача импорта
    /// </summary>
    /// <param name="logger">Логгер</param>
    /// <param name="sessionStorage">Хранилище сессий</param>
    /// <param name="userSession">Текущая сессия</param>
    /// <param name="clientEodId">Идентификатор экземпляра eod на клиенте (идентифицирует окно обработки)</param>
    /// <param name="clientTaskId">Идентификатор задачи на клиенте</param>
    /// <param name="model">Модель документа для импорта</param>
    /// <param name="fileNames">Коллекция с именами файлов для импорта</param>
    public EODImportTaskModel(
        ILogger logger,
        ISessionStorage sessionStorage,
        UserSession userSession,
        string clientEodId,
        string clientTaskId,
        ImportDocumentModel model,
        List<string> fileNames)
        : base(logger, sessionStorage, userSession, clientEodId, clientTaskId)
    {
        m_importModel = model;
        model.SessionId = SessionId;
        model.ClientID = UserSession.ClientId;
        model.TaskID = clientTaskId;
        model.EodID = clientEodId;
        // For example, user name "user" and task "t1" give "user_t1"; invalid characters in the
        // task id are replaced first.
        m_folderName = EODUtils.GetFolderName(UserSession, clientTaskId);
        m_filePathList = EODUtils.GetFilesPaths(fileNames, m_folderName);
    }

    /// <summary>
    /// Отмена импорта
    /// </summary>
    /// <param name="cancellationToken">Токен для отмены</param>
    public async Task CancelImportAsync(CancellationToken cancellationToken = default)
    {
        // This only asks the model to stop; unregistering and folder cleanup happen in the finally
        // block of StartImportAsync.
        await m_importModel.BreakImportAsync(cancellationToken);
    }

    /// <summary>
    /// Начало импорта
    /// </summary>
    /// <param name="cancellationToken">Токен для отмены</param>
    public async Task StartImportAsync(CancellationToken cancellationToken = default)
    {
        var model = m_importModel;
        // Registered before the try block, so the finally block always has an entry to remove.
        SaveModelToTaskWrapper(this);

        try
        {
            model.SubscribeWeb(OnImportProgress);
            await OnImportBegin();
            var result = await model.BeginImportAsync(null, cancellationToken, m_filePathList, false, null, true);
            if (result is EodStatusResult statusResult)
            {
                // A status result is reported as long-running and the method returns, but the
                // finally block still runs.
                await OnImportLongRunning(statusResult);
                return;
            }
            await OnImportResult(result);
        }
        catch (QueueNotFoundException qex)
        {
            // A missing queue gets its own error text, which is then sent as the import result.
            var res = new { Error = await Core.ErrorManager.QueueException(qex, Logger, UserSession) };
            await OnImportResult(res);
        }
        catch (Exception ex)
        {
            // Any other exception is processed under the EOD exception group and sent as the
            // import result.
            var res = new { Error = await Core.ErrorManager.ProccessException(ex, UserSession, Logger, "", "", ExceptionGroup.EOD) };
            await OnImportResult(res);
        }
        finally
        {
            RemoveModelFromTaskWrapper(this);
            // Recursive delete removes the uploaded files together with their folder.
            Directory.Delete(PathProvider.IncomesEodFolderPathPhis(m_folderName), true);
        }
    }

    private async Task OnImportLongRunning(EodStatusResult result)
    {
        // Uses the ids stored on the model, which the constructor set from this task's own values.
        var state = new EODTaskProgressState()
        {
            Message = result.Message,
            SessionID = m_importModel.SessionId,
            EODClientID = m_importModel.EodID
        };

        if (WebApplicationContext.Current.IsSignalRConnectionType)
        {
            await SendSignalrResponse("EODImportLongRunningResult", state);
        }
        else
        {
            SaveTaskProgressState(state);
        }
    }

    private void OnImportProgress(object? sender, ProgressChangedEventArgs eventArgs)
    {
        var longCommandResult = (LongCommandResult?)eventArgs.UserState;
        // Events without a message are dropped; unlike export, no percentage is appended to the
        // text.
        if (string.IsNullOrEmpty(longCommandResult?.Message)) return;

        var result = new EODTaskProgressState
        {
            ProgressPercentage = longCommandResult.ProgressPercentage,
            Message = longCommandResult.Message,
            SessionID = SessionId,
            EODClientID = ClientEodId
        };
        if (WebApplicationContext.Current.IsSignalRConnectionType)
        {
            // Fire-and-forget send, because the progress handler is synchronous.
            Task.Run(async () =>
            {
                await SendSignalrResponse("EODImportFileProgress", result);
            });
        }
        else
        {
            SaveTaskProgressState(result);
        }
    }

    private async Task OnImportResult(object result)
    {
        // Carries either the import result or an anonymous object with an Error property.
        var res = new EODTaskProgressState { Result = result, SessionID = SessionId, EODClientID = ClientEodId };
        if (WebApplicationContext.Current.IsSignalRConnectionType)
        {
            await SendSignalrResponse("EODImportFileResult", res);
        }
        else
        {
            SaveTaskProgressState(res);
        }
    }

    private async Task OnImportBegin()
    {
        var result = new EODSessionIdDto { SessionID = SessionId, ClientEodId = ClientEodId, ClientTaskId = ClientTaskId };
        // Always sent over SignalR, giving the client the session id that cancel looks up.
        await SendSignalrResponse("EODBeginImport", result);
    }
}
