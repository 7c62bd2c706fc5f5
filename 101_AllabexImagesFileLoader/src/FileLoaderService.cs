/*
 * Talks to the upload service over plain HTTP. Initialize stores the settings, builds
 * ConnectionParams from the storage address (with credentials when both login and password are
 * set) and creates a fresh HttpClient, and every later call relies on these. Each operation builds
 * its query through Query and FileInfoQuery and goes through SendRawAsync, which moves the
 * credentials from the URL into a Basic header and turns any non-success status into
 * HttpRequestException. SendAsync reads the reply as text, which the callers decode as JSON.
 * Uploads check the size and extension limits first, and DownloadAsync compares existing local
 * copies by checksum before fetching a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Images.FileLoader.FilesUtilities;
using Allabex.Images.FileLoader.Imports;
using Allabex.Images.FileLoader.Settings;
using Allabex.UploadService;
using Allabex.UploadService.JSO;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Client;
using Allabex.WCF.UploadService.Common;

namespace Allabex.Images.FileLoader
{
    /// <summary>
    /// The file loader of the upload service (StorageTypes.Service) over its HTTP interface (api/...):
    /// the service's address is the settings' StorageAddress, WsAuthLogin and WsAuthPassw (when both
    /// are set) its basic credentials, UserPrefix the folder of the user's files (filePrefix).
    /// </summary>
    public class FileLoaderService : IFileLoader
    {
        /// <summary>
        /// Created by Initialize, which disposes the previous one first; it is null before then, so
        /// calls made before Initialize fail.
        /// </summary>
        private HttpClient m_httpClient;

        public ImagesSettings Settings { get; set; }

        /// <summary>
        /// FileLoaderProvider picks this loader for every settings type other than the gRPC
        /// settings.
        /// </summary>
        public StorageTypes StorageType => StorageTypes.Service;

        public string StorageAddress { get; set; }

        public ConnectionParams ConnectionParams { get; set; }

        public CredentialInfo Credentials { get; set; }

        public event EventHandler<FileTransferProgressEventArgs> TransferFileProgress;

        public void Initialize(ImagesSettings imagesSettings)
        {
            Settings = imagesSettings;
            StorageAddress = imagesSettings.StorageAddress;
            // No address (the storage is not set up): the calls fail, as a loader left uninitialized.
            ConnectionParams = string.IsNullOrEmpty(imagesSettings.StorageAddress) ? null : new ConnectionParams(imagesSettings.StorageAddress);
            // Credentials go onto the address only when both login and password are set;
            // SendRawAsync reads them back from there to build the Basic header.
            if (ConnectionParams != null && !string.IsNullOrEmpty(imagesSettings.WsAuthLogin) && !string.IsNullOrEmpty(imagesSettings.WsAuthPassw))
            {
                ConnectionParams.Address.UserName = imagesSettings.WsAuthLogin;
                ConnectionParams.Address.Password = imagesSettings.WsAuthPassw;
            }
            // Web storage settings receive the same ConnectionParams instance, credentials
            // included.
            if (imagesSettings is WebStorage.WebStorageImagesSettings webStorageSettings)
                webStorageSettings.ConnectionParams = ConnectionParams;
            // UserPrefix becomes the filePrefix sent with uploads and with temp-file deletion.
            Credentials = new CredentialInfo { UserName = imagesSettings.UserPrefix };
            // The old client is disposed before the new one is made, so Initialize can be called
            // again to switch settings.
            m_httpClient?.Dispose();
            m_httpClient = new HttpClient();
        }

        public Task<string> UploadAsync(string localFile, CancellationToken cancellationToken = default)
        {
            return UploadAsync(localFile, false, false, cancellationToken);
        }

        public async Task<string> UploadAsync(string localFile, bool checkExtension, bool draft, CancellationToken cancellationToken = default)
        {
            // Throws, rather than returning null, when the local file is missing or breaks the
            // limits; the extension is checked only when checkExtension is set.
            Utils.CheckLimits(localFile, checkExtension, Settings, out FileInfo fi);
            var fileInfo = new TransferFileInfo(fi.FullName, true) { FileName = fi.Name };
            // The stream stays open until the upload completes and is then disposed by await
            // using.
            await using var stream = fi.OpenRead();
            // checkExtension is passed as false here, so the second limit check rechecks only the
            // size; the extension was already checked above.
            return await UploadFileStreamAsync(fileInfo, stream, false, false, false, draft, cancellationToken).ConfigureAwait(false);
        }

        public Task<FileLink> UploadFileContentAsync(TransferFileInfo fileInfo, FilePartContent filePart, CancellationToken cancellationToken = default)
        {
            return UploadFileContentAsync(fileInfo, filePart, false, false, false, cancellationToken);
        }

        /// <summary>
        /// Sends one part of the file; the service gives the file's link after the final part (null
        /// before it, and when the limits fail nothing is sent).
        /// </summary>
        public async Task<FileLink> UploadFileContentAsync(TransferFileInfo fileInfo, FilePartContent filePart, bool checkExtension, bool rewrite = false, bool draft = false, CancellationToken cancellationToken = default)
        {
            // Each part is checked against the whole file's size, so every part of a file that is
            // over the limit is refused and nothing is sent.
            if (!Utils.CheckLimits(fileInfo.FileName, fileInfo.Size, checkExtension, Settings))
                return null;

            // A part with null content is sent as an empty body.
            var content = new ByteArrayContent(filePart.Content ?? Array.Empty<byte>());
            // The gzip header only labels the body; the bytes are sent as given and are not
            // compressed here.
            if (filePart.Zipped)
                content.Headers.ContentEncoding.Add("gzip");
            // FileInfoQuery ends with "&" so the part fields follow it, for example
            // "...&Checksum=abc&BeginByte=0&EndByte=1048575&IsFinal=False&rewrite=False&draft=False";
            // bool.ToString gives "True" or "False".
            var text = await SendAsync(HttpMethod.Post, "api/UploadFileContent", FileInfoQuery(fileInfo) + Query(("BeginByte", filePart.BeginByte.ToString()),
                ("EndByte", filePart.EndByte.ToString()), ("IsFinal", filePart.IsFinal.ToString()), ("rewrite", rewrite.ToString()), ("draft", draft.ToString())), content, cancellationToken).ConfigureAwait(false);
            // An empty reply means more parts are expected; otherwise the reply is a JSON string
            // holding the link.
            return string.IsNullOrEmpty(text) ? null : FileLink.Parse(JsonSerializer.Deserialize<string>(text));
        }

        public Task<string> UploadFileStreamAsync(TransferFileInfo fileInfo, Stream fileStream, CancellationToken cancellationToken)
        {
            return UploadFileStreamAsync(fileInfo, fileStream, false, false, false, false, cancellationToken);
        }

        /// <summary>
        /// Gives the link of the stored file; null when the limits fail (the stream is not read).
        /// </summary>
        public async Task<string> UploadFileStreamAsync(TransferFileInfo fileInfo, Stream fileStream, bool checkExtension, bool rewrite = false, bool zip = false, bool draft = false, CancellationToken cancellationToken = default)
        {
            if (!Utils.CheckLimits(fileInfo.FileName, fileInfo.Size, checkExtension, Settings))
                return null;

            // The whole stream becomes the request body; zip is passed to the service only as a
            // query flag.
            var text = await SendAsync(HttpMethod.Post, "api/UploadFile", FileInfoQuery(fileInfo) + Query(("zip", zip.ToString()), ("rewrite", rewrite.ToString()), ("draft", draft.ToString())),
                new StreamContent(fileStream), cancellationToken).ConfigureAwait(false);
            return JsonSerializer.Deserialize<string>(text);
        }

        /// <summary>
        /// True when the service answers with its storage type.
        /// </summary>
        public async Task<bool> StorageExistsAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                // Any non-success status or network failure surfaces as HttpRequestException and
                // gives false; cancellation is not caught and still propagates.
                return !string.IsNullOrEmpty(await SendAsync(HttpMethod.Get, "api/GetStorageType", "", null, cancellationToken).ConfigureAwait(false));
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }

        public async Task<TransferFileInfo> GetFileInfoAsync(string serverFile, bool calcChecksum, CancellationToken cancellationToken = default)
        {
            // A blank or whitespace name returns null without a request; DownloadAsync treats that
            // null as a missing file.
            if (Utils.IsNullOrEmptyServerFile(serverFile))
            {
                return null;
            }
            // The checksum is computed only when asked; DownloadAsync asks for it so it can
            // compare local copies.
            var text = await SendAsync(HttpMethod.Get, "api/GetFileInfo", Query(("fileLink", serverFile), ("calcChecksum", calcChecksum.ToString())), null, cancellationToken).ConfigureAwait(false);
            // A JSON null reply gives null, which DownloadAsync also treats as a missing file.
            var info = JsonSerializer.Deserialize<UploadFileInfo>(text);
            return info?.ToCOM();
        }

        /// <summary>
        /// Local path, whether the file name was cut, whether a transfer took place: a local copy with
        /// the server's checksum is kept; another one is replaced, or with generateNameIfExists the
        /// file gets the next free numbered name. An empty server name or a file missing on the server
        /// gives (null, false, true).
        /// </summary>
        public async Task<Tuple<string, bool, bool>> DownloadAsync(string serverFile, string localFile = null, string saveDirectoryPath = null, bool generateNameIfExists = false, CancellationToken cancellationToken = default)
        {
            var fileInfo = await GetFileInfoAsync(serverFile, true, cancellationToken).ConfigureAwait(false);
            if (fileInfo == null)
            {
                return Tuple.Create<string, bool, bool>(null, false, true);
            }

            // Without a given folder, the folder is derived from the settings' primary images path
            // and temp path.
            var saveDirectory = saveDirectoryPath ?? PathHelper.PrimaryImagesDirectoryPath(Settings.PrimaryImagesDirectoryPath, Settings.TempPath);
            Directory.CreateDirectory(saveDirectory);
            var path = Path.Combine(saveDirectory, Utils.GetFileName(fileInfo, localFile, out var fileNameCut));
            var preName = Path.Combine(saveDirectory, Path.GetFileNameWithoutExtension(path));
            var ext = Path.GetExtension(path);
            // For example, if "photo.jpg" exists with another checksum and generateNameIfExists is
            // set, the loop tries "photo (1).jpg", then "photo (2).jpg", and so on, until it finds
            // a free name or a matching copy.
            for (var number = 1; File.Exists(path); number++)
            {
                var fi = new FileInfo(path);
                // A matching copy is returned as it is, and the third item, false, says no
                // transfer took place.
                if (Utils.IsMatchLocalCheckSum(fileInfo.Checksum, fileNameCut, fi.CalcMD5Hash()))
                    return Tuple.Create(path, fileNameCut, false);
                if (!generateNameIfExists)
                {
                    // Read-only is cleared first because downloaded files are left read-only
                    // below, and Delete would otherwise fail on them.
                    fi.IsReadOnly = false;
                    fi.Delete();
                    break;
                }
                path = $"{preName} ({number}){ext}";
            }

            // The whole file is buffered in memory before the local file is created, so a failed
            // request leaves no empty or partial file.
            await using (var stream = await DownloadStreamAsync(serverFile, cancellationToken).ConfigureAwait(false))
            await using (var file = File.Create(path))
                await stream.CopyToAsync(file, cancellationToken).ConfigureAwait(false);
            // The copy is left read-only; the loop above clears this flag before it replaces such
            // a file.
            File.SetAttributes(path, FileAttributes.ReadOnly);
            return Tuple.Create(path, fileNameCut, true);
        }

        /// <summary>
        /// The whole file in memory; a file missing on the server raises the service's answer.
        /// </summary>
        public async Task<Stream> DownloadStreamAsync(string serverFileName, CancellationToken cancellationToken = default)
        {
            // The response is disposed once its bytes are read; the returned MemoryStream does not
            // depend on it.
            using var response = await SendRawAsync(HttpMethod.Get, "api/DownloadFile", Query(("fileLink", serverFileName)), null, cancellationToken).ConfigureAwait(false);
            return new MemoryStream(await response.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false));
        }

        public Task DeleteFileAsync(string serverFile, CancellationToken cancellationToken = default)
        {
            return SendAsync(HttpMethod.Post, "api/DeleteFile", Query(("fileLink", serverFile)), null, cancellationToken);
        }

        public Task DeleteServerTempFilesAsync(TransferFileInfo fileInfo, CancellationToken cancellationToken = default)
        {
            // Temporary parts are identified by user prefix, checksum and file name; Query leaves
            // any null values out.
            return SendAsync(HttpMethod.Post, "api/DeleteTempFiles", Query(("filePrefix", Credentials?.UserName), ("fileChecksum", fileInfo.Checksum),
                ("fileName", Path.GetFileName(fileInfo.FileName))), null, cancellationToken);
        }

        /// <summary>
        /// Makes a draft file (DRAFTS\...) a stored one.
        /// </summary>
        public Task SaveFileAsync(string serverFile, CancellationToken cancellationToken = default)
        {
            return SendAsync(HttpMethod.Post, "api/SaveDraftFile", Query(("fileLink", serverFile), ("rewrite", "false")), null, cancellationToken);
        }

        public Task<string> DownloadHashAsync(string serverFile, string hashAlgOid, CancellationToken cancellationToken = default)
        {
            return GetFileHashAsync(serverFile, hashAlgOid, cancellationToken);
        }

        /// <summary>
        /// The hash of the file by the algorithm, as the service computes it.
        /// </summary>
        public async Task<string> GetFileHashAsync(string serverFile, string hashAlgOid, CancellationToken cancellationToken = default)
        {
            if (Utils.IsNullOrEmptyServerFile(serverFile))
            {
                return null;
            }
            var text = await SendAsync(HttpMethod.Get, "api/GetFileHash", Query(("fileLink", serverFile), ("hashAlgOid", hashAlgOid)), null, cancellationToken).ConfigureAwait(false);
            return JsonSerializer.Deserialize<string>(text);
        }

        private string FileInfoQuery(TransferFileInfo fileInfo)
        {
            // Backslashes become slashes so only the last name part is kept on any platform, for
            // example "C:\img\a.png" gives "a.png"; the trailing "&" lets callers append more
            // fields.
            return Query(("filePrefix", Credentials?.UserName), ("FileName", Path.GetFileName((fileInfo.FileName ?? "").Replace('\\', '/'))),
                ("Size", fileInfo.Size.ToString()), ("Checksum", fileInfo.Checksum)) + "&";
        }

        /// <summary>
        /// Pairs with a null value are skipped entirely and values are escaped (names are not); for
        /// example ("a","x y"),("b",null) gives "a=x%20y".
        /// </summary>
        private static string Query(params (string Name, string Value)[] values)
        {
            var parts = new List<string>();
            foreach (var (name, value) in values)
                if (value != null)
                    parts.Add(name + "=" + Uri.EscapeDataString(value));
            return string.Join("&", parts);
        }

        private async Task<string> SendAsync(HttpMethod method, string path, string query, HttpContent content, CancellationToken cancellationToken)
        {
            using var response = await SendRawAsync(method, path, query, content, cancellationToken).ConfigureAwait(false);
            return await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Calls the service with the basic credentials of its address; an answer other than success
        /// raises HttpRequestException with the service's text.
        /// </summary>
        private async Task<HttpResponseMessage> SendRawAsync(HttpMethod method, string path, string query, HttpContent content, CancellationToken cancellationToken)
        {
            var address = ConnectionParams.Address;
            // The credentials are removed from the URL and sent as a header instead; the trailing
            // slash is trimmed so the path joins with exactly one slash.
            var baseUri = new UriBuilder(address.Uri) { UserName = "", Password = "" }.Uri.ToString().TrimEnd('/');
            // The trailing "&" is trimmed, so an empty query leaves a bare "?", as in
            // "api/GetStorageType?".
            using var request = new HttpRequestMessage(method, baseUri + "/" + path + "?" + query.TrimEnd('&')) { Content = content };
            if (!string.IsNullOrEmpty(address.UserName))
            {
                // The user name and password are unescaped before encoding, and a null password
                // counts as empty.
                var credentials = Uri.UnescapeDataString(address.UserName) + ":" + Uri.UnescapeDataString(address.Password ?? "");
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
            }

            var response = await m_httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                // The error body is read before the response is disposed, so the service's text
                // can go into the message, for example "...: 404 File not found", with the status
                // kept in StatusCode.
                var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                response.Dispose();
                throw new HttpRequestException($"{ConnectionParams}: {(int)response.StatusCode} {text}", null, response.StatusCode);
            }
            return response;
        }

        public void Dispose()
        {
            // Only the HTTP client holds resources that need releasing.
            m_httpClient?.Dispose();
        }
    }
}
