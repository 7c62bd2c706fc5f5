/*
 * Talks to a remote upload service on behalf of the current user session: it uploads files whole,
 * in parts or from a stream, downloads them to a local folder or as a stream, fetches file hashes
 * and fills file sizes into a data table. Each file operation first calls GetServiceAsync, which
 * resolves ImagesSettings, builds connection parameters, registers certificate trust for the
 * storage address and creates an UploadService that the caller disposes when its call ends. The
 * settings are cached in session storage, partitioned by ClientId under the key "{DataBase}_{Id}",
 * and are loaded through the adapter when that entry is null. ClearCacheAsync overwrites that
 * entry with null. Most service failures are rewrapped as SoftException with a "#msg#" prefix.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.Images.FileLoader.Settings;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Meta.DomainObjects.Structure;
using Allabex.Services.Common.SslPolicy;
using Allabex.WebNext.Core.Cache;
using Allabex.Webservice.Client;
using Allabex.WebNext.Core.List;
using Allabex.Webservice.Lib.Documents;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Client;
using Allabex.WCF.UploadService.Common;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders
{
    public class ImageListProvider : IImageListProvider
    {
        /// <summary>
        /// Source of the image settings whenever the session cache holds none.
        /// </summary>
        private readonly ImagesListAdapter m_imagesListAdapter;

        /// <summary>
        /// Per-client store that keeps the cached ImagesSettings between calls.
        /// </summary>
        private readonly ISessionStorage m_sessionStorage;

        /// <summary>
        /// Used both to build connection parameters and to register trust for the storage address
        /// before each service is created.
        /// </summary>
        private readonly IServerCertificateValidator m_serverCertificateValidator;

        /// <summary>
        /// Buffer size of 65536 bytes passed to every UploadService this class creates.
        /// </summary>
        private const int INIT_BUFFER_SIZE = 1024 * 64;

        /// <summary>
        /// Captured once; its DataBase, Id and ClientId form the cache key and partition, and its
        /// Name is the fallback login.
        /// </summary>
        private readonly UserSession m_userSession;

        public ImageListProvider(ImagesListAdapter imagesListAdapter, ISessionStorage sessionStorage, IUserSessionAccessor userSessionAccessor, IServerCertificateValidator serverCertificateValidator)
        {
            m_imagesListAdapter = imagesListAdapter;
            m_sessionStorage = sessionStorage;
            m_serverCertificateValidator = serverCertificateValidator;
            // The session is read only here, so the instance stays bound to the user session that
            // existed at construction.
            m_userSession = userSessionAccessor.UserSession;
        }

        public async Task<ImagesSettings> GetUploadSettingsAsync(CancellationToken cancellationToken = default)
        {
            return await GetCachedSettingsAsync(cancellationToken);
        }

        public async Task ClearCacheAsync()
        {
            // Must build the same key as GetCachedSettingsAsync, or the cached entry would
            // survive.
            string key = $"{m_userSession.DataBase}_{m_userSession.Id}";
            await m_sessionStorage.PutAsync(m_userSession.ClientId, key, null);
        }

        public async Task<FileLink> UploadFilePartAsync(TransferFileInfo fileInfo, FilePartContent filePart, CancellationToken cancellationToken = default)
        {
            using UploadService service = await GetServiceAsync(cancellationToken);
            // Only the part starting at byte 0 first removes the server temp files for this file;
            // later parts skip that step.
            if (filePart.BeginByte == 0L)
            {
                service.DeleteServerTempFiles(fileInfo);
            }
            return await service.UploadFileContentAsync(fileInfo, filePart, renameExistedFileNames: true, hashExistedFile: false, cancellationToken: cancellationToken);
        }

        public async Task<string> UploadFileAsync(string filePath, CancellationToken cancellationToken = default)
        {
            // An empty or null path stops the call before any service is created.
            if (Utils.IsStringEmpty(filePath))
                throw new Exception("Не определен файл-источник для отправки его на сервис");
            using UploadService service = await GetServiceAsync(cancellationToken);
            string relFileName = filePath;
            // Only file names containing '%' are rewritten: apostrophes are removed and '%'
            // becomes "_prc_". The local file is moved to that name, so "C:\t\a%b'c.pdf" becomes
            // "C:\t\a_prc_bc.pdf" and the original path no longer exists afterwards.
            if (Path.GetFileName(filePath).Contains('%'))
            {
                relFileName = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).Replace("'", "").Replace("%", "_prc_"));
                await UtilsFile.MoveFileAsync(filePath, relFileName);
            }
            return await service.UploadFileAsync(relFileName, renameExistedFileNames: true, hashExistedFile: false, deleteFilesAfterError: false, cancellationToken: cancellationToken);
        }

        public async Task<string> UploadStreamAsync(TransferFileInfo fileInfo, Stream fileStream, CancellationToken cancellationToken = default)
        {
            using UploadService service = await GetServiceAsync(cancellationToken);
            return await service.UploadFileStreamAsync(fileInfo, fileStream, renameExistedFileNames: true, hashExistedFile: false, false, cancellationToken: cancellationToken);
        }

        public async Task<List<UploadFileInfo>> DownloadFilesAsync(string relFilePath, bool onlyInfo = false, CancellationToken cancellationToken = default)
        {
            // Wraps the single path in a one-element array and uses the overload without hashing
            // and with the default folder.
            return await DownloadFilesAsync(new[] { relFilePath }, onlyInfo, cancellationToken);
        }

        public async Task<List<UploadFileInfo>> DownloadFilesAsync(string[] relFilePaths, bool onlyInfo, CancellationToken cancellationToken = default)
        {
            return await DownloadFilesAsync(relFilePaths, onlyInfo, false, null, "", cancellationToken);
        }

        public async Task<List<UploadFileInfo>> DownloadFilesAsync(string[] relFilePaths, bool onlyInfo, bool getHash, string hashAlgOid, string relFolder = "", CancellationToken cancellationToken = default)
        {
            var urls = new List<UploadFileInfo>();
            // An empty relFolder falls back to the user's physical uploads folder, and the
            // returned URLs are built from the same folder.
            if (string.IsNullOrEmpty(relFolder))
                relFolder = PathProvider.UserRelPhysicalUploads(m_userSession);
            string virtFolder = PathProvider.RealServerAddress(m_userSession) + relFolder;
            // One service instance serves every path in the loop.
            using var service = await GetServiceAsync(cancellationToken);
            foreach (string relFilePath in relFilePaths)
            {
                try
                {
                    // Empty entries are skipped silently and add no result.
                    if (Utils.IsStringEmpty(relFilePath))
                        continue;
                    TransferFileInfo fileInfo = null;
                    // Any lookup exception is swallowed, so it is handled the same way as a
                    // missing file.
                    try
                    {
                        fileInfo = await service.GetFileInfoAsync(relFilePath);
                    }
                    catch
                    {
                    }
                    if (fileInfo == null || fileInfo.FileName == null)
                    {
                        // In onlyInfo mode a missing file is simply left out. Otherwise the
                        // exception reaches the outer catch and ends the whole call, and the
                        // results gathered so far are discarded.
                        if (onlyInfo)
                            continue;
                        throw new Exception("Не найден файл");
                    }
                    var fileName = Path.GetFileName(fileInfo.FileName);
                    // Drops everything up to the first '_' and keeps at most the last 99
                    // characters. For example, "123_report.pdf" (ind 3, 14-3=11) becomes
                    // "report.pdf". A name with no '_' and at most 99 characters, or one ending in
                    // '_', is left unchanged.
                    int ind = fileName.IndexOf('_');
                    if (fileName.Length - ind > 100)
                        ind = fileName.Length - 100;
                    if (ind >= 0 && ind < fileName.Length - 1)
                        fileName = fileName[(ind + 1)..];
                    fileInfo.FileName = fileName;
                    // Applies the same '%' and apostrophe rewrite as UploadFileAsync, then removes
                    // every dot except the last, so "my.rep%t.pdf" becomes "myrep_prc_t.pdf".
                    string relFileNameWithExtention = fileInfo.FileName.Replace("'", "").Replace("%", "_prc_");
                    int i = relFileNameWithExtention.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
                    if (i > -1)
                        relFileNameWithExtention = relFileNameWithExtention[..i].Replace(".", "") + "." + relFileNameWithExtention[(i + 1)..];
                    string downloadedFileName = null;
                    // Only when onlyInfo is false is a local file written, in the physical folder
                    // that matches relFolder; FilePath stays null in onlyInfo mode.
                    if (!onlyInfo)
                    {
                        string phisicalPath = PathProvider.MapPhysical(relFolder);
                        downloadedFileName = Path.Combine(phisicalPath, relFileNameWithExtention);
                        // With getHash set, the local file receives the hash text from the service
                        // instead of the file content.
                        if (getHash)
                        {
                            await File.WriteAllTextAsync(downloadedFileName, await service.GetFileHashAsync(relFilePath, hashAlgOid), cancellationToken);
                        }
                        else
                        {
                            // The download is asked to suppress its own error, so a false return
                            // is turned into an exception here.
                            if (!await service.DownloadFileAsync(relFilePath, downloadedFileName, supressError: true, cancellationToken: cancellationToken))
                                throw new Exception("[service.DownloadFile()]");
                        }
                    }
                    var uploadFileInfo = new UploadFileInfo
                    {
                        FileInfo = fileInfo,
                        Url = virtFolder + "/" + relFileNameWithExtention,
                        FilePath = downloadedFileName,
                        RelFilePath = relFilePath
                    };
                    urls.Add(uploadFileInfo);
                    fileInfo = null;
                    downloadedFileName = null;
                }
                catch (Exception ex)
                {
                    // A failure on any path aborts the whole call with a SoftException naming the
                    // service address and the path.
                    throw new SoftException($@"#msg#Не удалось скачать с сервиса [{service.ConnectionParams.Address}] файл [{relFilePath}]. {ex.Message}");
                }
            }
            return urls;
        }

        public async Task UpdateSizeAsync(DocumentEditOutcome outcome, CancellationToken cancellationToken = default)
        {
            // Returns without touching the service when there is no data, no table or no row.
            if (outcome?.Data == null || outcome.Data.Tables.Count == 0 || outcome.Data.Tables[0].Rows.Count == 0)
                return;
            DataRowCollection rows = outcome.Data.Tables[0].Rows;
            using var service = await GetServiceAsync(cancellationToken);
            // Rows of the first table are updated in place and need a "path" and a "size" column.
            foreach (DataRow row in rows)
            {
                string path = row["path"].ToString();
                if (path == null)
                    continue;
                try
                {
                    TransferFileInfo info = await service.GetFileInfoAsync(path);
                    // A null info yields a size of 0, and any lookup failure also writes 0.
                    row["size"] = info?.Size ?? 0L;
                }
                catch
                {
                    row["size"] = 0;
                }
            }
        }

        public async Task<Tuple<Stream, TransferFileInfo>> DownloadFileAsync(string relFilePath, bool supressError = false, CancellationToken cancellationToken = default)
        {
            TransferFileInfo transferFileInfo = null;
            if (Utils.IsStringEmpty(relFilePath))
            {
                // An empty path returns null itself, not a tuple with null parts.
                return null;
            }
            using var service = await GetServiceAsync(cancellationToken);
            try
            {
                // A path of the form "x*y" downloads only "y"; any other number of '*' characters
                // uses the whole string.
                string[] paths = relFilePath.Split('*');
                string downloadFilePath = paths.Length == 2 ? paths[1] : relFilePath;
                try
                {
                    // Lookup exceptions are swallowed, so they surface below as "file not found".
                    transferFileInfo = await service.GetFileInfoAsync(downloadFilePath);
                }
                catch
                {
                }
                if (transferFileInfo == null)
                {
                    throw new Exception("Не найден файл");
                }
                var stream = service.DownloadFileStream(downloadFilePath);
                if (stream == null)
                {
                    throw new Exception("[service.DownloadFile()]");
                }
                // The caller receives the stream along with the file info.
                return new Tuple<Stream, TransferFileInfo>(stream, transferFileInfo);
            }
            catch (Exception ex)
            {
                // With supressError set, the result is a tuple with a null stream and whatever
                // info was found before the failure, which may itself be null.
                if (!supressError)
                {
                    throw new SoftException("#msg#Не удалось скачать с сервиса файл [" + relFilePath + "].\n----\n" + ex.Message);
                }
                return new Tuple<Stream, TransferFileInfo>(null, transferFileInfo);
            }
        }

        public async Task<Tuple<string, TransferFileInfo>> GetFileHashAsync(string relFilePath, string hashAlgOid, CancellationToken cancellationToken = default)
        {
            TransferFileInfo transferFileInfo = null;
            if (Utils.IsStringEmpty(relFilePath))
            {
                // An empty path throws FileNotFoundException before any service is created.
                throw new FileNotFoundException("Empty Filename");
            }
            using var service = await GetServiceAsync(cancellationToken);
            bool rethrow = false;
            try
            {
                try
                {
                    transferFileInfo = await service.GetFileInfoAsync(relFilePath);
                }
                catch
                {
                }
                if (transferFileInfo == null)
                {
                    throw new Exception("Не найден файл");
                }
                // A zero-size file is marked with rethrow, so its ArgumentException escapes
                // unwrapped while every other failure becomes a SoftException.
                if (transferFileInfo.Size < 1L)
                {
                    rethrow = true; throw new ArgumentException("data");
                }
                string hash = await service.GetFileHashAsync(relFilePath, hashAlgOid);
                // A null hash counts as a failure and is wrapped below.
                if (hash == null)
                {
                    throw new Exception($"[service.GetFileHash({relFilePath},{hashAlgOid})]");
                }
                return new Tuple<string, TransferFileInfo>(hash, transferFileInfo);
            }
            catch (Exception ex)
            {
                if (rethrow)
                    throw;
                throw new SoftException($"#msg#Не удалось получить с сервиса [{service.ConnectionParams.Address}] хэш файла [{relFilePath}] по алгоритму [{hashAlgOid}]. {ex.Message}");
            }
        }

        private async Task<Tuple<ImagesSettings, ConnectionParams>> GetSettingsAsync(CancellationToken cancellationToken = default)
        {
            var deepCopy = await GetCachedSettingsAsync(cancellationToken);
            // When the settings have no login, the session user's Name is used instead.
            deepCopy.WsAuthLogin = !string.IsNullOrEmpty(deepCopy.WsAuthLogin) ? deepCopy.WsAuthLogin : m_userSession?.Name;
            var serviceParams = ServiceUtils.GetServiceConnectionParams(m_serverCertificateValidator, deepCopy.StorageAddress);
            // Credentials go on the address only when both the login and the password are
            // non-empty.
            if (!string.IsNullOrEmpty(deepCopy.WsAuthPassw) && !string.IsNullOrEmpty(deepCopy.WsAuthLogin))
            {
                serviceParams.Address.UserName = deepCopy.WsAuthLogin;
                serviceParams.Address.Password = deepCopy.WsAuthPassw;
            }
            return new Tuple<ImagesSettings, ConnectionParams>(deepCopy, serviceParams);
        }

        private async Task<ImagesSettings> GetCachedSettingsAsync(CancellationToken cancellationToken = default)
        {
            // For example, DataBase "main" and Id 7 give the key "main_7", stored within the
            // ClientId partition.
            string key = $"{m_userSession.DataBase}_{m_userSession.Id}";
            var imageSettings = await m_sessionStorage.GetAsync<ImagesSettings>(m_userSession.ClientId, key, cancellationToken);
            // On a miss the settings are loaded through the adapter via DomainProxy and written
            // back, so later calls in the same session reuse them.
            if (imageSettings == null)
            {
                CommandArguments args = CoreManager.CreateCommandArguments(m_userSession);
                imageSettings = (await DomainProxy.ExecuteAsync<Result<ImagesSettings>>(() => m_imagesListAdapter.GetSettingsAsync(args, null, true, cancellationToken), cancellationToken)).Value;
                await m_sessionStorage.PutAsync(m_userSession.ClientId, key, imageSettings);
            }
            return imageSettings;
        }

        private async Task<UploadService> GetServiceAsync(CancellationToken cancellationToken = default)
        {
            // Settings are resolved again on every call, so a cleared cache takes effect for the
            // next service created.
            var (settings, serviceParams) = await GetSettingsAsync(cancellationToken);
            // Trust for the storage address is registered, with the host and authenticity checks
            // taken from the settings, before the service is built.
            m_serverCertificateValidator.AddTrustServerCertificate(settings.StorageAddress, checkRemoteCertificateHost: settings.CheckRemoteCertificateHost, checkRemoteCertificateAuthenticity: settings.CheckRemoteCertificateAuthenticity);
            // The credential user name comes from the settings' UserPrefix, separately from the
            // address login and password.
            return new UploadService(serviceParams, INIT_BUFFER_SIZE) { Credentials = new CredentialInfo { UserName = settings.UserPrefix } };
        }
    }
}
