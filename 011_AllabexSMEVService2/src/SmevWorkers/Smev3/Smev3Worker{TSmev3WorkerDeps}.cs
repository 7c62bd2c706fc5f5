using Allabex.Core.Identifiers;
using Allabex.DbClient;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Extensions;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Web;
using Allabex.SMEV.WS.Smev3;
using Allabex.SMEV.WS.Smev3.Client;
using Allabex.SMEV.WS.Smev3.Crypto;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.SMEV.WS.SOAP.Client;
using Allabex.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
  /// <summary>
  /// Base for workers that talk to the SMEV 3 service; every call goes through Smev3RequestAsync
  /// with the Uri, Certificate and UseWSDLServiceLocation loaded once in BeginWorkAsync.
  /// </summary>
  public abstract class Smev3Worker<TSmev3WorkerDeps> : DbWorker<TSmev3WorkerDeps, Smev3WorkerContext>, ISmev3Worker
    where TSmev3WorkerDeps : Smev3WorkerDeps
  {
    protected Smev3Worker(TSmev3WorkerDeps deps, Smev3WorkerContext context) : base(deps, context)
    {
    }

    /// <summary>
    /// Адрес сервиса СМЭВ 3.
    /// </summary>
    protected string Uri { get; private set; }

    /// <summary>
    /// Сертификат.
    /// </summary>
    protected X509Certificate2 Certificate { get; private set; }

    /// <summary>
    /// Настройки прокси.
    /// </summary>
    protected SmevClientProxySettings ProxySettings => Context.ProxySettings;

    /// <summary>
    /// Указывать WSDL Service location в конечном адресе.
    /// </summary>
    protected bool UseWSDLServiceLocation { get; private set; }

    /// <inheritdoc />
    protected override void CreateSessionLogger()
    {
      // The base logger must exist before its SaveType can be set from the context.
      base.CreateSessionLogger();
      Logger.SaveType = Context.LogSaveType;
    }

    /// <inheritdoc />
    protected override async Task BeginWorkAsync(CancellationToken ct)
    {
      // Base startup runs first so Logger and the database client are ready before settings are
      // read.
      await base.BeginWorkAsync(ct).ConfigureAwait(false);

      var modeDescription = GetModeDescription();
      Logger.Info($"Режим работы в СМЭВ 3: \"{modeDescription}\".");

      // Uri and Certificate stay null until this completes; the log lines below and every request
      // method depend on them.
      await GetSmev3Settings(ct: ct).ConfigureAwait(false);
      Logger.Info($"Адрес сервиса СМЭВ 3: \"{Uri}\".");

      // The cast throws if the configured proxy is not a WebProxy; a null proxy logs an empty
      // address.
      var webProxy = (WebProxy)ProxySettings.Proxy;
      Logger.Info($"Прокси: \"{webProxy?.Address}\".");

      // Throws if no certificate was found, which stops the worker before any request is sent.
      Logger.Info($"Серийный номер сертификата: \"{Certificate.SerialNumber}\".");

      Logger.NewLine();
    }

    /// <summary>
    /// Only Test, Production and ProductionProxy are supported; any other mode stops startup with
    /// NotSupportedException.
    /// </summary>
    private string GetModeDescription()
    {
      switch (Context.Mode)
      {
        case Smev3Mode.Test:
          return "Тестовая среда";

        case Smev3Mode.Production:
        case Smev3Mode.ProductionProxy:
          return "Продуктивная среда";

        default:
          throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Reads the service address and the signing certificate from the database for the current
    /// mode.
    /// </summary>
    private async Task GetSmev3Settings(CancellationToken ct)
    {
      using var client = await GetDbClientAsync(ct).ConfigureAwait(false);

      var dataSource = client.ConnectionSettings.CreateDataSource();

      // The token passed to ResolveModel is default, so cancellation does not reach model
      // resolution.
      var model = Deps.SmevSettingsModelProvider.ResolveModel(dataSource, default, default, ct: default);

      Uri = await model.GetSmev3ServiceUri(client, Context.Mode).ConfigureAwait(false);
      // Always true here, so every request puts the WSDL service location in the endpoint address.
      UseWSDLServiceLocation = true;
      // The certificate is looked up in the machine's local store of the signer (LocalMachine on
      // Windows, CurrentUser elsewhere: Unix has no LocalMachine personal store), so the service
      // account needs access to that store.
      Certificate = await model.GetCertificateAsync(client, Smev3SignerManager.LocalStoreLocation).ConfigureAwait(false);
    }

    /// <summary>
    /// Получить значение параметра "DB_MARKER".
    /// </summary>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    protected async Task<string> GetDbMarkerAsync(CancellationToken ct)
    {
      // Uses the worker's own connection settings instead of an open client, so no connection is
      // held while the value is read.
      var connectionSettings = GetConnectionSettings();
      var dataSource = connectionSettings.CreateDataSource();
      var settingsModel = Deps.SettingsModelProvider.ResolveModel(dataSource, default, default, ct: default);
      return await settingsModel.GetValueAsync("PROJECT", "DB_MARKER", ct).ConfigureAwait(false);
    }

    #region Smev3 Methods

    /// <summary>
    /// SMEV 3. Запрос подтверждения получения сообщения РИС.
    /// </summary>
    /// <param name="accepted">Явный отказ в обработке сообщения.</param>
    /// <param name="messageId">UUID Сообщения.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    /// <exception cref="System.ApplicationException">null Response from SMEV 3 service.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task<Smev3Response> AckAsync(bool accepted, Guid messageId, CancellationToken ct)
    {
      Logger.Info("Отправка запроса на подтверждение получения сообщения.");

      // The ack is built with the worker certificate; accepted false is sent as an explicit
      // refusal of the message.
      var ackRequest = new Smev3AckRequest(Certificate, messageId, accepted);

      return await Smev3RequestAsync(async (client) => await client.AckAsync(ackRequest, ct).ConfigureAwait(false), ct).ConfigureAwait(false);
    }

    /// <summary>
    /// SMEV 3. Запрос актуальных запросов на сервис РИС.
    /// </summary>
    /// <param name="dateTime">DateTime.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    /// <exception cref="System.ApplicationException">null Response from SMEV 3 service.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task<Smev3Response> GetRequestAsync(DateTime dateTime, CancellationToken ct)
    {
      var getRequestRequest = new Smev3GetRequestRequest(Certificate, dateTime);

      return await GetRequestAsync(getRequestRequest, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// SMEV 3. Запрос актуальных запросов на сервис РИС.
    /// </summary>
    /// <param name="dateTime">DateTime.</param>
    /// <param name="messageFilter">MessageFilter.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"><c>ArgumentNullException</c>.</exception>
    /// <exception cref="System.ApplicationException">null Response from SMEV 3 service.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task<Smev3Response> GetRequestAsync(DateTime dateTime, MessageFilter messageFilter, CancellationToken ct)
    {
      // The overload without a filter passes none; this one requires a filter so that a null
      // cannot slip through silently.
      if (messageFilter == null) throw new ArgumentNullException(nameof(messageFilter));

      var getRequestRequest = new Smev3GetRequestRequest(Certificate, dateTime, messageFilter);

      return await GetRequestAsync(getRequestRequest, ct).ConfigureAwait(false);
    }

    private async Task<Smev3Response> GetRequestAsync(Smev3GetRequestRequest getRequestRequest, CancellationToken ct)
    {
      Logger.Info(GetRequestLogMessage("Отправка запроса на получение запроса", getRequestRequest));

      return await Smev3RequestAsync(async (client) => await client.GetRequestAsync(getRequestRequest, ct).ConfigureAwait(false), ct).ConfigureAwait(false);
    }

    /// <summary>
    /// SMEV 3. Запрос актуальных ответов на запросы РИС.
    /// </summary>
    /// <param name="dateTime">DateTime.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    /// <exception cref="System.ApplicationException">null Response from SMEV 3 service.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task<Smev3Response> GetResponseAsync(DateTime dateTime, CancellationToken ct)
    {
      var getResponseRequest = new Smev3GetResponseRequest(Certificate, dateTime);

      return await GetResponseAsync(getResponseRequest, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// SMEV 3. Запрос актуальных ответов на запросы РИС.
    /// </summary>
    /// <param name="dateTime">DateTime.</param>
    /// <param name="messageFilter">MessageFilter.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"><c>ArgumentNullException</c>.</exception>
    /// <exception cref="System.ApplicationException">null Response from SMEV 3 service.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task<Smev3Response> GetResponseAsync(DateTime dateTime, MessageFilter messageFilter, CancellationToken ct)
    {
      // The same null check as the request overload keeps a missing filter from being treated as
      // no filter.
      if (messageFilter == null) throw new ArgumentNullException(nameof(messageFilter));

      var getResponseRequest = new Smev3GetResponseRequest(Certificate, dateTime, messageFilter);

      return await GetResponseAsync(getResponseRequest, ct).ConfigureAwait(false);
    }

    protected async Task<Smev3Response> GetResponseAsync(Smev3GetResponseRequest getResponseRequest, CancellationToken ct)
    {
      Logger.Info(GetRequestLogMessage("Отправка запроса на получение ответа", getResponseRequest));

      return await Smev3RequestAsync(async (client) => await client.GetResponseAsync(getResponseRequest, ct).ConfigureAwait(false), ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds a log line that lists only the filter fields that are set. For NodeID "N1" alone the
    /// result is "message (NodeID: N1).", and with no filter it is "message.".
    /// </summary>
    private static string GetRequestLogMessage(string message, ISmev3GetBase getBase)
    {
      var messageFilter = new Dictionary<string, string>
      {
        { "NodeID", getBase.MessageFilter?.NodeID },
        { "NamespaceURI", getBase.MessageFilter?.NamespaceURI },
        { "RootElementLocalName", getBase.MessageFilter?.RootElementLocalName },
      };

      var messageFilterStr = messageFilter
        .Where((pair) => !string.IsNullOrWhiteSpace(pair.Value))
        .Select((pair) => pair.Key + ": " + pair.Value)
        .Join(", ");

      if (!string.IsNullOrWhiteSpace(messageFilterStr))
        messageFilterStr = " (" + messageFilterStr + ")";

      return message + messageFilterStr + ".";
    }

    /// <summary>
    /// SMEV 3. Запрос статуса.
    /// </summary>
    /// <param name="dateTime">DateTime.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    /// <exception cref="System.ApplicationException">null Response from SMEV 3 service.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task<Smev3Response> GetStatusAsync(DateTime dateTime, CancellationToken ct)
    {
      Logger.Info("Отправка запроса на получение статуса.");

      var getStatusRequest = new Smev3GetStatusRequest(Certificate, dateTime);

      return await Smev3RequestAsync(async (client) => await client.GetStatusAsync(getStatusRequest, ct).ConfigureAwait(false), ct).ConfigureAwait(false);
    }

    /// <summary>
    /// SMEV 3. Отправить запрос (по запросу от сервиса СМЭВ).
    /// </summary>
    /// <param name="sendRequestRequest">Smev3SendRequestRequest.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    /// <exception cref="System.ApplicationException">null Response from SMEV 3 service.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task<Smev3Response> SendRequestAsync(Smev3SendRequestRequest sendRequestRequest, CancellationToken ct)
    {
      Logger.Info("Отправка запроса на отправку запроса.");

      return await Smev3RequestAsync(async (client) => await client.SendRequestAsync(sendRequestRequest, ct).ConfigureAwait(false), ct).ConfigureAwait(false);
    }

    /// <summary>
    /// SMEV 3. Отправить ответ (по запросу от сервиса СМЭВ).
    /// </summary>
    /// <param name="sendResponseRequest">Smev3SendResponseRequest.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    /// <exception cref="System.ApplicationException">null Response from SMEV 3 service.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task<Smev3Response> SendResponseAsync(Smev3SendResponseRequest sendResponseRequest, CancellationToken ct)
    {
      Logger.Info("Отправка запроса на отправку ответа.");

      return await Smev3RequestAsync(async (client) => await client.SendResponseAsync(sendResponseRequest, ct).ConfigureAwait(false), ct).ConfigureAwait(false);
    }

    /// <summary>
    /// SMEV 3. Запрос.
    /// </summary>
    /// <param name="operationAsync">Операция.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    /// <exception cref="Exception">null Response from SMEV 3 service.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task<Smev3Response> Smev3RequestAsync(Func<Smev3ClientWrapper, Task<Smev3Response>> operationAsync, CancellationToken ct)
    {
      // The shared helper builds the client, runs the operation and reports traffic through
      // LogSmev3Request.
      return await Deps.Smev3Helper.Smev3RequestAsync(Uri, ProxySettings, UseWSDLServiceLocation, LogSmev3Request, operationAsync, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Callback that writes one request/response exchange to the session log. MTOM messages are
    /// logged as objects and plain ones as strings with an XML declaration.
    /// </summary>
    private void LogSmev3Request(Smev3RequestInfo requestInfo)
    {
      if (requestInfo.HttpHeaders != null)
      {
        Logger.Info($"HTTP headers: {requestInfo.HttpHeaders.Count}");
        requestInfo.HttpHeaders.ForEach((pair) => Logger.Info(pair.Key + ": " + pair.Value));
      }

      if (requestInfo.Mtom)
      {
        if (requestInfo.Request != null)
        {
          Logger.Request("Отправляемый запрос", requestInfo.Request);
        }
      }
      else
      {
        if (!string.IsNullOrEmpty(requestInfo.RequestString))
        {
          var requestString = requestInfo.RequestString.AddXmlDeclaration(requestInfo.RequestEncoding);
          Logger.Request("Отправляемый запрос", requestString, requestInfo.RequestEncoding);
        }
      }

      // The error is logged only when no response came back, so a failed exchange that still has a
      // response is logged through that response.
      if (requestInfo.Response == null && requestInfo.Exception != null)
      {
        Logger.Error("Ошибка при отправке запроса", requestInfo.Exception);
      }

      if (requestInfo.Mtom)
      {
        if (requestInfo.Response != null)
        {
          Logger.Response("Принятый ответ", requestInfo.Response);
        }
      }
      else
      {
        if (!string.IsNullOrEmpty(requestInfo.ResponseString))
        {
          // The declaration carries the response encoding so the stored text can be read back with
          // the right charset.
          var responseString = requestInfo.ResponseString.AddXmlDeclaration(requestInfo.ResponseEncoding);
          Logger.Response("Принятый ответ", responseString, requestInfo.ResponseEncoding);
        }
      }
    }

    /// <summary>
    /// Загрузить вложения в файловое хранилище СМЭВ.
    /// </summary>
    /// <param name="attachments">Вложения.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    /// <exception cref="Exception">Ошибка загрузки вложений в файловое хранилище СМЭВ 3.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task UploadAttachmentsAsync(ISmev3SendAttachments attachments, CancellationToken ct)
    {
      // Only attachments sent through the file storage are uploaded; attachments carried inline
      // skip this step.
      var fsAttachments = attachments.GetAttachments(Smev3TransportType.FileStorage);
      if (fsAttachments == null || fsAttachments.Count == 0)
        return;

      await UploadAttachmentsAsync(fsAttachments, ct).ConfigureAwait(false);
    }

    private async Task UploadAttachmentsAsync(IEnumerable<Smev3SendAttachment> attachments, CancellationToken ct)
    {
      // Storage settings are reloaded on each call, so changes in the database take effect without
      // a restart.
      var settings = await GetFileStorageSettings(ct).ConfigureAwait(false);

      var fileStorage = Smev3FileStorageManager.GetFileStorage(settings);
      await fileStorage.PutAttachmentsAsync(attachments, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Сохранить вложения в БД.
    /// </summary>
    /// <param name="transport">Smev3Transport.</param>
    /// <param name="linkUp">LINK.</param>
    /// <param name="attachments">Вложения.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns></returns>
    protected async Task AttachmentsSaveAsync(Smev3Transport transport, int linkUp, List<Smev3ContentAttachment> attachments, CancellationToken ct)
    {
      if (attachments == null || attachments.Count == 0) return;

      // Each saved attachment gets a fresh UUID and is linked to the parent record through linkUp.
      var saveAttachments =
        attachments
        .Select((attachment) => new Smev3SaveAttachment
        {
          LinkUp = linkUp,
          Uuid = Guid.NewGuid(),
          FileName = attachment.Name,
          FileData = attachment.Data,
        })
        .ToList();

      // Logging runs before the save and moves FileData into a temp file, so the save reads
      // TempFile rather than the bytes.
      LogInputAttachments(saveAttachments, null);

      await transport.AttachmentsSaveAsync(saveAttachments, ct: ct).ConfigureAwait(false);

      // The save step fills SaveCheck, so it can be reported only after the database write.
      LogSaveCheck(saveAttachments);
    }

    /// <summary>
    /// Сохранить вложения из файлового хранилища в БД.
    /// </summary>
    /// <param name="transport">Smev3Transport.</param>
    /// <param name="link">LINK.</param>
    /// <param name="fsAttachments">Вложения.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>True - получение вложений из файлового хранилища успешно, false - возникли проблемы с получением хотя бы одного вложения.</returns>
    /// <exception cref="Exception">Ошибка получения вложений из файлового хранилища СМЭВ 3.</exception>
    /// <exception cref="AggregateException"><c>AggregateException</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    protected async Task<bool> FSAttachmentsSaveAsync(Smev3Transport transport, int link, List<Smev3FSAttachment> fsAttachments, CancellationToken ct)
    {
      // An empty or null list counts as success, so callers do not mark the message as failed.
      if (fsAttachments == null || fsAttachments.Count == 0) return true;

      var getFSAttachmentsSuccess = true;

      var destPath = GetTempPath();
      try
      {
        var settings = await GetFileStorageSettings(ct).ConfigureAwait(false);

        var fileStorage = Smev3FileStorageManager.GetFileStorage(settings);
        var attachments = new List<Smev3SaveAttachment>(fsAttachments.Count);
        foreach (var fsAttachment in fsAttachments)
        {
          Logger.Info($"Получение файла '{fsAttachment.FileName}' (UUID: {fsAttachment.Uuid}) из файлового хранилища СМЭВ.");

          // Downloads into its own folder of a per-call temp directory, so files of one name do not
          // overwrite each other; on failure the record is set to Error and the loop continues with
          // the rest.
          var attachmentPath = PathHelper.Combine(destPath, Guid.NewGuid().ToString());
          PathHelper.CreateDirectory(attachmentPath);
          var result = await fileStorage.GetAttachmentAsync(link, fsAttachment, attachmentPath, ct).ConfigureAwait(false);
          if (result.Success)
          {
            attachments.Add(result.Attachment);
          }
          else
          {
            getFSAttachmentsSuccess = false;
            // The state is written with no cancellation token, so an error is recorded even while
            // the worker is shutting down.
            await transport.SetStateAsync(link, Smev3State.Error, result.ErrorMessage, ct: default).ConfigureAwait(false);
          }
        }

        LogInputAttachments(attachments, fileStorage.FileStorageType);

        // Attachments that downloaded are saved even when others failed; the caller learns about
        // partial failure from the return value.
        await transport.AttachmentsSaveAsync(attachments, ct).ConfigureAwait(false);

        LogSaveCheck(attachments);
      }
      finally
      {
        // The temp directory is removed even on exceptions; files that logging moved elsewhere are
        // not affected.
        PathHelper.DeleteDirectory(destPath);
      }

      return getFSAttachmentsSuccess;
    }

    private void LogSaveCheck(List<Smev3SaveAttachment> attachments)
    {
      if (attachments == null) return;

      foreach (var attachment in attachments.Where((attachment) => attachment.SaveCheck != null))
      {
        Logger.Info("Статус контроля сохранения файла в БД: \"" + attachment.SaveCheck.ResultMessage + "\"; Файл: " + attachment.FileName);
        // The hashes are logged only on a mismatch, to help trace corruption between the file and
        // the stored data.
        if (attachment.SaveCheck.Result == Smev3SaveAttachmentCheckResult.Mismatch)
        {
          Logger.Info("Хеш данных: " + attachment.SaveCheck.HashStoredDataHex);
          Logger.Info("Хеш  файла: " + attachment.SaveCheck.HashAttachmentHex);
        }
      }
    }

    private async Task<Smev3FileStorageSettings> GetFileStorageSettings(CancellationToken ct)
    {
      Smev3ConnectionSettings connectionSettings;
      using (var client = await GetDbClientAsync(ct).ConfigureAwait(false))
      {
        var dataSource = client.ConnectionSettings.CreateDataSource();
        var model = Deps.SmevSettingsModelProvider.ResolveModel(dataSource, default, default, ct: default);
        connectionSettings = await model.LoadSmev3ConnectionSettings(client, Context.Mode).ConfigureAwait(false);
      }

      var settings = new Smev3FileStorageSettings
      {
        ConnectionSettings = connectionSettings,
        FtpLoggingEnabled = Context.FtpLoggingEnabled,
        FtpPasvIPFixEnabled = Context.FtpPasvIPFixEnabled,
        ProxySettings = ProxySettings,
        Logger = Logger,
      };
      return settings;
    }

    private string GetTempPath()
    {
      // A new GUID per call gives each download its own directory; deleting first clears anything
      // left at that path.
      var destPath = PathHelper.Combine(Deps.SmevServicePath.ApplicationTempPath, Guid.NewGuid().ToString());
      PathHelper.DeleteDirectory(destPath);
      PathHelper.CreateDirectory(destPath);
      return destPath;
    }

    /// <summary>
    /// Сохранить логами входящие вложения c удалением из <paramref name="attachments"/>.
    /// </summary>
    /// <param name="attachments">Вложения.</param>
    /// <param name="fileStorageType">Тип файлового хранилища.</param>
    protected void LogInputAttachments(List<Smev3SaveAttachment> attachments, Smev3FileStorageType? fileStorageType)
    {
      attachments.ForEach((attachment) => LogInputAttachments(attachment, fileStorageType));
    }

    private void LogInputAttachments(Smev3SaveAttachment attachment, Smev3FileStorageType? fileStorageType)
    {
      var desc = fileStorageType != null ? Enum.GetName(typeof(Smev3FileStorageType), fileStorageType) + " " : string.Empty;

      // Must run before Logger.File, which reads the attachment from TempFile.
      MoveInputAttachmentToLoggerPath(attachment, Logger);

      Logger.File("Входящее " + desc + "вложение СМЭВ 3", attachment.FileName, attachment.TempFile);
    }

    /// <summary>
    /// Перенести вложение во временный каталог логгера (данные записываются в файл, временный файл перемещается).
    /// </summary>
    /// <param name="attachment">Вложение.</param>
    /// <param name="logger">Логгер.</param>
    /// <exception cref="System.IO.FileNotFoundException"></exception>
    /// <exception cref="UnauthorizedAccessException"></exception>
    /// <exception cref="NotSupportedException"></exception>
    /// <exception cref="ArgumentException"></exception>
    private static void MoveInputAttachmentToLoggerPath(Smev3SaveAttachment attachment, SessionLogger logger)
    {
      PathHelper.CreateDirectory(logger.TempPath);

      // In-memory data is written to disk and FileData is cleared to free memory; otherwise the
      // downloaded temp file is moved, so its original path no longer exists.
      if (attachment.FileData != null)
      {
        var fileName = System.IO.Path.GetFileName(attachment.FileName);
        // A name that is empty after stripping the directory part falls back to a GUID so the
        // target path is still a valid file name.
        if (string.IsNullOrEmpty(fileName))
          fileName = Guid.NewGuid().ToString();
        var destFile = PathHelper.Combine(logger.TempPath, fileName);
        // A file with the same name in the logger temp path is kept; the new data gets a GUID-prefixed name.
        if (System.IO.File.Exists(destFile))
          destFile = PathHelper.Combine(logger.TempPath, Guid.NewGuid().ToString() + "_" + fileName);
        System.IO.File.WriteAllBytes(destFile, attachment.FileData);
        attachment.TempFile = destFile;
        attachment.FileData = null;
      }
      else
      {
        var fileName = System.IO.Path.GetFileName(attachment.TempFile);
        var destFile = PathHelper.Combine(logger.TempPath, fileName);
        // A file with the same name in the logger temp path is kept; this file gets a GUID-prefixed name.
        if (System.IO.File.Exists(destFile))
          destFile = PathHelper.Combine(logger.TempPath, Guid.NewGuid().ToString() + "_" + fileName);
        System.IO.File.Move(attachment.TempFile, destFile);
        attachment.TempFile = destFile;
      }
    }

    /// <summary>
    /// Сохранить логами исходящие вложения.
    /// </summary>
    /// <param name="attachments">Вложения.</param>
    protected void LogOutputAttachments(List<Smev3SendAttachment> attachments)
    {
      if (attachments == null || attachments.Count == 0) return;
      attachments.ForEach((attachment) => Logger.File("Исходящее вложение СМЭВ 3", attachment.Name, attachment.Data));
    }

    /// <summary>
    /// Преобразовать Smev3Mode в Smev3EnvType.
    /// </summary>
    /// <param name="mode">Smev3Mode.</param>
    /// <returns></returns>
    protected static Smev3EnvType ToSmev3EnvType(Smev3Mode mode)
    {
      switch (mode)
      {
        case Smev3Mode.Test:
          return Smev3EnvType.Test;

        case Smev3Mode.Production:
        case Smev3Mode.ProductionProxy:
          return Smev3EnvType.Production;

        default:
          throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Установить MESSAGEID.
    /// </summary>
    /// <param name="transport">Smev3Transport.</param>
    /// <param name="smev3Send">Smev3Send.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns><see cref="Smev3SetMessageIdResult"/></returns>
    protected async Task<Smev3SetMessageIdResult> SetMessageIdAsync(Smev3Transport transport, Smev3Send smev3Send, CancellationToken ct)
    {
      // A new time-based GUID is set on the object before the database write, so the in-memory
      // MessageId changes even if that write fails.
      smev3Send.MessageId = GuidGenerator.GenerateTimeBasedGuid();
      return await transport.SetMessageIdAsync(smev3Send.Link, smev3Send.MessageId.Value, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Получить Smev3Transport.
    /// </summary>
    protected Smev3Transport GetSmev3Transport()
    {
      return Deps.GetSmev3Transport(GetConnectionSettings());
    }
    #endregion
  }
}
