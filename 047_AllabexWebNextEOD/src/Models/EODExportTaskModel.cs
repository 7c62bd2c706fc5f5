/*
 * Drives one export as a step loop with the page. The task registers itself in the background
 * handler table under its session id and starts the export. Each step result the export model
 * returns (files to download, files to store on the server, files to sign) is handled and fed back
 * through ContinueExportAsync until a final EodResult is sent and the registration is removed. A
 * status result instead shows a toast saying the export goes on in the background. For files
 * needing a signature, the data is sent to the page, and the loop resumes only when
 * ContinueExportAfterSign is called.
 */
using System.ComponentModel;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Exceptions;
using Allabex.Core.Multithreading;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core.Hub;
using Allabex.Core.WebNext.Models.Error;
using Allabex.EOD.Core.Service.Data;
using Allabex.EOD.DomainModels.Models;
using Allabex.ErrorManager.Client;
using Allabex.MQ.Core.Exceptions;
using Allabex.WebNext.EOD.Types;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Notification;
using Allabex.WebNext.EOD.Dto;
using Microsoft.Extensions.Logging;
using Allabex.Core.DomainObjects;
using Allabex.Utilities;

namespace Allabex.WebNext.EOD.Models
{

    public class EODExportTaskModel : EODTaskModel
    {
        /// <summary>
        /// Export model that every step of the loop goes through; the constructor sets its
        /// SessionId to this task's id.
        /// </summary>
        private readonly ExportDocumentModel m_exportModel;
                
        public static async Task CancelExportAsync(string sessionId, UserSession userSession, ILogger logger, CancellationToken cancellationToken = default)
        {
            // The lookup returns null when the id is absent or the stored task belongs to another
            // client, so a caller can only cancel exports of its own client.
            var model = (EODExportTaskModel)EODTaskModel.GetModelFromTaskWrapper(sessionId, userSession);
            if (model != null)
            {
                await model.CancelExportAsync(cancellationToken);
            }
            else
            {
                logger.LogInformation("CancelExport EODExportTaskModel is null. Session {SessionID}", sessionId);
            }
        }

        public EODExportTaskModel(ILogger logger, ISessionStorage sessionStorage, UserSession userSession, string clientEodId, string clientTaskId,
                                ExportDocumentModel model) : base(logger, sessionStorage, userSession, clientEodId, clientTaskId)
        {
            m_exportModel = model;
            // Ties the export model to this task's generated session id, which keys the handler
            // table and is attached to every message sent to the page.
            model.SessionId = SessionId;
        }

        public async Task StartExportTaskAsync(CancellationToken cancellationToken)
        {
            await StartExportAsync(cancellationToken);
        }

        /// <summary>
        /// Resumes the loop after the page has signed the files handed out by SendSignExportFiles.
        /// No cancellation token is passed, so the continued steps can't be cancelled through one.
        /// </summary>
        public async Task ContinueExportAfterSign(List<SignedFile> SignedData)
        {
            await ContinueExportAsync(new SignedExportFilesResult() { SignedFiles = SignedData }, cancellationToken: default);
        }

        public async Task CancelExportAsync(CancellationToken cancellationToken = default)
        {
            await m_exportModel.BreakExportAsync(cancellationToken);
        }


        private async Task StartExportAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                // Registration comes first so CancelExportAsync can find this task during all
                // later steps. The failure paths and the final result remove it again, while a
                // status result or a sign request leaves it registered when this call returns.
                SaveModelToTaskWrapper(this);

                await OnExportBegin();

                m_exportModel.SubscribeWeb(OnExportProgress);

                var eodResult = await m_exportModel.BeginExportAsync(cancellationToken: cancellationToken);
                // A status result means the export goes on outside this call, so the page only
                // gets a toast and no result here.
                if (eodResult is EodStatusResult statusResult)
                {
                    await TimeoutHandlingAsync(statusResult);
                }
                else
                {
                    await CheckExportResultAsync(eodResult, cancellationToken);
                }
            }
            catch (QueueNotFoundException qex)
            {
                // As in the general failure path, a missing queue removes the model from the
                // handler table.
                RemoveModelFromTaskWrapper(this);
                var res = new { Error = await WebErrorHelper.QueueException(qex, Logger, UserSession) };
                await SendExportResult(res);
            }
            catch (Exception ex)
            {
                // Any other failure also unregisters the task and sends the logged error to the
                // page as the export result, so the caller gets an Error object instead of an
                // exception.
                RemoveModelFromTaskWrapper(this);
                var errorInfo = await WebErrorHelper.CreateAndLogErrorAsync(ex, Logger, UserSession);
                var res = new { Error = errorInfo };
                await SendExportResult(res);
            }
        }

        /// <summary>
        /// The status result's content isn't read; the toast text and icon are fixed.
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

        /// <summary>
        /// Dispatches on the kind of step result. Download and server-save steps call
        /// ContinueExportAsync, which calls back here, so the loop recurses until a result of
        /// another kind arrives. A sign request returns and waits for ContinueExportAfterSign. A
        /// null result only unregisters the task and matches no case, so nothing is sent to the
        /// page.
        /// </summary>
        private async Task CheckExportResultAsync(IEodResult? eodResult, CancellationToken cancellationToken = default)
        {
            if (eodResult == null)
            {
                RemoveModelFromTaskWrapper(this);
            }
            switch (eodResult)
            {
                case DownloadExportFiles exportFiles:
                    var downloadFilesResult = await m_exportModel.DownloadExportFilesAsync(exportFiles, cancellationToken);
                    await ContinueExportAsync(downloadFilesResult, cancellationToken);
                    break;
                case ExportFiles r:
                    await SendExportProgress("Выгрузка файлов на сервер");
                    var files = SaveFilesOnServer(r.Files);
                    await ContinueExportAsync(files, cancellationToken);
                    break;
                case SignedExportFiles r:
                    await SendExportProgress("Подготовка файлов для подписи");
                    await SendSignExportFiles(r, cancellationToken);
                    break;                
                case EodResult r:
                    // The protocol results go through ClearDuplicateUri before the whole result is
                    // sent. Only then is the task unregistered, as the export is finished.
                    m_exportModel.ClearDuplicateUri(r.ProtocolResults);
                    await SendExportResult(eodResult);
                    RemoveModelFromTaskWrapper(this);
                    break;
            }
        }        

        /// <summary>
        /// One step: hands the output of the previous step back to the export model and dispatches
        /// whatever it returns next.
        /// </summary>
        private async Task ContinueExportAsync(IContinueEodArgs args, CancellationToken cancellationToken = default)
        {
            var eodResult = await m_exportModel.ContinueExportAsync(args, cancellationToken: cancellationToken);
            await CheckExportResultAsync(eodResult, cancellationToken);
        }

        /// <summary>
        /// Stores the files of an ExportFiles step under this session's unload path. For each file,
        /// it returns its name as given, paired with the download URL built from the normalised
        /// name.
        /// </summary>
        private SaveFilesResult SaveFilesOnServer(List<FileForSave> files)
        {
            var sessionId = SessionId.ToString();
            var saveResult = new List<SaveFileResult>();
            foreach (var item in files)
            {
                var tuf = item.FileName;
                // The result keeps the name as received, before the normalisation below.
                var sfr = new SaveFileResult(tuf);
                saveResult.Add(sfr);

                // Backslashes become forward slashes, and a rooted name is cut to its last
                // segment. Example: "\out\a.xml" becomes "/out/a.xml", whose root "/" is
                // non-empty, so the name becomes "a.xml". A relative "sub\a.xml" stays "sub/a.xml"
                // with its subfolder.
                tuf = tuf.Replace("\\", $"{Path.AltDirectorySeparatorChar}");
                if (!String.IsNullOrEmpty(Path.GetPathRoot(tuf)))
                {
                    tuf = Path.GetFileName(tuf);
                }
                
                tuf = tuf ?? "";
                // Without a temp file name nothing is written, but the entry still gets a download
                // URL. The temp file is copied when it exists; otherwise the in-memory content is
                // written, and with neither no file is created.
                if (!string.IsNullOrEmpty(item.TmpFileName))
                {
                    var pathDes = PathProvider.EodUnloadFilePathPhis(sessionId, tuf);
                    if (Path.Exists(item.TmpFileName))
                    {
                        // File.Copy does not overwrite, so two entries that resolve to the same
                        // name make the second copy throw out of this method.
                        File.Copy(item.TmpFileName, pathDes);
                    }
                    else
                    {
                        if (item.ContentFile != null)
                            File.WriteAllBytes(pathDes, item.ContentFile);
                    }
                }
                sfr.FileNameSaved = PathProvider.EodDownloadUrl(((string)sessionId)!, tuf);
            }
            return new SaveFilesResult { SaveFileResults = saveResult };
        }


        private async Task SendSignExportFiles(SignedExportFiles signedExportFiles, CancellationToken cancellationToken)
        {
            // An empty request is rejected with a SoftException, which propagates to the caller;
            // under StartExportAsync it becomes an error result sent to the page.
            if (signedExportFiles == null || signedExportFiles.SettingsAndSignedFiles.Count == 0)
                throw new SoftException(LocalizableResources.EODExportTaskModel_SendSignExportFiles_Отсутствуют_файлы_для_подписи);
            
            // Only the first entry's settings are read, and they apply to all files.
            var settings = signedExportFiles.SettingsAndSignedFiles[0].Settings;
            // Only the first table of the returned data set goes to the page.
            var data = (await m_exportModel.GetSignData(signedExportFiles.SettingsAndSignedFiles, cancellationToken)).Tables[0];
            // zkEach is converted to the per-file flag and, when not null, is also used as Zk;
            // otherwise Zk falls back to zkAll.
            var EachSignZK = settings["zkEach"];
            var result = new EODTaskProgressState()
            {
                Result = new
                {
                    IsSignVisa = true,
                    DataForSign = data,
                    SignDate = signedExportFiles.SignDate,
                    EachSignZK = BoolConvertUtils.ConvertToBool(EachSignZK),
                    Ka = settings["ka"],
                    Zk = EachSignZK ?? settings["zkAll"]
                },
                EODClientID = ClientEodId,
                SessionID = SessionId
            };

            // Every send in this class follows the same rule: push over SignalR, or save the state
            // for the page to read when the connection isn't SignalR.
            if (WebApplicationContext.Current.IsSignalRConnectionType)
            {
                await SendSignalrResponse("EODExportShowDataForSign", result);
            }
            else
            {
                base.SaveTaskProgressState(result);
            }
        }

        private async Task SendExportProgress(string message)
        {
            var result = new EODTaskProgressState {  SessionID = SessionId, 
                                                  EODClientID = ClientEodId,
                                                  Message = message
                                               };

            if (WebApplicationContext.Current.IsSignalRConnectionType)
            {
                await SendSignalrResponse("EODExportProgress", result);
            }
            else
            {
                base.SaveTaskProgressState(result);
            }
        }

        /// <summary>
        /// Progress event handler subscribed in StartExportAsync; events without a message are
        /// dropped. A percentage above -1 is appended, so "Copying" at 40 becomes
        /// "Copying&lt;br&gt;40%", while -1 leaves the text alone. The handler is synchronous, so
        /// the SignalR send runs in a task that nothing awaits.
        /// </summary>
        private void OnExportProgress(object sender, ProgressChangedEventArgs eventArgs)
        {
            var commandResult = (LongCommandResult?)eventArgs.UserState;
            if (String.IsNullOrEmpty(commandResult?.Message)) return;
            var message = commandResult.Message;
            if (commandResult.ProgressPercentage > -1)
            {
                message += $"<br>{commandResult.ProgressPercentage}%";
            }
            var result = new EODTaskProgressState
            {
                ProgressPercentage = commandResult.ProgressPercentage,
                Message = message,
                Result = null,
                SessionID = SessionId,
                EODClientID = ClientEodId,
            };
            if (WebApplicationContext.Current.IsSignalRConnectionType)
            {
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

        /// <summary>
        /// Wraps either a final result or an Error object for the page, sent under the
        /// EODExportResult method.
        /// </summary>
        private async Task SendExportResult(object result)
        {
            var res = new EODTaskProgressState { Result = result, 
                                             EODClientID = ClientEodId, 
                                             SessionID = SessionId
                                           };
            if (WebApplicationContext.Current.IsSignalRConnectionType)
            {
                await SendSignalrResponse("EODExportResult", res);
            }
            else
            {
                base.SaveTaskProgressState(res);
            }
        }

        /// <summary>
        /// Sent over SignalR whatever the connection type, so the page learns the session id that
        /// identifies this export.
        /// </summary>
        private async Task OnExportBegin()
        {
            var result = new EODSessionIdDto() { SessionID = SessionId, ClientEodId = ClientEodId, ClientTaskId = ClientTaskId};
            await SendSignalrResponse("EODBeginExport", result);
        }
    }
}
