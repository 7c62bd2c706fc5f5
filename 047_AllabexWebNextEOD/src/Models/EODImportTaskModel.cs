/*
 * Runs one import of uploaded files within a single call. The task registers itself in the
 * background handler table, announces its session id over SignalR, starts the import model on the
 * files in the task's temporary folder and reports either a long-running status or the final
 * result. Failures are sent to the page as an Error result instead of being thrown. Whatever
 * happens, the finally block unregisters the task and deletes the folder, so cancellation by
 * session id works only while StartImportAsync runs.
 */
using System.ComponentModel;
using Allabex.Core.DomainObjects;
using Allabex.Core.Exceptions;
using Allabex.Core.Multithreading;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Error;
using Allabex.EOD.Core.Service.Data;
using Allabex.EOD.DomainModels.Models;
using Allabex.ErrorManager.Client;
using Allabex.MQ.Core.Exceptions;
using System;
using System.Collections.Concurrent;
using Allabex.WebNext.EOD.Dto;
using Allabex.WebNext.EOD.Types;
using Allabex.Core.WebNext.Models.Core;
using Microsoft.Extensions.Logging;
using Allabex.Core.WebNext.Models.BackgroundTask;
using Allabex.Core.WebNext.Models.Core.Hub;

namespace Allabex.WebNext.EOD.Models
{

    public class EODImportTaskModel : EODTaskModel
    {
        /// <summary>
        /// Import model; the constructor copies this task's session, client, task and EOD ids into
        /// it.
        /// </summary>
        private readonly ImportDocumentModel m_importModel;
        private readonly List<string> m_filePathList;
        /// <summary>
        /// Folder name derived from the user session and task id; it holds the uploaded files, and
        /// StartImportAsync deletes it when done.
        /// </summary>
        private readonly string m_folderName;
        
        public static async Task CancelImportAsync(string sessionID, UserSession userSession, ILogger logger, CancellationToken cancellationToken = default)
        {                        
            // Reads the handler table directly instead of using GetModelFromTaskWrapper. It
            // cancels only when the stored task belongs to the caller's client; a task of another
            // client is ignored silently, and only a missing id is logged.
            var hasModel = BackgroundTaskProvider.Handlers.TryGetValue(sessionID, out var model);
            if (hasModel)
            {
                var importTaskModel = (EODImportTaskModel)model;
                if (importTaskModel != null && importTaskModel.ClientId == userSession.ClientId)
                {
                    await importTaskModel.CancelImportAsync(cancellationToken);
                }
            }
            else
            {
                logger.LogInformation("CancelImport ImportDocumentModel is null. Session {SessionID}", sessionID);
            }
        }

        public EODImportTaskModel(ILogger logger, ISessionStorage sessionStorage, UserSession userSession, string clientEodId, string clientTaskId, 
                                ImportDocumentModel model, List<string> fileNames, Guid? sessionId = null) : base(logger, sessionStorage, userSession, clientEodId, clientTaskId)
        {
            // A background import (BeginImport) runs under its task's session id, which the page polls and cancels by.
            m_sessionId = sessionId ?? m_sessionId;
            m_importModel = model;
            model.SessionId = SessionId;
            model.ClientID = UserSession.ClientId;
            model.TaskID = clientTaskId;
            model.EodID = clientEodId;
            m_folderName = EODUtils.GetFolderName(UserSession, clientTaskId);
            // Turns the uploaded file names into paths inside that folder; these paths are what
            // BeginImportAsync receives.
            m_filePathList = EODUtils.GetFilesPaths(fileNames, m_folderName);
        }

        public async Task CancelImportAsync(CancellationToken cancellationToken = default)
        {
            await m_importModel.BreakImportAsync(cancellationToken);
        }
        
        public async Task StartImportAsync(CancellationToken cancellationToken = default)
        {
            var model = m_importModel;

            // Registration makes the task reachable for CancelImportAsync by session id until the
            // finally block removes it.
            SaveModelToTaskWrapper(this);
            try
            {
                model.SubscribeWeb(OnImportProgress);
                await OnImportBegin();
                var result = await model.BeginImportAsync(null, cancellationToken, m_filePathList, false, null, true);

                // A status result means the import goes on in the background. It is reported, and
                // the finally block still removes the task and its folder.
                switch (result)
                {
                    case EodStatusResult r:
                        await OnImportLongRunning(r);
                        break;
                    default:
                        await OnImportResult(result);
                        break;
                }
            }
            catch (QueueNotFoundException qex)
            {
                var res = new { Error = await WebErrorHelper.QueueException(qex, Logger, UserSession) };
                await OnImportResult(res);
                return;
            }
            catch (Exception ex)
            {
                // Errors become an Error object sent as the import result; the finally block still
                // runs after the return.
                var res = new { Error = await WebErrorHelper.ProccessException(ex, UserSession, Logger) };
                await OnImportResult(res);
                return;
            }
            finally
            {
                // Runs on success, status result and failure alike. Directory.Delete with
                // recursive true removes the folder with its files, and it throws if the folder is
                // missing.
                RemoveModelFromTaskWrapper(this);
                //Удаляем временную папку с импортируемыми файлами
                Directory.Delete(PathProvider.IncomesEodFolderPathPhis(m_folderName), true);
            }
        }

        private async Task OnImportLongRunning(EodStatusResult result)
        {
            // Uses the ids stored on the import model, which the constructor set to this task's
            // own values.
            var state = new EODTaskProgressState { 
                Message = result.Message,
                SessionID = m_importModel.SessionId,
                EODClientID = m_importModel.EodID 
            };
            // Sent by SignalR, or saved as progress state for stored-state connections.
            if (WebApplicationContext.Current.IsSignalRConnectionType)
            {
                await SendSignalrResponse("EODImportLongRunningResult", state);
            }
            else
            {
                SaveTaskProgressState(state);
            }
        }

        /// <summary>
        /// Synchronous progress handler: events without a message are dropped, and unlike the
        /// export handler the percentage is not appended to the text. The SignalR send runs in a
        /// task that nothing awaits.
        /// </summary>
        private void OnImportProgress(object sender, ProgressChangedEventArgs eventArgs)
        {
            var commandResult = (LongCommandResult?)eventArgs.UserState;
            if (String.IsNullOrEmpty(commandResult?.Message)) return;
            var result = new EODTaskProgressState 
                         { ProgressPercentage = commandResult.ProgressPercentage, 
                           Message = commandResult.Message, 
                           SessionID = SessionId, 
                           EODClientID = ClientEodId 
                         };
            if (WebApplicationContext.Current.IsSignalRConnectionType)
            {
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

        private async Task OnImportResult(object Result)
        {
            var res = new EODTaskProgressState { Result = Result, SessionID = SessionId, EODClientID = ClientEodId };
            
            if (WebApplicationContext.Current.IsSignalRConnectionType)
            {
                await SendSignalrResponse("EODImportFileResult", res);
            }
            else
            {
                SaveTaskProgressState(res);
            }
        }

        /// <summary>
        /// Sent over SignalR regardless of connection type.
        /// </summary>
        private async Task OnImportBegin()
        {
            var result = new EODSessionIdDto () { SessionID = SessionId, ClientEodId = ClientEodId, ClientTaskId = ClientTaskId};
            await SendSignalrResponse("EODBeginImport", result);
        }
    }
}
