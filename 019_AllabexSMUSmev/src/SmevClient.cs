/*
 * Sends XML requests to an HTTP service and moves attachment files over FTP, sharing the `Server`,
 * `FtpServer` and `FtpTimeout` settings across all calls. `Request` first uploads any attachments,
 * each into a remote folder named after its UUID, and then POSTs the request text. Transport
 * errors come back inside a `SmevResponse` rather than being thrown. `DownloadFiles` fetches each
 * attachment from its UUID folder into a local folder. The constructor fills in a default proxy
 * for any settings object that has none, and `FtpClient` later turns only an addressed `WebProxy`
 * into SOCKS5 settings.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using BytesRoad.Net.Ftp;

namespace Allabex.SMU.Smev
{
  /// <summary>
  /// Предоставляет функциональность, необходимую для отправки запросов в СМЭВ.
  /// </summary>
  [Serializable]
  public class SmevClient
  {
    /// <summary>
    /// Set to 60000 in the constructor and passed as the timeout argument to every FTP call in this
    /// class.
    /// </summary>
    public int FtpTimeout { get; set; }

    /// <summary>
    /// Настройки сервиса СМЭВ.
    /// </summary>
    public SmevServer Server { get; private set; }

    /// <summary>
    /// Настройки сервиса FTP СМЭВ.
    /// </summary>
    public SmevFtpServer FtpServer { get; private set; }

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="server">Настройки сервиса СМЭВ.</param>
    /// <param name="ftpServer">Настройки сервиса FTP СМЭВ.</param>
    public SmevClient(SmevServer server, SmevFtpServer ftpServer)
    {
      // The HTTP service is required, but the FTP settings may be null; if FTP settings are given,
      // they must carry an address.
      if(server == null || string.IsNullOrEmpty(server.Server))
      {
        throw new Exception("Не указан адрес сервиса СМЭВ");
      }

      if(ftpServer != null && string.IsNullOrEmpty(ftpServer.Server))
      {
        throw new Exception("Не указан адрес FTP сервера СМЭВ");
      }

      Server = server;
      FtpServer = ftpServer;
      FtpTimeout = 60 * 1000;
      // This must run after both settings are assigned, because it reads and rewrites their
      // `Proxy` properties.
      InitProxy();
    }

    private void InitProxy()
    {
      {
        // The resolved proxy is written back into the caller's settings object, so a null proxy
        // there is replaced for good.
        IWebProxy proxy = Server.Proxy;
        InitProxy(ref proxy);
        Server.Proxy = proxy;
      }

      if(FtpServer != null)
      {
        IWebProxy proxy = FtpServer.Proxy;
        InitProxy(ref proxy);
        FtpServer.Proxy = proxy;
      }
    }

    /// <summary>
    /// A proxy that is already set is left untouched. A null one becomes the system default proxy,
    /// and its credentials are set to the process's default credentials.
    /// </summary>
    private static void InitProxy(ref IWebProxy proxy)
    {
      if(proxy == null)
      {
        proxy = WebRequest.DefaultWebProxy;
        proxy.Credentials = CredentialCache.DefaultCredentials;
      }
    }

    /// <summary>
    /// Отправляет запрос в СМЭВ.
    /// </summary>
    /// <param name="request">Запрос в СМЭВ.</param>
    /// <returns>Результат запроса.</returns>
    public SmevResponse Request(SmevRequest request)
    {
      if(request == null)
      {
        throw new ArgumentNullException("request");
      }

      // Отсылаем файлы на FTP.
      UploadFiles(request);

      var urlBuilder = new UriBuilder(Server.Server);

      // This runs only after `UploadFiles` returns, so a failed upload throws before any HTTP
      // request is sent.
      var result = HttpRequest(Server.Proxy,
                               urlBuilder.Uri,
                               request.HttpHeaderParams,
                               request.Request);

      return result;
    }

    /// <summary>
    /// Загружает все запрошенные файлы.
    /// </summary>
    /// <param name="request">Запрос на FTP СМЭВ.</param>
    /// <returns>Результат выполнения загрузки.</returns>
    public SmevFtpResponse DownloadFiles(SmevFtpRequest request)
    {
      if(request == null)
      {
        throw new ArgumentNullException("request");
      }

      // Validation happens before connecting, so a bad request never opens an FTP session.
      if(request.AttachmentFiles == null || request.AttachmentFiles.Count == 0)
      {
        throw new Exception("Не указаны файлы для загрузки");
      }

      if(string.IsNullOrEmpty(request.DownloadPath))
      {
        throw new Exception("Не указана папка куда необходимо загрузить файлы");
      }

      if(FtpServer != null && string.IsNullOrEmpty(FtpServer.Server))
      {
        throw new Exception("Не указан адрес FTP сервера СМЭВ");
      }

      var result = new SmevFtpResponse();

      using(FtpClient client = FtpClient())
      {
        foreach(var file in request.AttachmentFiles)
        {
          // Авторизуемся.
          client.Login(FtpTimeout, file.Login, file.Password);

          // Переходим в папку с нужным файлом (from the root: a relative path would be taken
          // inside the previous file's folder).
          client.ChangeDirectory(FtpTimeout, "/" + file.UUID);

          // Формируем полный путь.
          var fileName = Path.Combine(request.DownloadPath, file.FileName);
          // Example: with DownloadPath `C:\in` and FileName `..\x.txt`, the full path is
          // `C:\x.txt`, which is outside `C:\in\`, so the download throws. A rooted FileName is
          // also rejected, because `Path.Combine` returns it unchanged.
          if(!IsInsideFolder(request.DownloadPath, fileName))
          {
            throw new Exception("Имя файла вложения указывает за пределы папки загрузки");
          }

          // Загружаем файл.
          client.GetFile(FtpTimeout, fileName, file.FileName);

          // Записываем его в результат.
          var resultFile = new AttachmentFile {UUID = file.UUID, FileName = fileName};
          // The result keeps the local full path, not the remote name.
          result.Files.Add(resultFile);
        }

        client.Disconnect(FtpTimeout);
      }

      return result;
    }
    
    private static bool IsInsideFolder(string folder, string path)
    {
      // The separator is appended so that a sibling folder does not match. For example, `C:\in2\x`
      // does not start with `C:\in\`. The match ignores case.
      var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                 + Path.DirectorySeparatorChar;
      var full = Path.GetFullPath(path);
      return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    private void UploadFiles(SmevRequest request)
    {
      if(request.AttachmentFiles == null || request.AttachmentFiles.Count == 0)
      {
        return;
      }

      if(request.AttachmentFiles.Any(file => string.IsNullOrEmpty(file.UUID) || string.IsNullOrEmpty(file.FileName)))
      {
        throw new Exception("У одного или нескольких файлов вложений не указан идентификатор или сам файл");
      }

      // Every local file is checked before any connection, so a missing file stops the upload
      // before anything is sent.
      if(request.AttachmentFiles.Any(file => !new FileInfo(file.FileName).Exists))
      {
        throw new Exception("Один или несколько файлов не существуют");
      }

      using(FtpClient client = FtpClient())
      {
        client.Login(FtpTimeout, FtpServer.Login, FtpServer.Password);

        foreach(AttachmentFile file in request.AttachmentFiles)
        {
          // создаем папку с ID запроса.
          client.CreateDirectory(FtpTimeout, file.UUID);

          var info = new FileInfo(file.FileName);

          // Only the file's name, not its local directory, goes into the remote path `UUID/name`.
          client.PutFile(FtpTimeout, file.UUID + "/" + info.Name, info.FullName);
        }

        client.Disconnect(FtpTimeout);
      }
    }

    /// <summary>
    /// Returns a client that is already connected, and the caller disposes it. Only a WebProxy with an
    /// address gets proxy settings, always as SOCKS5; any other proxy connects directly.
    /// </summary>
    private FtpClient FtpClient()
    {
      var ftp = new FtpClient
      {
        PassiveMode = true,
        DataType = FtpDataType.Binary
      };

      var proxy = FtpServer.Proxy as WebProxy;
      if(proxy != null && proxy.Address != null)
      {
        // The proxy's own `NetworkCredential` is used only when default credentials are off.
        // Otherwise the process's default network credentials are sent.
        var credentials = proxy.Credentials as NetworkCredential;
        ftp.ProxyInfo = new FtpProxyInfo
                        {
                          Type = FtpProxyType.Socks5,
                          Server = proxy.Address.Host,
                          Port = proxy.Address.Port,
                          User =
                            (!proxy.UseDefaultCredentials && credentials != null)
                            ? credentials.UserName
                            : CredentialCache.DefaultNetworkCredentials.UserName,
                          Password =
                            (!proxy.UseDefaultCredentials && credentials != null)
                            ? credentials.Password
                            : CredentialCache.DefaultNetworkCredentials.Password
                        };
      }
      var serverUri = new Uri(FtpServer.Server);
      ftp.Connect(FtpTimeout, serverUri.Host, serverUri.Port);

      return ftp;
    }
    
    /// <summary>
    /// Any exception is caught and returned in `SmevResponse.Exception`, so callers must check that
    /// field instead of relying on a throw.
    /// </summary>
    private static SmevResponse HttpRequest(IWebProxy proxy, Uri uri, NameValueCollection httpHeaderParams, string requestData)
    {
      try
      {
        var request = (HttpWebRequest)WebRequest.Create(uri);
        request.Method = "POST";
        request.ContentType = "text/xml; charset=utf-8";
        request.Proxy = proxy;
        // Gzip or deflate response bodies are decompressed before `GetResponseContent` reads them
        // as text.
        request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
        // Есть дополнительные параметры?
        if (httpHeaderParams != null)
        {
          // Добавляем их в запрос.
          request.Headers.Add(httpHeaderParams);
        }
        using (var stream = request.GetRequestStream())
        {
          // The UTF-8 encoding writes no byte-order mark, so the body starts directly with the XML
          // that the charset header declares.
          var encoding = new UTF8Encoding(false);
          var data = encoding.GetBytes(requestData);
          stream.Write(data, 0, data.Length);
          stream.Flush();
          stream.Close();
        }

        // An error status from `GetResponse` raises `WebException`, which is handled below so that
        // the error body is still read.
        using (var response = (HttpWebResponse)request.GetResponse())
        {
          var text = GetResponseContent(response);
          if (text == null)
          {
            return new SmevResponse { Exception = new Exception("Отсуствует результат запроса.") };
          }
          return new SmevResponse {Response = text};
        }
      }
      catch(WebException webEx)
      {
        // `webEx.Response` is null when no response arrived, for example on a connection failure,
        // so `Response` is then null.
        var response = GetResponseContent(webEx.Response);
        return new SmevResponse { Response = response, Exception = webEx };
      }
      catch(Exception ex)
      {
        return new SmevResponse { Exception = ex };
      }
    }

    /// <summary>
    /// This returns null for a missing response or stream, and otherwise reads the whole body as
    /// UTF-8.
    /// </summary>
    private static string GetResponseContent(WebResponse response)
    {
      if(response == null)
      {
        return null;
      }

      using(var stream = response.GetResponseStream())
      {
        if(stream == null)
        {
          return null;
        }

        var encoding = new UTF8Encoding(false);
        using(var sr = new StreamReader(stream, encoding))
        {
          return sr.ReadToEnd();
        }
      }
    }
  }
}
