/*
 * Drives one export run for a user session. The constructor stamps the task's session id onto the
 * export document model. StartExportTaskAsync registers the task in the shared
 * BackgroundTaskProvider.Handlers map, announces the start over SignalR, subscribes to progress
 * and begins the export. CheckExportResultAsync then dispatches each intermediate result: it feeds
 * files back through ContinueExportAsync, pauses to hand files to the client for signing, or sends
 * the final result and unregisters the task. Signing resumes through ContinueExportAfterSign, and
 * the static CancelExportAsync finds the registered task by session id and owning client.
 * Progress, sign data and results go over SignalR when the connection type is SignalR, and
 * otherwise into the per-client progress cache.
 */
#nullable enable

using Allabex.EOD.Core.Service.Data;
using Allabex.EOD.DomainModels.Models;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Models.Notification;
using Allabex.WebNext.EOD.Types;
using Allabex.Core.Multithreading;
using Allabex.Core.Exceptions;
using Allabex.ErrorManager.Client;
using Allabex.MQ.Core.Exceptions;
using Allabex.Utilities;
using Allabex.WebNext.EOD.Dto;
using Microsoft.Extensions.Logging;
using Allabex.WebNext.Core.Models.BackgroundTask;
using System.ComponentModel;
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.EOD;

/// <summary>
/// Задача выгрузки
/// </summary>
public class EODExportTaskModel : EODTaskModel
{
    /// <summary>
    /// Document model that performs the export steps; the start, continue and cancel calls all use
    /// it, and its progress events are subscribed to.
    /// </summary>
    private readonly ExportDocumentModel m_exportModel;

    /// <summary>
    /// Отмена выгрузки
    /// </summary>
    /// <param name="sessionId">Идентификатор сессии</param>
    /// <param name="userSession">Текущая сессия пользователя</param>
    /// <param name="logger">Логгер</param>
    /// <param name="cancellationToken">Токен отмены операции</param>
    public static async Task CancelExportAsync(string sessionId, UserSession userSession, ILogger logger, CancellationToken cancellationToken = default)
    {
        // Null comes back when the session id is not registered or the registered task belongs to
        // another client, so only the owning client's export is cancelled.
        var model = (EODExportTaskModel?)GetModelFromTaskWrapper(sessionId, userSession);
        if (model != null)
        {
            await model.CancelExportAsync(cancellationToken);
        }
        else
        {
            // A missing task is only logged and is not treated as an error.
            logger.LogInformation("CancelExport EODExportTaskModel is null. Session {SessionID}", sessionId);
        }
    }

    /// <summary>
    /// Задача выгрузки
    /// </summary>
    /// <param name="logger">Логгер</param>
    /// <param name="sessionStorage">Хранилище сессий</param>
    /// <param name="userSession">Текущая сессия</param>
    /// <param name="clientEodId">Идентификатор экземпляра eod на клиенте (идентифицирует окно обработки)</param>
    /// <param name="clientTaskId">Идентификатор задачи на клиенте</param>
    /// <param name="model">Модель документа для выгрузки</param>
    public EODExportTaskModel(
        ILogger logger,
        ISessionStorage sessionStorage,
        UserSession userSession,
        string clientEodId,
        string clientTaskId,
        ExportDocumentModel model)
        : base(logger, sessionStorage, userSession, clientEodId, clientTaskId)
    {
        m_exportModel = model;
        // The model gets the task's freshly generated session id, which is the same key the task
        // is registered under and its progress is cached by.
        model.SessionId = SessionId;
    }

    /// <summary>
    /// Начало выгрузки
    /// </summary>
    /// <param name="cancellationToken">Токен для отмены</param>
    public async Task StartExportTaskAsync(CancellationToken cancellationToken)
    {
        // Exceptions from the export steps are caught inside StartExportAsync and sent to the
        // client as an Error result.
        await StartExportAsync(cancellationToken);
    }

    /// <summary>
    /// Получить информацию о подписи
    /// </summary>
    /// <param name="SignedData">Данные подписи</param>
    public async Task ContinueExportAfterSign(List<SignedFile> SignedData)
    {
        // Wraps the client's signed files as continuation arguments, so the export resumes after
        // the pause that SendSignExportFiles started.
        var signedFilesResult = new SignedExportFilesResult
        {
            SignedFiles = SignedData
        };

        await ContinueExportAsync(signedFilesResult);
    }

    /// <summary>
    /// Отмена выгрузки
    /// </summary>
    /// <param name="cancellationToken">Токен для отмены</param>
    public async Task CancelExportAsync(CancellationToken cancellationToken = default)
    {
        // This only asks the model to stop; it does not remove the task from the handler map.
        await m_exportModel.BreakExportAsync(cancellationToken);
    }

    private async Task StartExportAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            // Registration comes first so the static CancelExportAsync can find this task by
            // session id while it runs.
            SaveModelToTaskWrapper(this);
            await OnExportBegin();
            // From here on, progress events raised by the model are routed to OnExportProgress.
            m_exportModel.SubscribeWeb(OnExportProgress);
            var eodResult = await m_exportModel.BeginExportAsync(null, cancellationToken);

            // A status result means the export carries on in the background: the user gets a toast
            // and the task stays registered.
            if (eodResult is EodStatusResult statusResult)
            {
                await TimeoutHandlingAsync(statusResult);
                return;
            }

            // Any other result, including null, goes to the dispatcher, which may chain through
            // several continue steps.
            await CheckExportResultAsync(eodResult, cancellationToken);
        }
        catch (QueueNotFoundException qex)
        {
            // The task is unregistered before the error is reported, so cancel can no longer find
            // it; a missing queue gets its own error text from QueueException.
            RemoveModelFromTaskWrapper(this);
            var res = new { Error = await Core.ErrorManager.QueueException(qex, Logger, UserSession) };
            await SendExportResult(res);
        }
        catch (Exception ex)
        {
            RemoveModelFromTaskWrapper(this);
            // Any other exception is logged and turned into an error object that is sent as the
            // export result.
            var res = new { Error = await Core.ErrorManager.CreateAndLogErrorAsync(ex, Logger, UserSession) };
            await SendExportResult(res);
        }
    }

    /// <summary>
    /// Only shows a toast saying the transfer runs in the background and a notification will
    /// follow; the status result itself is not forwarded.
    /// </summary>
    private async Task TimeoutHandlingAsync(EodStatusResult result)
    {
        var notification = new Notification(UserSession);

        await notification.ShowToast(new ToastConfig
        {
            description = LocalizableResources.EODExportTaskModel_StartExportAsync_По_завершению_отобразится_уведомление,
            title = LocalizableResources.EODExportTaskModel_StartExportAsync_Передача_выполняется_на_фоне,
            icon = "export"
        });
    }

    private async Task CheckExportResultAsync(IEodResult? eodResult, CancellationToken cancellationToken = default)
    {
        // A null result only unregisters the task; no case below matches null, so nothing is sent
        // to the client.
        if (eodResult == null)
        {
            RemoveModelFromTaskWrapper(this);
        }

        // Cases are tested top to bottom and the first matching type wins; a non-null result that
        // matches no case leaves the task registered and sends nothing.
        switch (eodResult)
        {
            case DownloadExportFiles exportFiles:
                // Files are fetched through the model and fed back as continuation arguments,
                // which re-enters this method through ContinueExportAsync.
                var downloadFilesResult = await m_exportModel.DownloadExportFilesAsync(exportFiles, cancellationToken);
                await ContinueExportAsync(downloadFilesResult, cancellationToken);
                break;
            case ExportFiles res:
                {
                    await SendExportProgress("Выгрузка файлов на сервер");
                    // Copies the transformation output into the download area and returns download
                    // URLs, which become the next continuation arguments.
                    var files = SaveFilesOnServer(res.Files);
                    await ContinueExportAsync(files, cancellationToken);
                    break;
                }
            case SignedExportFiles r:
                {
                    await SendExportProgress("Подготовка файлов для подписи");
                    // The export pauses here until the client returns signatures through
                    // ContinueExportAfterSign; the task stays registered in the meantime.
                    await SendSignExportFiles(r);
                    break;
                }
            case EodResult er:
                // Duplicate URIs in the protocol results are cleared before the final result goes
                // out.
                m_exportModel.ClearDuplicateUri(er.ProtocolResults);
                await SendExportResult(eodResult);
                // Unregistering happens only after the final result has been sent.
                RemoveModelFromTaskWrapper(this);
                break;
        }
    }

    private async Task ContinueExportAsync(IContinueEodArgs args, CancellationToken cancellationToken = default)
    {
        // Each continue step's result is dispatched again, so the chain runs until a final
        // EodResult, a sign pause, a null or an unmatched result.
        var eodResult = await m_exportModel.ContinueExportAsync(args, null, cancellationToken);
        await CheckExportResultAsync(eodResult, cancellationToken);
    }

    /// <summary>
    /// Сохраняет файлы, отданные трансформацией, на виртуальный диск
    /// </summary>
    /// <param name="files">Файлы, отданные трансформацией</param>
    /// <returns>Результат с перечислением выгруженных файлов</returns>
    private SaveFilesResult SaveFilesOnServer(List<FileForSave> files)
    {
        // This string names the per-session unload folder and also appears in the download URL.
        var sessionId = SessionId.ToString();
        var saveFileResults = new List<SaveFileResult>();

        foreach (var fileForSave in files)
        {
            var fileName = fileForSave.FileName;
            var fileResult = new SaveFileResult(fileName);
            // Every input file gets a result entry, even when no temporary file is copied for it.
            saveFileResults.Add(fileResult);

            // файлы трансформации уже находятся в той папке, из которой mdm их возьмёт
            // поэтому необходимо их переместить в папку доступной для скачивания ссылки
            // имена могут совпадать, если были созданы протоколы с одинаковыми именами во вложенных папках
            var noPathFileName = fileName.Replace(@"\", System.IO.Path.AltDirectorySeparatorChar.ToString());
            // After backslashes become forward slashes, a rooted name such as "/out/a.xml" is cut
            // to "a.xml", while a relative "sub/a.xml" keeps its folder part.
            if (!string.IsNullOrEmpty(System.IO.Path.GetPathRoot(noPathFileName)))
            {
                // если в неправильном формате, просто отрезаем путь, так как
                // закладываемся на то что это только имя файла и папки выгрузки
                noPathFileName = System.IO.Path.GetFileName(noPathFileName);
            }

            noPathFileName ??= "";
            // Entries without a temporary file name are not copied but still receive a download
            // URL.
            if (!string.IsNullOrEmpty(fileForSave.TmpFileName))
            {
                var resultToCopy = PathProvider.EodUnloadFilePathPhis(sessionId, noPathFileName);
                // File.Copy without overwrite throws if the target already exists, and that
                // exception propagates to the caller.
                System.IO.File.Copy(fileForSave.TmpFileName, resultToCopy);
            }

            // The URL is built from the same session id and name as the copy target.
            fileResult.FileNameSaved = PathProvider.EodDownloadUrl(UserSession, sessionId, noPathFileName);
        }

        return new SaveFilesResult
        {
            SaveFileResults = saveFileResults
        };
    }

    private async Task SendSignExportFiles(SignedExportFiles? signedExportFiles)
    {
        // Если вдруг нет файлов, которые требуется подписать
        if (signedExportFiles is null || signedExportFiles.SettingsAndSignedFiles.Count == 0)
        {
            // Throwing ends the task through the caller's error handling instead of sending an
            // empty sign request.
            throw new SoftException(LocalizableResources.EODExportTaskModel_SendSignExportFiles_Отсутствуют_файлы_для_подписи);
        }

        // Settings come from the first entry only and apply to the whole batch.
        var settings = signedExportFiles.SettingsAndSignedFiles[0].Settings;

        // Only the first table of the sign data set is sent to the client.
        var data = m_exportModel.GetSignData(signedExportFiles.SettingsAndSignedFiles).Tables[0];

        // Настройка для подписи каждого протокола по отдельности
        var EachSignZK = settings["zkEach"];

        // When "zkEach" is null, Zk falls back to "zkAll"; for example, zkEach null and zkAll "X"
        // give Zk "X". EachSignZK is the same raw zkEach value converted to bool.
        var res = new EODTaskProgressState
        {
            Result = new
            {
                IsSuccess = true,
                Data = data,
                SignDate = signedExportFiles.SignDate,
                EachSignZK = BoolConvertUtils.ConvertToBool(EachSignZK),
                Ka = settings["ka"],
                Zk = EachSignZK ?? settings["zkAll"]
            },
            EODClientID = ClientEodId,
            SessionID = SessionId,
        };

        // если без signalR – сохраняем кэш
        if (WebApplicationContext.Current.IsSignalRConnectionType)
        {
            await SendSignalrResponse("EODExportShowDataForSign", res);
        }
        else
        {
            // Without SignalR the state is stored in the cache under the client id and the session
            // id.
            SaveTaskProgressState(res);
        }
    }

    private async Task SendExportProgress(string message)
    {
        // A message-only state, with no percentage and no result.
        var res = new EODTaskProgressState { SessionID = SessionId, EODClientID = ClientEodId, Message = message };

        // если без signalR – сохраняем кэш
        if (WebApplicationContext.Current.IsSignalRConnectionType)
        {
            await SendSignalrResponse("EODExportProgress", res);
        }
        else
        {
            SaveTaskProgressState(res);
        }
    }

    private void OnExportProgress(object? sender, ProgressChangedEventArgs eventArgs)
    {
        // Events without a LongCommandResult, or with an empty message, are dropped.
        var longCommandResult = (LongCommandResult?)eventArgs.UserState;
        if (string.IsNullOrEmpty(longCommandResult?.Message)) return;
        var message = longCommandResult.Message;
        // Values of -1 and below add no percentage; for example, message "Loading" with 40 becomes
        // "Loading<br>40%".
        if (longCommandResult.ProgressPercentage > -1)
            message += $"<br>{longCommandResult.ProgressPercentage}%";
        var result = new EODTaskProgressState
        {
            ProgressPercentage = longCommandResult.ProgressPercentage,
            Message = message,
            Result = null,
            SessionID = SessionId,
            EODClientID = ClientEodId
        };

        // если без signalR – сохраняем кэш
        if (WebApplicationContext.Current.IsSignalRConnectionType)
        {
            // The event handler is synchronous, so the SignalR send is started without being
            // awaited, and its completion is not observed here.
            Task.Run(async () =>
            {
                await SendSignalrResponse("EODExportProgress", result);
            });
        }
        else
        {
            SaveTaskProgressState(result);
        }
    }

    private async Task SendExportResult(object result)
    {
        // The result is either the final EodResult or an anonymous object with an Error property.
        var res = new EODTaskProgressState { Result = result, EODClientID = ClientEodId, SessionID = SessionId };

        // если без signalR – сохраняем кэш
        if (WebApplicationContext.Current.IsSignalRConnectionType)
        {
            await SendSignalrResponse("EODExportResult", res);
        }
        else
        {
            SaveTaskProgressState(res);
        }
    }

    private async Task OnExportBegin()
    {
        var result = new EODSessionIdDto { SessionID = SessionId, ClientEodId = ClientEodId, ClientTaskId = ClientTaskId };
        // Always sent over SignalR, whatever the connection type, giving the client the session id
        // that the static cancel method looks up.
        await SendSignalrResponse("EODBeginExport", result);
    }
}
