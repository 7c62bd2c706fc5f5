/*
 * Runs an EOD import from a service as a registered background task and reports to one client over
 * SignalR. StartAsync keeps the session, resolves the model, registers the task, forwards model
 * progress and awaits the load. It then sends either the result or an error, tagged with
 * SessionId, and unregisters the task in every case. Abort acts on the model StartAsync stored,
 * while BeginImportAsync hands a freshly resolved model to EODImportTaskModel.
 */
using Microsoft.Extensions.Logging;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.Core.WebNext.Dto;
using Allabex.Core.WebNext.Models.BackgroundTask;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Error;
using Allabex.EOD.DomainModels.Models;
using Allabex.MQ.Core.Exceptions;
using System.Threading;
using System.Threading.Tasks;
using System;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using System.Collections.Generic;
using System.ComponentModel;
using Allabex.Core.Multithreading;

namespace Allabex.WebNext.EOD.Models
{
    /// <summary>
    /// Класс фоновой задачи загрузки и сохранения файлов
    /// </summary>
    public class LoadFromServiceUriBackgroundTask : BackgroundTask
    {
        /// <summary>
        /// Resolves an ImportDocumentModel for a data source and identifier; StartAsync and
        /// BeginImportAsync each ask it for their own model.
        /// </summary>
        private ModelProvider<ImportDocumentModel> m_importModelProvider;
        private ILogger<LoadFromServiceUriBackgroundTask> m_logger;
        private ISessionStorage m_sessionStorage;
        private WebErrorHelper m_webErrorHelper;

        public LoadFromServiceUriBackgroundTask(
            ModelProvider<ImportDocumentModel> importModelProvider, 
            ILogger<LoadFromServiceUriBackgroundTask> logger,
            ISessionStorage sessionStorage,
            WebErrorHelper webErrorHelper)
        {
            m_importModelProvider = importModelProvider;
            m_logger = logger; 
            m_sessionStorage = sessionStorage;
            m_webErrorHelper = webErrorHelper;
        }
        
        /// <summary>
        /// Set only by StartAsync. Abort calls into it, so Abort needs StartAsync to have resolved
        /// a model first.
        /// </summary>
        private ImportDocumentModel m_importDocumentModel;
        private UserSession m_userSession;

        /// <summary>
        /// Запуск выполнения фоновой задачи
        /// </summary>
        public async Task StartAsync(
            DataSource dataSource,
            UserSession userSession, 
            ImportDocumentIdentifier identifier, 
            CancellationToken cancellationToken)
        {
            m_userSession = userSession;
            // The model is resolved before registration, so once BackgroundTaskProvider can see
            // the task, an Abort has a model to break. If resolving throws, the task is never
            // registered.
            m_importDocumentModel = m_importModelProvider.ResolveModel(dataSource, identifier, cancellationToken);

            // Registration sits outside the try, so the finally below pairs each successful
            // registration with one unregistration, whatever the import outcome.
            BackgroundTaskProvider.RegisterBackgroundTask(this);
            try
            {
                //  Подписываемся на событие
                m_importDocumentModel.SubscribeWeb(OnProgress);

                HtmlResult result = await m_importDocumentModel.LoadFromServiceAsync(null, cancellationToken); 

                BackgroundTaskResultCallbackResponseDto<HtmlResult> callbackResult = new BackgroundTaskResultCallbackResponseDto<HtmlResult>
                {
                    sessionId = SessionId,
                    result = result
                };
                await SendSignalrResponse(callbackResult);
            }
            catch (QueueNotFoundException qex)
            {
                // A missing queue is reported through the dedicated QueueException helper; every
                // other failure falls to the generic handler below.
                BackgroundTaskErrorCallbackResponseDto callbackError = new BackgroundTaskErrorCallbackResponseDto
                {
                    sessionId = SessionId,
                    error = await m_webErrorHelper.QueueException(qex, m_logger, UserSession)
                };
                await SendSignalrResponse(callbackError);
            }
            catch (Exception ex)
            {
                var error = await m_webErrorHelper.CreateAndLogErrorAsync(ex, m_logger, UserSession, "", "", Allabex.ErrorManager.Client.ExceptionGroup.SQL);
                BackgroundTaskErrorCallbackResponseDto callbackError = new BackgroundTaskErrorCallbackResponseDto
                {
                    sessionId = SessionId,
                    error = error
                };
                await SendSignalrResponse(callbackError);
            }
            finally
            {
                // Runs after the result or error callback has been awaited, or after that send has
                // thrown.
                BackgroundTaskProvider.UnregisterBackgroundTask(this);
            }
        }

        protected override UserSession UserSession => m_userSession;

        /// <summary>
        /// The page's connection is in the hub its host maps at /signalr: the web core's, or the modules' core's (084),
        /// whose proxy falls back to the web core's.
        /// </summary>
        private new async Task SendSignalrResponse(object result)
        {
            // Looks up the connection by ClientId; when no proxy is found the message is dropped
            // without an error.
            var proxy = Allabex.WebNext.Core.SignalRHub.GetClientProxy(ClientId);
            if (proxy != null)
                await Microsoft.AspNetCore.SignalR.ClientProxyExtensions.SendAsync(proxy, "BackgroundTaskCallback", result);
        }

        public override async Task Abort(CancellationToken cancellationToken)
        {
            // Stops the import in the model from StartAsync; a model started through
            // BeginImportAsync is not reached here.
            await m_importDocumentModel.BreakImportAsync(cancellationToken);
        }

        private void OnProgress(object sender, ProgressChangedEventArgs eventArgs)
        {
            // The cast expects UserState to be a LongCommandResult; any other type throws
            // InvalidCastException inside the event handler.
            LongCommandResult lr = (LongCommandResult)eventArgs.UserState;
            BackgroundTaskProgressCallbackResponseDto result = new BackgroundTaskProgressCallbackResponseDto
            {
                sessionId = SessionId,
                progress = new BackgroundTaskProgressDto
                {
                    progressPercentage = lr.ProgressPercentage,
                    message = lr.Message
                }
            };
            // Sending on the thread pool lets the progress event return without waiting on the
            // network, but separate sends are not ordered.
            _ = Task.Run(async () => 
            {
                await SendSignalrResponse(result);
            });
        }

        /// <summary>
        /// Обработка поста данных на сервер
        /// </summary>
        public async Task BeginImportAsync(
            DataSource dataSource,
            UserSession userSession,
            ImportDocumentIdentifier identifier,
            Guid sessionId,
            string clientTaskId,
            string clientEodId,
            List<string> fileNames,
            CancellationToken cancellationToken)
        {
            // This path neither stores the model nor registers the task, so BackgroundTaskProvider
            // and Abort do not see it.
            var model = m_importModelProvider.ResolveModel(dataSource, identifier, cancellationToken);
            // The import runs under the session id BeginImport answers with.
            EODImportTaskModel importTaskModel = new EODImportTaskModel(m_logger, m_sessionStorage, userSession, clientEodId, clientTaskId, model, fileNames, sessionId);
            await importTaskModel.StartImportAsync(cancellationToken);
        }
    }
}
