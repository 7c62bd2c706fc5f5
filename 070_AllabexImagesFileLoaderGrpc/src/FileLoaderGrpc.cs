/*
 * Connects the image file-loader contract to a file storage client, covering upload, lookup and
 * download of stored files. One of the Initialize overloads must run first: it stores the
 * settings, registers the storage address with the certificate validator and gives the shared
 * storage client the address, schema, token and temp folder that later calls read. Uploads check
 * size and extension limits against those settings, then pass the path or stream to the client and
 * return the server-side name. Downloads look the file up, choose a local name, reuse or replace a
 * copy already on disk, then stream the content into the save folder and mark it read-only.
 */
using System.IO;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using Allabex.Images.FileLoader.Exceptions;
using System.Threading;
using Allabex.Images.FileLoader.Settings;
using storageCommon = Storage.Common;
using Storage.Common;
using FileInfo = System.IO.FileInfo;
using Allabex.WCF.Common;
using Allabex.StorageService.Client;
using Allabex.IdentityModel;
using Allabex.StorageService.Client.ClientFactory;
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Services.Common.SslPolicy;
using Allabex.Images.FileLoader.Imports;
using Allabex.WCF.UploadService.Common;
using Allabex.WCF.UploadService.Client;
using System.Runtime.CompilerServices;
using Allabex.StorageService.Client.Configuration;
using Allabex.Images.FileLoader.FilesUtilities;

namespace Allabex.Images.FileLoader.Grpc
{
    /// <summary>
    /// Reports StorageTypes.Grpc as its storage type; members that read Settings or the client
    /// settings need Initialize to have run first.
    /// </summary>
    public class FileLoaderGrpc : IFileLoader<GrpcStorageImagesSettings>
    {
        private readonly ILogger<FileLoaderGrpc> m_logger;
        /// <summary>
        /// Shared with the caller that supplies it; Initialize replaces its
        /// FileStorageClientSettings, and StorageExistsAsync and DownloadAsync read them back.
        /// </summary>
        private readonly FileStorageClient m_fileStorageClient;
        private readonly IDelegationTokenGenerator m_delegationTokenGenerator;
        private readonly IServerCertificateValidator m_serverCertificateValidator;
        private readonly StorageGrpcClientFactory m_storageGrpcClientFactory;
        public ImagesSettings Settings { get; set; }

        public StorageTypes StorageType => StorageTypes.Grpc;

        public string StorageAddress { get; set; }

        public ConnectionParams ConnectionParams { get; set; }

        public CredentialInfo Credentials { get; set; }

        #region Events
        public event System.EventHandler<FileTransferProgressEventArgs> TransferFileProgress;
        #endregion

        public FileLoaderGrpc(StorageGrpcClientFactory factory, FileStorageClient fileStorageClient, IDelegationTokenGenerator delegationTokenGenerator, IServerCertificateValidator serverCertificateValidator, ILoggerFactory loggerFactory)
        {
            m_fileStorageClient = fileStorageClient;
            m_delegationTokenGenerator = delegationTokenGenerator;
            m_serverCertificateValidator = serverCertificateValidator;
            m_logger = loggerFactory.CreateLogger<FileLoaderGrpc>();
            m_storageGrpcClientFactory = factory;
        }

        /// <summary>
        /// Passes GrpcStorageImagesSettings on to the typed overload; settings of any other runtime
        /// type throw ImgStorageConfiguringException.
        /// </summary>
        public void Initialize(ImagesSettings imagesSettings)
        {
            if (imagesSettings is GrpcStorageImagesSettings grpcSettings)
            {
                Initialize(grpcSettings);
                return;
            }
            throw new ImgStorageConfiguringException($"Неверный тип настроек для файлового хранилища: {imagesSettings.GetType()}");
        }

        public void Initialize(GrpcStorageImagesSettings settings)
        {
            // Settings must be set before the initializer below, because TempFileLocation is built
            // from Settings rather than from the parameter.
            Settings = settings;
            StorageAddress = settings.StorageAddress;
            m_serverCertificateValidator.AddTrustServerCertificates(StorageAddress);
            var clientSettings = new FileStorageClientSettings
            {
                Address = settings.StorageAddress,
                Schema = settings.Schema,
                TempFileLocation = PathHelper.PrimaryImagesDirectoryPath(Settings.PrimaryImagesDirectoryPath, Settings.TempPath),
                Token = settings.AccessToken
            };

            // A whole new settings object is assigned, so calling Initialize again reconfigures
            // the same client.
            m_fileStorageClient.FileStorageClientSettings = clientSettings;
        }

        /// <summary>
        /// Performs no limit check; the result is the name the storage client assigns on the
        /// server.
        /// </summary>
        public async Task<string> UploadAsync(string localFile, CancellationToken cancellationToken = default)
        {
            var fileServerName = await m_fileStorageClient.UploadAsync(localFile, cancellationToken: cancellationToken);
            return fileServerName;
        }

        public async Task<string> UploadAsync(string localFile, bool checkExtension, bool draft, CancellationToken cancellationToken = default)
        {
            // Checks the local file against the limits in Settings before uploading, so Initialize
            // must already have set Settings.
            Utils.CheckLimits(localFile, checkExtension, Settings, out FileInfo fi);

            var fileServerName = await m_fileStorageClient.UploadAsync(localFile, cancellationToken: cancellationToken);

            return fileServerName;
        }

        public Task<FileLink> UploadFileContentAsync(TransferFileInfo fileInfo, FilePartContent filePart, CancellationToken cancellationToken = default)
        {
            // Calls the full overload with checkExtension, rewrite and draft all false.
            return UploadFileContentAsync(fileInfo, filePart, false, false, false, cancellationToken);
        }

        public async Task<FileLink> UploadFileContentAsync(TransferFileInfo fileInfo, FilePartContent filePart, bool checkExtension, bool rewrite = false, bool draft = false, CancellationToken cancellationToken = default)
        {
            // The check uses the size stated in fileInfo, not one read from disk; a failed check
            // returns null rather than throwing, so callers must test for null.
            var limitIsOk = Utils.CheckLimits(fileInfo.FileName, fileInfo.Size, checkExtension, Settings);
            if (!limitIsOk)
                return null;

            string fileServerName = await m_fileStorageClient.UploadAsync(fileInfo.FileName, cancellationToken: cancellationToken);

            // Only FileName is filled in on the returned link.
            return new FileLink()
            {
                FileName = fileServerName
            };
        }

        public Task<string> UploadFileStreamAsync(TransferFileInfo fileInfo, Stream fileStream, CancellationToken cancellationToken)
        {
            // Calls the full overload with all four flags false; unlike the other overloads, the
            // token here has no default.
            return UploadFileStreamAsync(fileInfo, fileStream, false, false, false, false, cancellationToken);
        }

        public async Task<string> UploadFileStreamAsync(TransferFileInfo fileInfo, Stream fileStream, bool checkExtension, bool rewrite = false, bool zip = false, bool draft = false, CancellationToken cancellationToken = default)
        {
            var limitIsOk = Utils.CheckLimits(fileInfo.FileName, fileInfo.Size, checkExtension, Settings);
            if (!limitIsOk)
                return null;

            // The stream is read by the client but never disposed here, so the caller keeps
            // ownership of it.
            string fileServerName = await m_fileStorageClient.UploadAsync(fileStream, fileInfo.FileName, cancellationToken: cancellationToken);

            return fileServerName;
        }

        /// <summary>
        /// Makes no network call: the result is true only when both Schema and Token from
        /// Initialize are non-empty.
        /// </summary>
        public Task<bool> StorageExistsAsync(CancellationToken cancellationToken = default)
        {
            return Task.FromResult(!string.IsNullOrEmpty(m_fileStorageClient.FileStorageClientSettings.Schema) &&
                                    !string.IsNullOrEmpty(m_fileStorageClient.FileStorageClientSettings.Token));
        }

        /// <summary>
        /// An empty or null server name returns null without querying storage; otherwise the file
        /// is found with FindAsync and its hash becomes Checksum, which DownloadAsync compares
        /// against local copies.
        /// </summary>
        public async Task<TransferFileInfo> GetFileInfoAsync(string serverFile, bool calcChecksum, CancellationToken cancellationToken = default)
        {
            if (Utils.IsNullOrEmptyServerFile(serverFile))
            {
                return null;
            }
            var search = await m_fileStorageClient.FindAsync(serverFile, cancellationToken);
            if (!search.Files.Any())
            {
                m_logger.LogError($"Запрашиваемый файл \"{serverFile}\" отсутствует");
                return null;
            }

            // When the search matches several files, only the first one is used.
            var file = search.Files[0];
            return await Task.FromResult(new TransferFileInfo()
            {
                FileName = file.FileInfo.Name,
                Size = file.FileInfo.Size,
                Checksum = file.FileInfo.Hash
            });
        }

        /// <summary>
        /// Returns (local path, name-was-shortened flag, content-was-downloaded flag); a bad server
        /// name or a missing file gives (null, false, true).
        /// </summary>
        public async Task<Tuple<string, bool, bool>> DownloadAsync(string serverFile, string localFile = null, string saveDirectoryPath = null, bool generateNameIfExists = false, CancellationToken cancellationToken = default)
        {
            bool downloaded = true;
            if (Utils.IsNullOrEmptyServerFile(serverFile))
            {
                return Tuple.Create<string, bool, bool>(null, false, true);
            }
            var fileInfo = await GetFileInfoAsync(serverFile, true, cancellationToken);
            if (fileInfo == null || string.IsNullOrEmpty(fileInfo.FileName))
            {
                m_logger.LogError($"Запрашиваемый файл \"{serverFile}\" отсутствует");
                return Tuple.Create<string, bool, bool>(null, false, true);
            }

            // A null saveDirectoryPath falls back to TempFileLocation, set in Initialize.
            var saveDirectory = saveDirectoryPath ?? m_fileStorageClient.FileStorageClientSettings.TempFileLocation;

            bool fileNameCut;
            // Utils.GetFileName builds the local name from the server info and the requested name,
            // and reports through fileNameCut whether it shortened it; the flag feeds the checksum
            // match and the returned tuple.
            localFile = Utils.GetFileName(fileInfo, localFile, out fileNameCut);
            localFile = Path.Combine(saveDirectory, localFile);

            var ext = Path.GetExtension(localFile);
            // Example: "/tmp/scan.pdf" gives ext ".pdf" and preName "/tmp/scan", the base for
            // numbered names.
            var preName = localFile.Substring(0, localFile.Length - ext.Length);
            var fileNumberSuffix = 1;

            // For each existing candidate: a matching checksum reuses it without downloading, a
            // hashing IOException moves on to numbered names, and otherwise the file is deleted
            // unless generateNameIfExists asks for numbering.
            while (File.Exists(localFile))
            {
                var fi = new FileInfo(localFile);
                try
                {
                    if (Utils.IsMatchLocalCheckSum(fileInfo.Checksum, fileNameCut, fi.CalcMD5Hash()))
                    {
                        downloaded = false;
                        break;
                    }
                }
                catch (IOException)
                {
                    // Once set here, the flag stays true for the rest of the loop, so later
                    // candidates are numbered instead of deleted.
                    generateNameIfExists = true;
                    downloaded = true;
                    // NOP
                    // если файл "залочил" кто-то, например полнотекстовая индексация, просто скачиваем под другим именем
                }

                if (!generateNameIfExists)
                {
                    // Copies written by this method are marked ReadOnly at the end, so the flag is
                    // cleared before the delete.
                    fi.IsReadOnly = false;
                    fi.Delete();
                    break;
                }

                // Numbered names run from "(1)" up to "(32768)"; past that the method gives up
                // with an IOException instead of looping on.
                if (fileNumberSuffix > 32767)
                {
                    throw new IOException($"File \"{preName}{ext}\" already exists ");
                }

                // The suffix is added to the name without its extension as the storage client
                // numbers the copies it downloads: "scan.pdf", "scan(1).pdf", "scan(2).pdf" and so on.
                localFile = $"{preName}({fileNumberSuffix++}){ext}";
            }

            // A checksum match returns the path of the existing copy with downloaded false, and no
            // content is read from storage.
            if (!downloaded)
                return Tuple.Create(localFile, fileNameCut, false);

           // The file is written to the localFile worked out above, so a chosen or numbered name is
           // the path the caller gets.
           Directory.CreateDirectory(saveDirectory);
           // Both streams are disposed by the using blocks after the copy, whether it completes or
           // throws.
           using (var serverStream = await m_fileStorageClient.DownloadStreamAsync(serverFile, cancellationToken))
           using (var localStream = File.Create(localFile))
           {
               // 81920 is the buffer size in bytes for each read and write of the copy.
               await serverStream.CopyToAsync(localStream, 81920, cancellationToken);
           }
           string fileNameFromServer = localFile;

            // SetAttributes replaces all attributes with ReadOnly; this is the flag the loop above
            // clears before it deletes a stale copy.
            if (File.Exists(fileNameFromServer))
            {
                File.SetAttributes(fileNameFromServer, FileAttributes.ReadOnly);
            }

            return Tuple.Create(fileNameFromServer, fileNameCut, true);
        }

        /// <summary>
        /// Hands back the client's download stream directly, so disposing it falls to the caller.
        /// </summary>
        public Task<Stream> DownloadStreamAsync(string serverFileName, CancellationToken cancellationToken = default)
        {
            return Utils.IsNullOrEmptyServerFile(serverFileName) ? null : m_fileStorageClient.DownloadStreamAsync(serverFileName, cancellationToken);

        }

        public Task DeleteFileAsync(string serverFile, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        public Task DeleteServerTempFilesAsync(TransferFileInfo fileInfo, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        public Task SaveFileAsync(string serverFile, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// An empty server name or a missing file gives null, as in GetFileHashAsync.
        /// </summary>
        public async Task<string> DownloadHashAsync(string serverFile, string hashAlgOid, CancellationToken cancellationToken = default)
        {
            if (Utils.IsNullOrEmptyServerFile(serverFile))
            {
                return null;
            }

            var fileInfo = await GetFileInfoAsync(serverFile, true, cancellationToken).ConfigureAwait(false);
            if (fileInfo == null || string.IsNullOrEmpty(fileInfo.FileName))
            {
                m_logger.LogError($"Запрашиваемый файл \"{serverFile}\" отсутствует");
                return null;
            }
            // Hash files are cached in a "hash" subfolder of the primary images directory worked
            // out from Settings.
            var saveDirectory = Path.Combine(PathHelper.PrimaryImagesDirectoryPath(Settings.PrimaryImagesDirectoryPath, Settings.TempPath), "hash");

            // Only the name from GetFileName is used here; whether it was shortened is discarded.
            var localFileName = Path.Combine(saveDirectory, Utils.GetFileName(fileInfo, null, out _));
            if (File.Exists(localFileName))
            {
                var fi = new FileInfo(localFileName);
                fi.IsReadOnly = false;
                // The earlier copy with the same name is removed, with read-only cleared first, so
                // a new one can take its place.
                fi.Delete();
            }

            //Чистим директорию для того, чтобы уложиться в размер кеша
            PathHelper.PrepareImagesDirectory(saveDirectory, fileInfo.Size, out Dictionary<string, Exception> errors);

            // Files that could not be removed while making room are reported one log entry at a
            // time, keyed by file name.
            if (errors.Any())
            {
                foreach (var error in errors)
                {
                    m_logger.LogError($"Ошибка при удалении файла {error.Key} из директории кэша первичных документов", error);
                }
            }

            return string.Empty;

        }

        /// <summary>
        /// An empty name or a file not found in storage returns null, and GetFileInfoAsync logs the
        /// missing file as well.
        /// </summary>
        public async Task<string> GetFileHashAsync(string serverFile, string hashAlgOid, CancellationToken cancellationToken = default)
        {
            if (Utils.IsNullOrEmptyServerFile(serverFile))
            {
                return null;
            }

            var fileInfo = await GetFileInfoAsync(serverFile, true, cancellationToken).ConfigureAwait(false);
            if (fileInfo == null || string.IsNullOrEmpty(fileInfo.FileName))
            {
                m_logger.LogError($"Запрашиваемый файл \"{serverFile}\" отсутствует");
                return null;
            }

            return string.Empty;
        }

        public void Dispose()
        {

        }
    }
}
