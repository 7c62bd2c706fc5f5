/*
 * Base class for workers that exchange messages with SMEV 3, covering the SOAP calls and the FTP
 * traffic for large attachments. BeginWork must run first: it loads the service URI and
 * certificate for the context's mode from the database, and every request helper builds its
 * request with that certificate. Every SOAP operation goes through Smev3Request, which passes
 * Smev3Helper the URI, the proxy and a callback that logs each exchange. Outgoing ftpLink
 * attachments are uploaded anonymously into per-UUID directories. Incoming file-store attachments
 * are downloaded with per-attachment credentials into a temporary work directory, read into
 * memory, saved through the transport, and the directory is then deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using BytesRoad.Net.Ftp;
using Allabex.Core.Utils;
using Allabex.SMU.DomainObjects.Adapters.Edit.Smev;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.WS.SMEV3;
using Allabex.SMU.WS.SMEV3.Wrapper;
using Allabex.SMU.WS.SMEV3.WS;
using Allabex.SMU.WS.SOAP;
using Smev3Response = Allabex.SMU.WS.SMEV3.Smev3Response;

namespace Allabex.Smev.Sync.Service.Workers.Smev3
{
    /// <summary>
    /// Subclasses use the protected helpers; Uri, Certificate and Proxy have private setters and
    /// are assigned only in GetSmev3Settings, which runs from BeginWork.
    /// </summary>
    public abstract class Smev3Worker : DbWorker<Smev3WorkerContext>
    {
        /// <summary>
        /// FTP timeouts in milliseconds: 10 * 1000 = 10 seconds each, passed to Connect, to Login
        /// and to every later command respectively.
        /// </summary>
        private const int FTP_CONNECT_TIMEOUT = 10 * 1000;
        private const int FTP_LOGIN_TIMEOUT = 10 * 1000;
        private const int FTP_CMD_TIMEOUT = 10 * 1000;

        protected string Uri { get; private set; }

        protected X509Certificate2 Certificate { get; private set; }

        protected IWebProxy Proxy { get; private set; }

        protected Smev3Worker(Smev3WorkerContext context) : base(context)
        {
        }

        /// <summary>
        /// The base start-up runs before the settings are loaded. Reading Certificate.SerialNumber
        /// right after loading means a null certificate from the database throws here, at start-up.
        /// </summary>
        protected override void BeginWork()
        {
            base.BeginWork();

            Logger.Info("Режим работы в СМЭВ 3: \"" + GetModeDescription() + "\".");

            GetSmev3Settings();

            Logger.Info("Адрес сервиса СМЭВ 3: \"" + Uri + "\".");
            Logger.Info("Серийный номер сертификата: \"" + Certificate.SerialNumber + "\".");

            Logger.NewLine();
        }

        /// <summary>
        /// Prod and Epgu share one description; any other mode value throws NotSupportedException,
        /// which stops BeginWork before settings are read.
        /// </summary>
        private string GetModeDescription()
        {
            switch (Context.Mode)
            {
                case Smev3Mode.Test:
                    return "Тестовая среда";

                case Smev3Mode.Prod:
                case Smev3Mode.Epgu:
                    return "Продуктивная среда";
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// The database client is disposed by the using block once the mode-specific URI and the
        /// certificate have been read.
        /// </summary>
        private void GetSmev3Settings()
        {
            using (var db = CreateCommandArguments().GetDbClient())
            {
                Uri = db.GetUriSmev3(Context.Mode);
                Certificate = db.GetCertificate();
            }

            Proxy = null;
        }

        /// <summary>
        /// The acknowledgement carries the worker certificate, the id of the message being
        /// confirmed and whether it was accepted; it is sent through the common Smev3Request path.
        /// </summary>
        protected Smev3Response Ack(bool accepted, Guid messageId)
        {
            Logger.Info("Отправка запроса на подтверждение получения сообщения.");

            var ackRequest = new Smev3AckRequest(Certificate, messageId, accepted);
            return Smev3Request(client => client.Ack(ackRequest));
        }

        protected Smev3Response GetRequest(DateTime dateTime)
        {
            Logger.Info("Отправка запроса на получение запроса.");

            var getRequestRequest = new Smev3GetRequestRequest(Certificate, dateTime);

            return GetRequest(getRequestRequest);
        }

        /// <summary>
        /// A null filter is rejected before any request object is built or anything is logged.
        /// </summary>
        protected Smev3Response GetRequest(DateTime dateTime, MessageFilter messageFilter)
        {
            if (messageFilter == null) throw new ArgumentNullException("messageFilter");

            Logger.Info(string.Format("Отправка запроса на получение запроса с маской {0}.", messageFilter));

            var getRequestRequest = new Smev3GetRequestRequest(Certificate, dateTime, messageFilter);

            return GetRequest(getRequestRequest);
        }

        /// <summary>
        /// Shared send path for both public GetRequest overloads, so each call writes one log line
        /// in the public overload and another here.
        /// </summary>
        private Smev3Response GetRequest(Smev3GetRequestRequest getRequestRequest)
        {
            Logger.Info("Отправка запроса на получение запроса.");

            return Smev3Request(client => client.GetRequest(getRequestRequest));
        }

        protected Smev3Response GetResponse(DateTime dateTime)
        {
            Logger.Info("Отправка запроса на получение ответа.");

            var getResponseRequest = new Smev3GetResponseRequest(Certificate, dateTime);
            return GetResponse(getResponseRequest);
        }

        /// <summary>
        /// Same pattern as GetRequest: the filtered overload checks for null, logs the filter and
        /// delegates to the private overload.
        /// </summary>
        protected Smev3Response GetResponse(DateTime dateTime, MessageFilter messageFilter)
        {
            if (messageFilter == null) throw new ArgumentNullException("messageFilter");

            Logger.Info(string.Format("Отправка запроса на получение ответа с маской {0}.", messageFilter));

            var getResponseRequest = new Smev3GetResponseRequest(Certificate, dateTime, messageFilter);

            return GetResponse(getResponseRequest);
        }

        private Smev3Response GetResponse(Smev3GetResponseRequest getResponseRequest)
        {
            Logger.Info("Отправка запроса на получение ответа.");

            return Smev3Request(client => client.GetResponse(getResponseRequest));
        }

        protected Smev3Response GetStatus(DateTime dateTime)
        {
            Logger.Info("Отправка запроса на получение статуса.");

            var getStatusRequest = new Smev3GetStatusRequest(Certificate, dateTime);
            return Smev3Request(client => client.GetStatus(getStatusRequest));
        }

        protected Smev3Response SendRequest(Smev3SendRequestRequest sendRequestRequest)
        {
            Logger.Info("Отправка запроса на отправку запроса.");

            return Smev3Request(client => client.SendRequest(sendRequestRequest));
        }

        protected Smev3Response SendResponse(Smev3SendResponseRequest sendResponseRequest)
        {
            Logger.Info("Отправка запроса на отправку ответа.");

            return Smev3Request(client => client.SendResponse(sendResponseRequest));
        }

        /// <summary>
        /// Single gateway for every SOAP call. The operation delegate receives a Smev3ClientWrapper
        /// from Smev3Helper and returns its response. LogSmev3Request is attached as the completion
        /// handler, so each exchange is logged without the callers doing it.
        /// </summary>
        protected Smev3Response Smev3Request(Func<Smev3ClientWrapper, Smev3Response> operation)
        {
            return Smev3Helper.Smev3Request(
                Uri,
                Proxy,
                new Allabex.SMU.WS.SOAP.SoapClient<SoapRequest, Smev3Response, Smev3RequestInfo, Smev3WSDManager>.RequestCompletedHandler(LogSmev3Request),
                operation);
        }

        /// <summary>
        /// MTOM exchanges are logged as message objects; other exchanges are logged as raw strings
        /// with an XML declaration prepended. The error is logged only when no response arrived, so
        /// an exception that still came with a response is not logged here.
        /// </summary>
        private void LogSmev3Request(Smev3RequestInfo requestInfo)
        {
            if (requestInfo.MTOM)
            {
                if (requestInfo.Request != null)
                {
                    Logger.Request("Отправляемый запрос", requestInfo.Request);
                }
            }
            else if (!string.IsNullOrEmpty(requestInfo.RequestString))
            {
                // The raw string has no declaration of its own, so one is built from the actual
                // encoding to keep the logged XML readable with the right charset.
                string xmlDeclaration = GetXmlDeclaration(requestInfo.RequestEncoding);
                string requestString = xmlDeclaration + requestInfo.RequestString;
                Logger.Request("Отправляемый запрос", requestString, requestInfo.RequestEncoding);
            }

            // Checked between request and response logging, so in the log an error appears after
            // the request and in place of a response.
            if ((requestInfo.Response == null) && (requestInfo.Exception != null))
            {
                Logger.Error("Ошибка при отправке запроса", requestInfo.Exception);
            }

            if (requestInfo.MTOM)
            {
                if (requestInfo.Response != null)
                {
                    Logger.Response("Принятый ответ", requestInfo.Response);
                    return;
                }
            }
            else if (!string.IsNullOrEmpty(requestInfo.ResponseString))
            {
                string xmlDeclaration = GetXmlDeclaration(requestInfo.ResponseEncoding);
                string responseString = xmlDeclaration + requestInfo.ResponseString;
                Logger.Response("Принятый ответ", responseString, requestInfo.ResponseEncoding);
                return;
            }
        }

        /// <summary>
        /// Uses Encoding.WebName, so for UTF-8 the result is &lt;?xml version="1.0"
        /// encoding="utf-8"?&gt;.
        /// </summary>
        private static string GetXmlDeclaration(Encoding encoding)
        {
            return string.Concat("<?xml version=\"1.0\" encoding=\"", encoding.WebName, "\"?>");
        }

        /// <summary>
        /// Only attachments with the ftpLink transport are uploaded. A null or empty result returns
        /// before any FTP connection is opened.
        /// </summary>
        protected void UploadAttachments(ISmev3SendAttachments attachments)
        {
            var ftpAttachments = attachments.GetAttachments(TransportType.ftpLink);
            if ((ftpAttachments == null) || (ftpAttachments.Count == 0)) return;

            UploadAttachments(ftpAttachments);
        }

        private void UploadAttachments(IEnumerable<Smev3SendAttachment> attachments)
        {
            // One connection serves every attachment in the batch, logged in anonymously.
            // Disconnect is reached only when all uploads succeed; on an exception the using block
            // still disposes the client.
            using (var ftpClient = GetFtpClient())
            {
                ftpClient.Login(FTP_LOGIN_TIMEOUT, "anonymous", "guest");

                foreach (var attachment in attachments)
                {
                    // Each attachment goes into a directory named by its UUID. The directory
                    // change is relative, so after each file the client steps back to the parent
                    // directory.
                    ftpClient.CreateDirectory(FTP_CMD_TIMEOUT, attachment.UUID);
                    ftpClient.ChangeDirectory(FTP_CMD_TIMEOUT, attachment.UUID);
                    ftpClient.PutFile(FTP_CMD_TIMEOUT, attachment.Name, attachment.Data);
                    ftpClient.ChangeDirectory(FTP_CMD_TIMEOUT, "..");
                }

                ftpClient.Disconnect(FTP_CMD_TIMEOUT);
            }
        }

        /// <summary>
        /// Inline attachments each get a fresh random Guid and are saved as one batch against link;
        /// they are logged without the FTP marker.
        /// </summary>
        protected void AttachmentsSave(Smev3Transport transport, int link, List<Smev3ContentAttachment> attachments)
        {
            if ((attachments == null) || (attachments.Count == 0)) return;

            var attachmentsSave = attachments.Select(attachment => new Smev3SaveAttachment(link, Guid.NewGuid(), attachment.Name, attachment.Data)).ToList();
            transport.AttachmentsSave(attachmentsSave);
            LogAttachments(attachmentsSave, false);
        }

        /// <summary>
        /// The out flag starts true and turns false only when logging in for some attachment fails
        /// with reply code 530. That attachment is skipped, an Error state naming it is saved for
        /// link, and the loop goes on. Any other FTP error or exception propagates, and then
        /// nothing from the batch is saved. The finally block deletes the work directory in every
        /// case.
        /// </summary>
        protected void FSAttachmentsSave(
            Smev3Transport transport, int link, List<Smev3FSAttachment> fsAttachments, out bool getFSAttachmentsSuccess)
        {
            getFSAttachmentsSuccess = true;

            if ((fsAttachments == null) || (fsAttachments.Count == 0)) return;

            // Files are first written to this directory and read back into memory, so it can be
            // deleted once the batch ends.
            var destPath = PathUtils.GetWorkPath();
            try
            {
                // Collects only the downloads that succeeded; an attachment skipped on a login
                // failure leaves no entry.
                var attachments = new List<Smev3SaveAttachment>(fsAttachments.Count);

                foreach (var fsAttachment in fsAttachments)
                {
                    Logger.Info(
                        "Получение файла '" +
                        fsAttachment.FileName +
                        "' (UUID: " +
                        fsAttachment.Uuid +
                        ") из файлового хранилища СМЭВ.");

                    try
                    {
                        Smev3SaveAttachment attachment = GetFile(link, fsAttachment, destPath);
                        attachments.Add(attachment);
                    }
                    catch (FtpErrorException exception)
                    {
                        // 530 is the FTP reply for a failed login; see FtpCode.UnableToLogin.
                        if (exception.Code == (int) FtpCode.UnableToLogin)
                        {
                            getFSAttachmentsSuccess = false;

                            string error = string.Format(
                                "Ошибка входа в файловое хранилище СМЭВ ({0} {1}). Файл '{2}' (UUID: {3}) недоступен.",
                                exception.Code,
                                exception.Message,
                                fsAttachment.FileName,
                                fsAttachment.Uuid);
                            Logger.Error(error, exception);

                            var smev3State = new Smev3SaveState(link, Smev3State.Error, error);
                            transport.StateSave(smev3State);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                transport.AttachmentsSave(attachments);
                LogAttachments(attachments, true);
            }
            finally
            {
                PathHelper.DeleteDirectory(destPath);
            }
        }

        /// <summary>
        /// Each file opens its own connection because user name and password come from the
        /// attachment itself. The finally block disconnects even when login or download fails,
        /// before the using block disposes the client.
        /// </summary>
        private Smev3SaveAttachment GetFile(int link, Smev3FSAttachment fsAttachment, string destPath)
        {
            using (var ftpClient = GetFtpClient())
            {
                try
                {
                    ftpClient.Login(
                        FTP_LOGIN_TIMEOUT,
                        fsAttachment.UserName,
                        fsAttachment.Password);

                    return GetFile(ftpClient, FTP_CMD_TIMEOUT, link, fsAttachment.Uuid, fsAttachment.FileName, destPath);
                }
                finally
                {
                    ftpClient.Disconnect(FTP_CMD_TIMEOUT);
                }
            }
        }

        /// <summary>
        /// The uuid must parse as a Guid; otherwise Guid.Parse throws FormatException, which is not
        /// an FtpErrorException and so propagates out of FSAttachmentsSave. The remote path is
        /// downloaded as given, while the local copy drops the directory part: "in/abc/report.pdf"
        /// is stored as report.pdf inside destPath. The whole file is then read into memory.
        /// </summary>
        private static Smev3SaveAttachment GetFile(FtpClient ftpClient, int timeout, int link, string uuid, string fileName, string destPath)
        {
            var uidGuid = Guid.Parse(uuid);
            var localFileName = Path.GetFileName(fileName);

            var saveAttachment = new Smev3SaveAttachment(link, uidGuid, localFileName);
            string destFileName = Path.Combine(destPath, saveAttachment.FileName);
            ftpClient.GetFile(timeout, destFileName, fileName);
            saveAttachment.FileData = File.ReadAllBytes(destFileName);

            return saveAttachment;
        }

        /// <summary>
        /// Loads the FTP address for the current mode and returns null when it is empty. Otherwise
        /// it returns a connected client in passive mode. Login is left to the caller because
        /// anonymous and per-attachment credentials differ.
        /// </summary>
        private FtpClient GetFtpClient()
        {
            Smev3Nastr smev3Nastr;

            using (KsDbClient c = new KsDbClient(CreateCommandArguments()))
            {
                smev3Nastr = Smev3Nastr.LoadNastr(c, Context.Mode);
            }

            if(string.IsNullOrEmpty(smev3Nastr.FtpAdr)) return null;

            var ftpClient = new FtpClient {PassiveMode = true};

            try
            {
                // A proxy, when set, must be a WebProxy; its host and port are used as an HTTP
                // proxy for FTP.
                if(Proxy != null)
                {
                    var proxy = (WebProxy)Proxy;

                    var proxyInfo = new FtpProxyInfo
                    {
                        Type = FtpProxyType.HttpStandart,
                        Server = proxy.Address.Host,
                        Port = proxy.Address.Port
                    };

                    ftpClient.ProxyInfo = proxyInfo;
                }

                var uri = new Uri(smev3Nastr.FtpAdr);

                ftpClient.Connect(FTP_CONNECT_TIMEOUT, uri.Host, uri.Port);

                return ftpClient;
            }
            catch
            {
                // On any failure while setting up or connecting, the client is disposed before the
                // exception is rethrown, so the caller never receives a half-built client.
                ftpClient.Dispose();
                throw;
            }
        }

        /// <summary>
        /// fromFtp only adds a marker to the log title; the file name and data are logged as saved.
        /// </summary>
        protected void LogAttachments(List<Smev3SaveAttachment> attachments, bool fromFtp)
        {
            attachments.ForEach(attachment => LogAttachments(attachment, fromFtp));
        }

        private void LogAttachments(Smev3SaveAttachment attachment, bool fromFtp)
        {
            string ftp = fromFtp ? "ФТП " : string.Empty;
            Logger.File("Входящее " + ftp + "вложение СМЭВ 3", attachment.FileName, attachment.FileData);
        }

        /// <summary>
        /// Logs outgoing attachments by name and data; a null or empty list logs nothing.
        /// </summary>
        protected void LogAttachments(List<Smev3SendAttachment> attachments)
        {
            if ((attachments == null) || (attachments.Count == 0)) return;

            attachments.ForEach(
                attachment => Logger.File("Исходящее вложение СМЭВ 3", attachment.Name, attachment.Data));
        }

        /// <summary>
        /// Same mapping as GetModeDescription: Prod and Epgu both map to the production
        /// environment, and any other mode throws NotSupportedException.
        /// </summary>
        protected static Smev3EnvType ToSmev3EnvType(Smev3Mode mode)
        {
            switch (mode)
            {
                case Smev3Mode.Test:
                    return Smev3EnvType.et;

                case Smev3Mode.Prod:
                case Smev3Mode.Epgu:
                    return Smev3EnvType.prod;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// A time-based Guid is generated, assigned to the message and saved through the transport
        /// against the message's Link, so the stored id matches the one that will be sent.
        /// </summary>
        protected void SetMessageId(Smev3Transport transport, Smev3Send smev3Send)
        {
            smev3Send.MessageId = GuidGenerator.GenerateTimeBasedGuid();
            transport.MessageIdSave(new Smev3SaveMessageId(smev3Send.Link, smev3Send.MessageId.Value));
        }

        /// <summary>
        /// Holds only the reply code that FSAttachmentsSave treats as a recoverable login failure.
        /// </summary>
        public enum FtpCode
        {
            UnableToLogin = 530
        }
    }
}
