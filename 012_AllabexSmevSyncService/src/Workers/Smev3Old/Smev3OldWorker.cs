/*
 * Polls the SMEV 3 message queues with three workers that share a fixed protocol version and the
 * mode through their context. The statistics worker runs only while both shared counters are zero
 * and seeds them with the pending counts of the status and response queues. The status and
 * response workers then fetch one message per run while their counter is nonzero and take one off
 * it once handled. Each request goes out through one adapter command and must come back as XML,
 * otherwise the run ends after logging the text. Rejections and results are written against the
 * stored request found through the reply's message ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using BytesRoad.Net.Ftp;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Logging;
using Allabex.Core.Utils;
using Allabex.Smev.Sync.Service.Workers.Smev3Old.Sync;
using Allabex.SMU.DomainControllers;
using Allabex.SMU.DomainControllers.Model.List.Smev.Adapter;
using Allabex.SMU.DomainControllers.Presenters;
using Allabex.SMU.DomainObjects.Adapters.Edit.Smev;
using Allabex.SMU.DomainObjects.Adapters.List.Smev;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Data.Smev;
using Allabex.SMU.DomainObjects.Data.Smev.Platform;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.DomainObjects.Images;
using Allabex.SMU.DomainObjects.Utils;
using Allabex.SMU.Utils;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.WS;
using Allabex.Webservice.Lib;
using Allabex.Meta.Images;

using V3 = Allabex.SMU.DomainObjects.Data.Smev.Platform.V3;


namespace Allabex.Smev.Sync.Service.Workers.Smev3Old
{
    /// <summary>
    /// Carries the connection and log settings of the base context plus the SMEV 3 mode; the
    /// version string is fixed, turned into a sub-version for every request builder and used to
    /// parse every reply.
    /// </summary>
    public class Smev3OldWorkerContext : DbWorkerContext
    {
        #region Properties
        public string SmevVersion { get; private set; }
        public Smev3Mode Mode { get; private set; }

        #endregion

        #region .ctor

        public Smev3OldWorkerContext(string logStorePath, ILogger externalLogger, string dbConnectionStringName, Smev3Mode mode) : base(logStorePath, externalLogger, dbConnectionStringName)
        {
            SmevVersion = "3.1.1";
            Mode = mode;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Extends the base identity keys with the mode, so the mode becomes part of the context's
        /// identity; Dictionary.Add throws if the base already supplied a Smev3Mode key.
        /// </summary>
        public override Dictionary<string, object> GetIdKeys()
        {
            Dictionary<string, object> retval = base.GetIdKeys();
            retval.Add("Smev3Mode", Mode);

            return retval;
        }
        #endregion
    }

    /// <summary>
    /// Base for the three queue workers: logs the mode at start and supplies the shared send,
    /// lookup and reject steps.
    /// </summary>
    public abstract class Smev3OldWorker : DbWorker<Smev3OldWorkerContext>
    {
        #region .ctor

        protected Smev3OldWorker(Smev3OldWorkerContext context) : base(context) { }

        #endregion

        #region Methods

        protected override void BeginWork()
        {
            base.BeginWork();

            Logger.InfoFormat("Режим работы в СМЭВ 3: \"{0}\".", GetModeDescription());
            Logger.NewLine();
        }

        /// <summary>
        /// Test gets its own label, while Ref and Prod share one; any other mode throws, and the
        /// exception leaves BeginWork.
        /// </summary>
        private string GetModeDescription()
        {
            switch (Context.Mode)
            {
                case Smev3Mode.Test:
                    return "Тестовая среда";

                case Smev3Mode.Ref:
                case Smev3Mode.Prod:
                    return "Продуктивная среда";

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Sends the prepared message with the arguments 0 and SMEV3, then parses the returned
        /// string as XML; a non-XML reply is logged in full and yields null, which every caller
        /// treats as the end of its run.
        /// </summary>
        protected Message SendMessage(Message message)
        {
            AdapterAdapter adapter = Singleton.GetInstanse<AdapterAdapter>();
            CommandArguments arguments = CreateCommandArguments(0, "SMEV3", message);

            ObjectResult<string> requestResult = DomainProxy<ObjectResult<string>>.ExecuteCommand(new DomainCommand<ObjectResult<string>>(adapter.SendRequest), arguments);

            XmlDocument xmlDocument = new XmlDocument();
            if (!XmlUtils.IsXml(xmlDocument, requestResult.Result))
            {
                Logger.Info("Не удалось преобразовать ответ в Xml формат");
                Logger.InfoFormat("Ответ сервиса СМЭВ:\n{0}\n", requestResult.Result);
                return null;
            }

            return new Message(xmlDocument, Context.SmevVersion);
        }

        /// <summary>
        /// Looks up the stored request by its number; a lookup that finds no rows is logged but
        /// still returns the data set, so callers validate the LINK and ENTITY_ID they read from
        /// it.
        /// </summary>
        protected DataSet GetComeInfo(string requestNum)
        {
            ComeAdapter comeAdapter = Singleton.GetInstanse<ComeAdapter>();
            CommandArguments arguments = CreateCommandArguments(requestNum);

            DataResult result = DomainProxy<DataResult>.ExecuteCommand(new DomainCommand<DataResult>(comeAdapter.GetComeInfo), arguments);
            // A failed command is logged and reported to the caller as null.
            if (result.Exception != null)
            {
                Logger.Error("Ошибка GetComeInfo", result.Exception);
                return null;
            }
            if (result.Data.Tables[0].Rows.Count == 0)
            {
                Logger.ErrorFormat("Не удалось найти заявление с номером: {0}", requestNum);
            }

            return result.Data;
        }

        /// <summary>
        /// Saves the reject result with the response text against the request link, then rejects
        /// the request; both commands take the same arguments, in this order.
        /// </summary>
        protected void RejectCome(int link, string response)
        {
            ComeAdapter comeAdapter = Singleton.GetInstanse<ComeAdapter>();
            CommandArguments arguments = CreateCommandArguments(link, "COME_RESULT", "reject", response);

            DomainProxy<BaseResult>.ExecuteCommand(new DomainCommand<BaseResult>(comeAdapter.SaveComeWithoutTable), arguments);
            DomainProxy<EmptyResult>.ExecuteCommand(new DomainCommand<EmptyResult>(comeAdapter.RejectCome), arguments);
        }
        #endregion
    }

    public class GetStatusWorker : Smev3OldWorker
    {
        #region Overrides
        protected override string Name => "Проверка очереди статусов в СМЭВ 3";

        protected override string GetLogStorePath()
        {
            return Path.Combine(Context.LogStorePath, "Smev3Old", "GetStatus");
        }
        #endregion

        #region .ctor
        public GetStatusWorker(Smev3OldWorkerContext context) : base(context) { }

        #endregion

        #region Methods

        /// <summary>
        /// Runs only while the status counter is nonzero. The counter is decremented only when the
        /// method reaches its end: a failed send, a missing body or GetStatusResponse, or a failed
        /// lookup return early and leave it unchanged, while a reply without status data or with a
        /// status other than Rejected still counts as handled.
        /// </summary>
        protected override void InternalWork()
        {
            long count = Smev3OldSync.StatusesInQueueCount;
            if (count == 0)
            {
                return;
            }

            Message message = SmevRequestHelper.PrepareGetStatusMessage(SmevVersions.SubVersion(Context.SmevVersion), null, Context.Mode);
            Logger.Info("Вызов операции GetStatus ...");

            Message responseMessage = SendMessage(message);
            if (responseMessage == null)
            {
                return;
            }

            V3.Body responseBody = responseMessage.Body as V3.Body;
            if (responseBody == null)
            {
                Logger.ErrorFormat("Отсутствует тело soap сообщения");
                return;
            }

            V3.GetStatusResponse getStatusResponse = responseBody.GetStatusResponse as V3.GetStatusResponse;
            if (getStatusResponse == null)
            {
                Logger.ErrorFormat("Отсутствует раздел GetStatusResponse");
                return;
            }

            V3.SmevAsyncProcessingMessage smevAsyncProcessingMessage = getStatusResponse.SmevAsyncProcessingMessage as V3.SmevAsyncProcessingMessage;
            if (smevAsyncProcessingMessage != null)
            {
                V3.AsyncProcessingStatusData asyncProcessingStatusData = smevAsyncProcessingMessage.AsyncProcessingStatusData as V3.AsyncProcessingStatusData;
                if (asyncProcessingStatusData != null)
                {
                    V3.AsyncProcessingStatus asyncProcessingStatus = asyncProcessingStatusData.AsyncProcessingStatus as V3.AsyncProcessingStatus;
                    if (asyncProcessingStatus != null)
                    {
                        // Only a Rejected status changes stored data; its OriginalMessageId is
                        // used as the request number for the lookup.
                        if (asyncProcessingStatus.StatusCategory == V3.Basic.InteractionStatus.Rejected)
                        {
                            DataSet requestNum = GetComeInfo(asyncProcessingStatus.OriginalMessageId.ToString());
                            if (requestNum == null)
                            {
                                return;
                            }
                            int link = DataSetUtils.GetCellValue(requestNum, 0, 0, "LINK").To<int>();
                            var responseId = DataSetUtils.GetCellValue(requestNum, 0, 0, "ENTITY_ID");
                            // Both a nonzero link and a present entity id are required before
                            // rejecting, although only the link is passed on.
                            if (link == 0 || responseId.IsNullOrDBNullOrEmpty())
                            {
                                Logger.ErrorFormat("Не удалось распознать ответ по MessageId: {0}", asyncProcessingStatus.OriginalMessageId);
                                return;
                            }

                            RejectCome(link, asyncProcessingStatus.StatusDetails);
                        }
                    }
                }
            }

            Smev3OldSync.StatusesInQueueCountDecrement();
        }
        #endregion
    }

    public class GetResponseWorker : Smev3OldWorker
    {
        #region Overrides
        protected override string Name => "Чтение результата из очереди ответов СМЭВ 3";

        protected override string GetLogStorePath()
        {
            return Path.Combine(Context.LogStorePath, "Smev3Old", "GetResponse");
        }
        #endregion

        #region .ctor

        public GetResponseWorker(Smev3OldWorkerContext context) : base(context) { }

        #endregion

        #region Methods
        /// <summary>
        /// Fetches one response per run while the response counter is nonzero. The finally block
        /// acknowledges the message whenever a message id has been read, including after a failed
        /// lookup, a failed result, a failed attachment fetch or an exception, and takes one off
        /// the counter only when the acknowledgement got an XML reply.
        /// </summary>
        protected override void InternalWork()
        {
            long count = Smev3OldSync.ResponsesInQueueCount;
            if (count == 0)
            {
                return;
            }

            // Stays empty until GetNum fills it, so runs that stop earlier, such as on an empty
            // queue reply, send no acknowledgement.
            string messageId = string.Empty;
            try
            {
                Message message = SmevRequestHelper.PrepareGetResponseMessage(SmevVersions.SubVersion(Context.SmevVersion), null, null, Context.Mode);
                Logger.Info("Вызов операции GetResponse ...");

                Message responseMessage = SendMessage(message);
                if (responseMessage == null)
                {
                    return;
                }

                string status;
                AdapterOperationResult operationResult = responseMessage.GetStatus(out status);

                Logger.Info(status);

                // Empty means the queue had nothing to return; the status text is already logged
                // above.
                if (operationResult == AdapterOperationResult.Empty)
                {
                    return;
                }

                string relatesTo;
                // messageId identifies this reply for the acknowledgement; relatesTo links it to
                // the stored request and, when reading fails, carries the text that is logged.
                operationResult = responseMessage.GetNum(out messageId, out relatesTo);
                if (operationResult != AdapterOperationResult.Success)
                {
                    Logger.Info(relatesTo);
                    return;
                }

                DataSet comeInfo = GetComeInfo(relatesTo);
                if (comeInfo == null)
                {
                    return;
                }

                int link = DataSetUtils.GetCellValue(comeInfo, 0, 0, "LINK").To<int>();
                string responseId = DataSetUtils.GetCellValue(comeInfo, 0, 0, "ENTITY_ID").ToString();
                if (link == 0 || string.IsNullOrEmpty(responseId))
                {
                    Logger.ErrorFormat("Не удалось распознать ответ по MessageId: {0}", relatesTo);
                    return;
                }

                string msg;
                operationResult = responseMessage.GetResponse(out msg);
                // Success and Fail both continue: Success parses the primary content into the
                // presenter's model, Fail rejects the request with the returned text; any other
                // result stops the run.
                if (!Utils.InList(operationResult, AdapterOperationResult.Success, AdapterOperationResult.Fail))
                {
                    Logger.ErrorFormat("{0}", msg);
                    return;
                }

                // The presenter type is chosen for a save outcome of the entity named by
                // ENTITY_ID, and the using block disposes the presenter on every exit, including
                // the early return after a failed attachment fetch.
                Type presenterType = PresenterManager.GetPresenter(OutcomeType.Save, new EntityIdentifier(responseId));
                using (IPresenter presenter = (IPresenter) PresenterProvider.ResolvePresenter(presenterType, null, responseId))
                {
                    if (operationResult == AdapterOperationResult.Success)
                    {
                        ((AdapterListModel) presenter.Model).ParseMessagePrimaryContent(link, relatesTo, msg);
                    }
                    if (operationResult == AdapterOperationResult.Fail)
                    {
                        RejectCome(link, msg);
                    }

                    List<string> attachments;

                    // GetFtpClient returns null when no FTP address is configured; the using
                    // statement then skips disposal and GetAttachment receives null. A connection
                    // failure throws out of the run, though the finally block still acknowledges.
                    using (FtpClient ftpClient = GetFtpClient())
                    {
                        operationResult = responseMessage.GetAttachment(out attachments, ftpClient);
                    }

                    if (!Utils.InList(operationResult, AdapterOperationResult.Success, AdapterOperationResult.Fail))
                    {
                        // msg here still holds the response text, so the attachment result is logged instead.
                        Logger.ErrorFormat("Не удалось получить вложения: {0}", operationResult);
                        return;
                    }

                    // Files are attached only after a successful fetch that returned at least one
                    // path; a Fail result at this step is accepted but attaches nothing.
                    if (operationResult == AdapterOperationResult.Success && attachments != null && attachments.Count > 0)
                    {
                        AttachFiles(link, attachments);
                    }
                }
            }
            finally
            {
                if (Ack(messageId))
                {
                    Smev3OldSync.ResponsesInQueueCountDecrement();
                }
            }
        }

        /// <summary>
        /// Uploads each fetched file through a newly obtained file loader and saves its file name
        /// and uploaded reference as an attachment result on the request link, one save per file in
        /// list order.
        /// </summary>
        private void AttachFiles(int link, IEnumerable<string> attachmentfiles)
        {
            ComeAdapter adapter = Singleton.GetInstanse<ComeAdapter>();

            foreach (string file in attachmentfiles)
            {
                FileLoader fileLoader = GetFileLoader();
                string uploadedFile = fileLoader.Upload(file);

                CommandArguments arguments = CreateCommandArguments(link, "COME_ATTACHMENT_RESULT", Path.GetFileName(file), uploadedFile);

                DomainProxy<BaseResult>.ExecuteCommand(new DomainCommand<BaseResult>(adapter.SaveComeWithoutTable), arguments);
            }
        }

        /// <summary>
        /// Returns true only when an id is present and the Ack request got an XML reply; a missing
        /// id, a non-XML reply or any exception yields false, and the completion line is logged in
        /// every case.
        /// </summary>
        private bool Ack(string messageId)
        {
            Logger.Info("Вызов операции Ack ...");

            try
            {
                if (string.IsNullOrEmpty(messageId))
                {
                    Logger.ErrorFormat("Не указан идентификатор сообщения");
                    return false;
                }

                Message message = SmevRequestHelper.PrepareAckMessage(SmevVersions.SubVersion(Context.SmevVersion), null, messageId, Context.Mode);

                Message responseMessage = SendMessage(message);

                return responseMessage != null;
            }
            catch (Exception ex)
            {
                Logger.Error("Ошибка Ack", ex);
                return false;
            }
            finally
            {
                Logger.Info("Завершение операции Ack");
            }
        }

        /// <summary>
        /// Builds a passive-mode FTP client from the SMEV 3 settings for the current mode, or
        /// returns null when those settings hold no FTP address.
        /// </summary>
        private FtpClient GetFtpClient()
        {
            AdapterAdapter adapter = Singleton.GetInstanse<AdapterAdapter>();
            CommandArguments arguments = CreateCommandArguments(Context.Mode);

            Smev3Nastr nastr = DomainProxy<Smev3Nastr>.ExecuteCommand(new DomainCommand<Smev3Nastr>(adapter.GetSmev3Nastr), arguments);
            if (string.IsNullOrEmpty(nastr.FtpAdr))
            {
                return null;
            }

            var retval = new FtpClient
            {
                PassiveMode = true
            };

            // With a proxy enabled the client goes through SOCKS5, taking host, port and
            // credentials either from the system default proxy for the FTP address and the default
            // network credentials, or from the configured proxy server, login and password.
            if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseProxy)
            {
                Uri proxyUri = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy ? WebRequest.DefaultWebProxy.GetProxy(new Uri(nastr.FtpAdr)) : new Uri(CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyServer);

                var proxyClient = new FtpProxyInfo
                {
                    Type = FtpProxyType.Socks5,
                    Server = proxyUri.Host,
                    Port = proxyUri.Port,
                    User = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy ? CredentialCache.DefaultNetworkCredentials.UserName : CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyLogin,
                    Password = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy ? CredentialCache.DefaultNetworkCredentials.Password : CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyPassword
                };

                retval.ProxyInfo = proxyClient;
            }

            var uri = new Uri(nastr.FtpAdr);
            // Connect and login each get a 60000 timeout; if either fails, the client is disposed
            // before the exception is rethrown, so no half-open client reaches the caller.
            try
            {
                retval.Connect(60000, uri.Host, uri.Port);
                retval.Login(60000, nastr.FtpLogin, nastr.FtpPassword);
            }
            catch
            {
                retval.Dispose();
                throw;
            }

            return retval;
        }

        /// <summary>
        /// Returns null after logging the error text when ImagesLoader cannot provide a loader.
        /// </summary>
        public FileLoader GetFileLoader()
        {
            CommandArguments arguments = CreateCommandArguments();
            bool useAppServer = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer;

            string error;
            var fileLoader = ImagesLoader.GetSafe(arguments, useAppServer, null, null, out error);
            if (fileLoader == null)
            {
                Logger.ErrorFormat(error);
                return null;
            }

            return fileLoader;
        }
        #endregion
    }

    public class GetIncomingQueueStatisticsWorker : Smev3OldWorker
    {
        #region Overrides
        protected override string Name => "Получение статистики входящей очереди СМЭВ 3";

        protected override string GetLogStorePath()
        {
            return Path.Combine(Context.LogStorePath, "Smev3Old", "GetIncomingQueueStatistics");
        }
        #endregion

        #region .ctor

        public GetIncomingQueueStatisticsWorker(Smev3OldWorkerContext context) : base(context) { }

        #endregion

        #region Methods
        /// <summary>
        /// Refreshes the shared counters only when both are zero, so counts are not overwritten
        /// while the other workers still drain them.
        /// </summary>
        protected override void InternalWork()
        {
            long responseCount = Smev3OldSync.ResponsesInQueueCount;
            long statusCount = Smev3OldSync.StatusesInQueueCount;
            if (responseCount > 0 || statusCount > 0)
            {
                return;
            }

            Logger.Info("Вызов операции GetIncomingQueueStatistics ...");

            Message message = SmevRequestHelper.PrepareGetIncomingQueueStatisticsMessage(SmevVersions.SubVersion(Context.SmevVersion), null, Context.Mode);

            Message responseMessage = SendMessage(message);
            if (responseMessage == null)
            {
                return;
            }

            V3.Body responseBody = responseMessage.Body as V3.Body;
            if (responseBody == null)
            {
                Logger.ErrorFormat("Отсутствует тело SOAP сообщения");
                return;
            }

            V3.GetIncomingQueueStatisticsResponse queueStatisticsResponse = responseBody.GetIncomingQueueStatisticsResponse as V3.GetIncomingQueueStatisticsResponse;
            if (queueStatisticsResponse == null)
            {
                Logger.ErrorFormat("Отсутствует раздел GetIncomingQueueStatisticsResponse");
                return;
            }

            // An empty list leaves both counters as they are, so the next run asks again.
            if (queueStatisticsResponse.QueueStatisticsList.Count == 0)
            {
                Logger.Info("Очереди ответов пусты");
                return;
            }

            foreach (V3.QueueStatistics queueStatistics in queueStatisticsResponse.QueueStatisticsList.Cast<V3.QueueStatistics>())
            {
                // Queue names are matched by lowercase substring, so a name containing both words
                // sets both counters and a name with neither is only logged. For example, a queue
                // whose name contains Status with 3 pending sets the status counter to 3, and
                // GetStatus runs continue until three of them have taken one off.
                if (queueStatistics.QueueName.ToLower().Contains("status"))
                {
                    Smev3OldSync.StatusesInQueueCount = queueStatistics.PendingMessageNumber;
                }
                if (queueStatistics.QueueName.ToLower().Contains("response"))
                {
                    Smev3OldSync.ResponsesInQueueCount = queueStatistics.PendingMessageNumber;
                }

                Logger.InfoFormat("Количество сообщений в очереди '{0}': {1}", queueStatistics.QueueName, queueStatistics.PendingMessageNumber);
            }
        }
        #endregion
    }
}
