/*
 * Serves a user's stored files. Each operation resolves a file loader for the session's data
 * source, then uploads whole files, streams or chunks, or downloads files into the common physical
 * uploads folder and returns them as file action results, zipping several at once. Document lists
 * come from the images-list service: each row's storage path is put in the per-client cache under
 * the row's link and then removed from the table, so later downloads and size lookups go from link
 * to path through that cache. Full downloads can add certificate info to a file or convert Excel
 * and Word formats to PDF before the result is built. Several operations log their failures
 * through the error manager and then rethrow them, or wrap them as soft exceptions.
 */
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Images;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Exceptions;
using Allabex.Core.Web;
using Allabex.ErrorManager.Client;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;
using Allabex.ImageDrawing.Abstract;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;
using Allabex.WCF.UploadService.Common;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Extensions;
using Allabex.WebNext.Core.Services.FileServices;
using Allabex.WebNext.Reports.Dto;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.Core.WebNext.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders
{
    using PreviewPrimaryImage = Allabex.Core.WebNext.Models.PreviewPrimaryImage;

    public class ImagesListProvider : IImagesListProvider
    {
        private readonly IImagesReportProvider m_imagesReportProvider;
        private readonly IProxy<ImagesListAdapter> m_imagesListProxy;
        private readonly ICacheStorage m_cacheStorage;
        private readonly ImagesLoaderInitializer m_imagesLoaderInitializer;
        private readonly IImageScanProcessor m_imageScanProcessor;
        private readonly Func<ValidatorParameters, BaseImageScanValidator> m_validatorFactory;
        private readonly IReportConverter m_reportConverter;
        private readonly IReportCertProcessor m_reportCertProcessor;
        private readonly IPdfService m_pdfService;
        /// <summary>
        /// Taken from the accessor once, at construction. Its ClientId scopes every cache read and
        /// write, so a link cached for one client is not seen by another.
        /// </summary>
        private readonly UserSession m_userSession;
        /// <summary>
        /// Null when there is no session. It selects the file loader and builds the command
        /// arguments sent to the images-list service.
        /// </summary>
        private readonly DataSource m_dataSource;
        private readonly ILogger<ImagesListProvider> m_logger;

        /// <summary>
        /// Name of the column that holds the storage path in the first table of a loaded outcome.
        /// GetOutcome caches the column's values and then removes it.
        /// </summary>
        private const string PATH = "path";
        /// <summary>
        /// Name of the column that holds a row's link. Links are the cache keys that lead back to
        /// storage paths.
        /// </summary>
        private const string LINK = "link";

        public ImagesListProvider(
            IImagesReportProvider imagesReportProvider,
            IProxy<ImagesListAdapter> imagesListProxy,
            ICacheStorage cacheStorage,
            ImagesLoaderInitializer imagesLoaderInitializer,
            IReportConverter reportConverter,
            IReportCertProcessor reportCertProcessor,
            ILogger<ImagesListProvider> logger,
            IUserSessionAccessor userSessionAccessor,
            IPdfService pdfService,
            IImageScanProcessor imageScanProcessor = null,
            Func<ValidatorParameters, BaseImageScanValidator> validatorFactory = null
            )
        {
            // The image scan processor and validator factory are optional and default to null.
            // They are stored as given.
            m_imagesReportProvider = imagesReportProvider;
            m_imagesListProxy = imagesListProxy;
            m_cacheStorage = cacheStorage;
            m_imagesLoaderInitializer = imagesLoaderInitializer;
            m_reportConverter = reportConverter;
            m_reportCertProcessor = reportCertProcessor;
            m_userSession = userSessionAccessor.UserSession;
            m_dataSource = m_userSession?.DataSource;
            m_pdfService = pdfService;
            m_logger = logger;
            m_imageScanProcessor = imageScanProcessor;
            m_validatorFactory = validatorFactory;
        }

        /// <summary>
        /// Downloads each path one at a time. One file is returned as it is, with a MIME type taken
        /// from its extension. Several files are packed into a zip archive, which is deleted once
        /// it has been sent. An empty list fails when the first element is read, and that error is
        /// logged and rethrown like any other.
        /// </summary>
        public async Task<IActionResult> BatchSaveAsync(List<string> relFilePaths, CancellationToken cancellationToken = default)
        {
            try
            {
                var physicalPaths = new List<string>();
                var originalNames = new Dictionary<string, string>();
                foreach (var filePath in relFilePaths)
                {
                    if (string.IsNullOrEmpty(filePath))
                    {
                        // An empty entry aborts the whole batch rather than being skipped.
                        throw new FileNotFoundException("Файл не найден");
                    }
                    var infos = await DownloadFilesAsync(new[] { filePath }, cancellationToken: cancellationToken);
                    var fileInfo = infos.Count > 0 ? infos[0]?.FileInfo : null;
                    if (fileInfo?.FileName == null)
                    {
                        throw new FileLoadException("Ошибка при скачивании файла");
                    }
                    var downloadedPath = infos[0].FilePath;
                    // With more than one file, each download gets a GUID name straight away. Two
                    // storage paths with the same final file name would otherwise land on the same
                    // local name, and the later download would overwrite the earlier file before
                    // zipping. The real name is kept in originalNames.
                    if (relFilePaths.Count > 1)
                    {
                        var uniquePath = Path.Combine(Path.GetDirectoryName(downloadedPath), Guid.NewGuid().ToString() + Path.GetExtension(downloadedPath));
                        File.Move(downloadedPath, uniquePath);
                        originalNames[uniquePath] = Path.GetFileName(downloadedPath);
                        downloadedPath = uniquePath;
                    }
                    physicalPaths.Add(downloadedPath);
                }
                if (physicalPaths.Count > 1)
                {
                    var directoryPath = Path.GetDirectoryName(physicalPaths[0]);
                    var tempDirectoryName = Guid.NewGuid().ToString();
                    var tempDirectoryPath = Path.Combine(directoryPath, tempDirectoryName);
                    if (!Directory.Exists(tempDirectoryPath))
                    {
                        Directory.CreateDirectory(tempDirectoryPath);
                    }
                    foreach (var physicalPath in physicalPaths)
                    {
                        if (!File.Exists(physicalPath))
                        {
                            continue;
                        }
                        var fileName = originalNames.TryGetValue(physicalPath, out var originalName) ? originalName : Path.GetFileName(physicalPath);
                        var targetPath = Path.Combine(tempDirectoryPath, fileName);
                        var postfix = 1;
                        // Clashing names inside the archive get a counter. For example, two files
                        // named scan.pdf become scan.pdf and scan_1.pdf, and a third becomes
                        // scan_2.pdf.
                        while (File.Exists(targetPath))
                        {
                            targetPath = Path.Combine(tempDirectoryPath, $"{Path.GetFileNameWithoutExtension(fileName)}_{postfix}{Path.GetExtension(fileName)}");
                            postfix++;
                        }
                        File.Move(physicalPath, targetPath);
                    }
                    var archiveName = tempDirectoryName + ".zip";
                    var archivePath = Path.Combine(directoryPath, archiveName);
                    // includeBaseDirectory false puts the files at the root of the archive, not
                    // inside a GUID folder.
                    ZipFile.CreateFromDirectory(tempDirectoryPath, archivePath, CompressionLevel.Optimal, includeBaseDirectory: false);
                    Allabex.Core.Utils.PathHelper.DeleteDirectory(tempDirectoryPath);
                    if (Directory.Exists(tempDirectoryPath))
                    {
                        Directory.Delete(tempDirectoryPath);
                    }
                    var fileResult = GetFileActionResult(archivePath, MimeTypes.GetMimeType2(".zip"));
                    fileResult.DeleteFileAfterTransfer = true;
                    return fileResult;
                }
                var extension = Path.GetExtension(physicalPaths[0]);
                var mime = MimeTypes.GetMimeType2(extension);
                return GetFileActionResult(physicalPaths[0], mime);
            }
            catch (Exception ex)
            {
                await ErrorManager.LogError(m_logger, m_userSession, ex, "UploadService Error");
                throw;
            }
        }

        /// <summary>
        /// Resolved again for each call from the session's data source, so no loader is held
        /// between operations.
        /// </summary>
        private async Task<IFileLoader> GetFileLoaderAsync(CancellationToken cancellationToken)
        {
            return await m_imagesLoaderInitializer
                            .ResolveFileLoaderAsync(m_dataSource, cancellationToken)
                            .ConfigureAwait(false);
        }

        public async Task<ImagesSettings> GetSettingsAsync(CancellationToken cancellationToken)
        {
            return (await GetFileLoaderAsync(cancellationToken)).Settings;
        }

        /// <summary>
        /// Returns the storage hash of a file together with its info. Files that cannot be found or
        /// have no content are refused.
        /// </summary>
        public async Task<Tuple<string, TransferFileInfo>> GetFileHashAsync(
            string relFilePath,
            string hashAlgOid,
            CancellationToken cancellationToken = default)
        {
            if (Utils.IsStringEmpty(relFilePath))
            {
                throw new FileNotFoundException("Empty Filename");
            }

            TransferFileInfo tfi = null;
            bool rethrow = false;
            // Resolved outside the try, so a failure to get the loader propagates as it is rather
            // than as a soft exception.
            var fileLoader = await GetFileLoaderAsync(cancellationToken);
            try
            {
                try
                {
                    tfi = await fileLoader.GetFileInfoAsync(relFilePath, calcChecksum: false, cancellationToken: cancellationToken);
                }
                catch { }
                if (tfi == null)
                {
                    throw new Exception("Не найден файл");
                }

                if (tfi.Size < 1L)
                {
                    // Only this zero-size case escapes the catch below unchanged, as an
                    // ArgumentException. Every other failure is wrapped into a SoftException.
                    rethrow = true;
                    throw new ArgumentException("data");
                }
                string hash = await fileLoader.GetFileHashAsync(relFilePath, hashAlgOid, cancellationToken);
                if (hash == null)
                {
                    throw new Exception($"[fileLoader.GetFileHash({relFilePath},{hashAlgOid})]");
                }

                return new Tuple<string, TransferFileInfo>(hash, tfi);
            }
            catch (Exception e)
            {
                if (rethrow)
                {
                    throw;
                }

                // The message carries the storage address, the path, the inner message and the
                // algorithm OID.
                throw new SoftException(string.Format(LocalizableResources.ImagesListProvider_GetFileHashAsync__msg_Не_удалось_получить_с_сервиса___0___хэш_файла___1___по_алгоритму___3_____2_, fileLoader.StorageAddress, relFilePath, e.Message, hashAlgOid));
            }
        }

        /// <summary>
        /// Fills the size column of each row in the first table. Each row's link is looked up in
        /// the cache to get its storage path, so GetOutcome must cache the paths first.
        /// </summary>
        private async Task UpdateSizeAsync(DocumentEditOutcome outcome, CancellationToken cancellationToken = default)
        {
            if (outcome?.Data == null || outcome.Data.Tables.Count == 0 || outcome.Data.Tables[0].Rows.Count == 0)
            {
                return;
            }
            var rows = outcome.Data.Tables[0].Rows;
            var fileLoader = await GetFileLoaderAsync(cancellationToken);
            foreach (DataRow dataRow in rows)
            {
                var relFilePath = await m_cacheStorage.GetAsync<string>(m_userSession.ClientId, dataRow[LINK].ToString(), cancellationToken);
                if (relFilePath == null)
                {
                    // Rows whose link is not cached keep the size they already had.
                    continue;
                }
                try
                {
                    var tfi = await fileLoader.GetFileInfoAsync(relFilePath, calcChecksum: true, cancellationToken: cancellationToken);
                    dataRow["size"] = tfi?.Size ?? 0L;
                }
                catch
                {
                    // A failed lookup shows size 0 rather than failing the whole list.
                    dataRow["size"] = 0;
                }
            }
        }

        /// <summary>
        /// Uploads a local file and returns the loader's result. A file name containing '%' is
        /// first renamed on disk: apostrophes are dropped and each '%' becomes "_prc_". For
        /// example, a%b'c.txt becomes a_prc_bc.txt. The file that is uploaded is the renamed one,
        /// and the original name no longer exists afterwards.
        /// </summary>
        public async Task<string> UploadFileAsync(string filePath, CancellationToken cancellationToken = default)
        {
            if (Utils.IsStringEmpty(filePath))
            {
                throw new Exception("Не определен файл-источник для его отправки на сервис");
            }
            var relFileName = filePath;
            var fileLoader = await GetFileLoaderAsync(cancellationToken);
            if (!Path.GetFileName(filePath).Contains('%'))
            {
                return await fileLoader.UploadAsync(relFileName, cancellationToken);
            }
            relFileName = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).Replace("'", "", StringComparison.CurrentCulture).Replace("%", "_prc_", StringComparison.CurrentCulture));
            await UtilsFile.MoveFileAsync(filePath, relFileName);
            return await fileLoader.UploadAsync(relFileName, cancellationToken);
        }

        public async Task<FileLink> UploadFilePartAsync(TransferFileInfo fileInfo, FilePartContent filePart, bool checkExtension, CancellationToken cancellationToken = default)
        {
            var fileLoader = await GetFileLoaderAsync(cancellationToken);
            // A part starting at byte 0 begins a new transfer. The server's temporary files for
            // this file are cleared first, so leftovers from an earlier attempt are not mixed into
            // the new one.
            if (filePart.BeginByte == 0)
            {
                await fileLoader.DeleteServerTempFilesAsync(fileInfo, cancellationToken);
            }
            return await fileLoader.UploadFileContentAsync(fileInfo, filePart, checkExtension, cancellationToken: cancellationToken);
        }

        public async Task<string> UploadStreamAsync(TransferFileInfo fileInfo, Stream fileStream, bool checkExtension, CancellationToken cancellationToken = default)
        {
            var fileLoader = await GetFileLoaderAsync(cancellationToken);
            return await fileLoader.UploadFileStreamAsync(fileInfo, fileStream, checkExtension, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Uploads the file to the storage (its extension checked) and describes it: its name, its path in the
        /// storage and its size; a refused upload gives its reason as the error. A scan would be checked, and
        /// with automatic conversion shrunk, by the host's scan processor and validators; no part has them
        /// (the scan processing of ImagesListHelper waits on them), so the file is stored as sent.
        /// </summary>
        public async Task<UploadFileDto> UploadFileAsync(TransferFileInfo fileInfo, Stream fileStream, bool isAutoConversion, CancellationToken cancellationToken = default)
        {
            try
            {
                var path = await UploadStreamAsync(fileInfo, fileStream, true, cancellationToken);
                return new UploadFileDto { Name = fileInfo.FileName, Path = path, Size = fileInfo.Size };
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                await ErrorManager.LogError(m_logger, m_userSession, ex, "UploadService Error");
                return new UploadFileDto { Name = fileInfo.FileName, Error = ex.Message };
            }
        }

        /// <summary>
        /// Resolves each storage path to a UploadFileInfo with its file info, a public URL and,
        /// unless onlyInfo is set, a local copy in the common uploads folder. With getHash, that
        /// local file holds the downloaded hash text instead of the content. Empty paths are
        /// skipped. A missing file is skipped with onlyInfo and throws otherwise.
        /// </summary>
        public async Task<List<UploadFileInfo>> DownloadFilesAsync(string[] relFilePaths, bool isCalcCheckSum = false, bool onlyInfo = false, bool getHash = false, string hashAlgOid = "", string relFolder = "", CancellationToken cancellationToken = default)
        {
            var urls = new List<UploadFileInfo>();
            if (string.IsNullOrEmpty(relFolder))
            {
                relFolder = PathProvider.UserRelPhysicalUploads(m_userSession);
            }
            // The URL base pairs the server address with the user's relative uploads folder. The
            // actual files are written to the common physical uploads folder.
            var virtualFolder = PathProvider.RealServerAddress(m_userSession) + relFolder;
            var fileLoader = await GetFileLoaderAsync(cancellationToken);
            foreach (string relFilePath in relFilePaths)
            {
                if (Utils.IsStringEmpty(relFilePath))
                {
                    continue;
                }

                TransferFileInfo tfi = null;
                try
                {
                    tfi = await fileLoader.GetFileInfoAsync(relFilePath, isCalcCheckSum, cancellationToken);
                }
                catch { }
                if (tfi?.FileName == null)
                {
                    if (onlyInfo)
                    {
                        continue;
                    }
                    throw new FileNotFoundException("Файл не найден");
                }

                string fileName = Path.GetFileName(tfi.FileName);
                // Drops the prefix up to the first underscore and keeps the name at no more than
                // 99 characters. For example, 3f2a_report.pdf becomes report.pdf. A 150-character
                // name has its start moved to index 50, leaving the last 99 characters. A name
                // with no underscore and under 100 characters is kept whole, and so is a name
                // whose only underscore is its last character.
                int uidIndex = fileName.IndexOf('_');
                if (fileName.Length - uidIndex > 100)
                {
                    uidIndex = fileName.Length - 100;
                }

                fileName = uidIndex >= 0 && uidIndex < fileName.Length - 1 ?
                                fileName[(uidIndex + 1)..] :
                                fileName;
                tfi.FileName = fileName;
                // Uses the same replacements as UploadFileAsync. In the extension part only,
                // backslashes are also turned into forward slashes.
                var relFileNameWithExt = tfi.FileName.Replace("'", "", StringComparison.CurrentCulture).Replace("%", "_prc_", StringComparison.CurrentCulture);
                int dotIndex = relFileNameWithExt.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
                if (dotIndex > -1)
                {
                    relFileNameWithExt = relFileNameWithExt[..(dotIndex)] + '.' + relFileNameWithExt[(dotIndex + 1)..].Replace('\\', Path.AltDirectorySeparatorChar);
                }
                string downloadedFileName = null;
                if (!onlyInfo)
                {
                    var phisFolder = PathProvider.GetCommonPhysicalUploads();
                    downloadedFileName = Path.Combine(phisFolder, relFileNameWithExt).Replace('\\', Path.AltDirectorySeparatorChar);
                    if (getHash)
                    {
                        await File.WriteAllTextAsync(downloadedFileName, await fileLoader.DownloadHashAsync(relFilePath, hashAlgOid, cancellationToken), cancellationToken);
                    }
                    else
                    {
                        var result = await fileLoader.DownloadAsync(relFilePath, relFileNameWithExt, phisFolder, cancellationToken: cancellationToken).ConfigureAwait(false);
                        // The third item being false counts as a failure only if the expected file
                        // is also not on disk. Otherwise the path in the first item is used.
                        if (!result.Item3 && !File.Exists(Path.Combine(phisFolder, relFileNameWithExt)))
                        {
                            throw new FileLoadException("Не удалось скачать файл '" + fileName + "'");
                        }
                        downloadedFileName = result.Item1;
                    }
                }

                var ufi = new UploadFileInfo()
                {
                    FileInfo = tfi,
                    Url = virtualFolder + "/" + relFileNameWithExt,
                    FilePath = downloadedFileName,
                    RelFilePath = relFilePath,
                };
                urls.Add(ufi);
                tfi = null;
                downloadedFileName = null;
            }
            return urls;
        }

        /// <summary>
        /// Returns the local download path together with a unique relative target path under
        /// guid/documentName. It returns null when no target path is produced or nothing is
        /// downloaded. The file's RelFilePath is replaced from the cache on the way.
        /// </summary>
        public async Task<Tuple<string, string>> DownloadFilesAsync(
            UploadFileInfo file,
            string guid,
            string documentName,
            string fileName,
            string physicalPath,
            ISet<string> documentNames,
            CancellationToken cancellationToken = default)
        {
            var relativeFilePath = await GenerateRelativeFilePathAsync(file, guid, documentName, fileName, physicalPath, documentNames, cancellationToken);
            
            if (String.IsNullOrEmpty(relativeFilePath)) return null;

            var result = await DownloadFilesAsync(new string[] { file.RelFilePath }, cancellationToken: cancellationToken);

            if (result is null || result.Count == 0) return null;

            return new Tuple<string, string>(result[0].FilePath, relativeFilePath);
        }

        /// <summary>
        /// Creates the document folder the first time a document name is seen and records that name
        /// in the shared set. It then finds a file name not yet present under physicalPath. For
        /// example, if guid/doc/a.pdf exists, the result is guid/doc/a_1.pdf.
        /// </summary>
        private async Task<string> GenerateRelativeFilePathAsync(UploadFileInfo file, string guid, string documentName, string fileName, string physicalPath, ISet<string> documentNames, CancellationToken cancellationToken)
        {
            if (!documentNames.Contains(documentName))
            {
                var documentPath = Path.Combine(physicalPath, guid, documentName).Replace('\\', Path.AltDirectorySeparatorChar);
                Directory.CreateDirectory(documentPath);
                documentNames.Add(documentName);
            }
            var relativeFilePath = Path.Combine(guid, documentName, fileName);

            var postfix = 1;
            while (File.Exists(Path.Combine(physicalPath, relativeFilePath)))
            {
                var newFileName = $"{Path.GetFileNameWithoutExtension(fileName)}_{postfix}{Path.GetExtension(fileName)}";
                relativeFilePath = Path.Combine(guid, documentName, newFileName);
                postfix++;
            }

            // Overwrites RelFilePath with the path cached for the file's link. A cache miss leaves
            // it null, and the download that follows then yields no entries, so null is returned.
            file.RelFilePath = await m_cacheStorage.GetAsync<string>(m_userSession.ClientId, file.Link, cancellationToken);
            
            return relativeFilePath.Replace('\\', Path.AltDirectorySeparatorChar);
        }

        /// <summary>
        /// Returns an open read stream over a local copy of the file, which the caller must
        /// dispose, together with the file info. An empty path returns null, not a tuple.
        /// </summary>
        public async Task<Tuple<Stream, TransferFileInfo>> DownloadFileAsync(string relFilePath, bool isCalcCheckSum = false, bool supressError = false, CancellationToken cancellationToken = default)
        {
            if (Utils.IsStringEmpty(relFilePath))
            {
                return null;
            }

            TransferFileInfo tfi = null;
            var fileLoader = await GetFileLoaderAsync(cancellationToken);
            try
            {
                var filePath = relFilePath.Split('*');
                // A path made of exactly two parts joined by '*' is downloaded by its second part.
                // For example, label*dir/f.pdf downloads dir/f.pdf. Any other count of parts uses
                // the whole string.
                var downloadFilePath = filePath.Length == 2 ? filePath[1] : relFilePath;
                try
                {
                    tfi = await fileLoader.GetFileInfoAsync(downloadFilePath, isCalcCheckSum, cancellationToken);
                }
                catch { }
                if (tfi == null)
                {
                    throw new FileNotFoundException("Файл не найден.");
                }
                var file = (await fileLoader.DownloadAsync(downloadFilePath, null, null, true, cancellationToken)).Item1;
                var stream = File.OpenRead(file);
                if (stream == null)
                {
                    throw new FileLoadException("Не удалось скачать файл.");
                }

                return new Tuple<Stream, TransferFileInfo>(stream, tfi);
            }
            catch (Exception e)
            {
                // With supressError, failures give a null stream and whatever info was read, which
                // may itself be null. Otherwise the message is rethrown as a soft exception.
                if (!supressError)
                {
                    throw new SoftException(e.Message);
                }
                return new Tuple<Stream, TransferFileInfo>(null, tfi);
            }
        }

        /// <summary>
        /// Loads a document list from the images-list service. Storage paths are moved out of the
        /// data into the per-client cache, keyed by link, so only the links are returned. Sizes are
        /// filled in afterwards when the ShowFileSizeOnList setting is true.
        /// </summary>
        public async Task<DocumentEditOutcome> GetOutcome(ImagesListIdentifier identifier, CancellationToken cancellationToken)
        {
            var args = new CommandArguments(m_dataSource);
            var outcome = await m_imagesListProxy.ExecuteAsync(a => a.LoadOutcomeAsync(args, identifier, cancellationToken), cancellationToken);
            if (outcome.Data?.Tables.Count > 0)
            {
                var documentsDataSet = outcome.Data?.Tables[0];
                if (documentsDataSet.Columns.Contains(PATH))
                {
                    foreach (DataRow dataRow in documentsDataSet.Rows)
                    {
                        var link = dataRow[LINK].ToString();
                        var path = dataRow[PATH];
                        await m_cacheStorage.PutAsync(m_userSession.ClientId, link, path, cancellationToken);
                    }
                    // The path column is removed only after every row has been cached. This also
                    // stops later code from reading paths from the table itself.
                    documentsDataSet.Columns.Remove(PATH);
                }
            }
            // A missing setting converts to false, so sizes are then not filled in.
            var showFileSize = Convert.ToBoolean(CustomSettings<SystemSettings, PlatformConfigSection>.Config.Settings["ShowFileSizeOnList"]);
            if (showFileSize)
            {
                await UpdateSizeAsync(outcome, cancellationToken);
            }
            return outcome;
        }

        /// <summary>
        /// Asks the service for file paths, passing the link split on commas. The result is then
        /// looked up by the whole unsplit link string and not by its parts. Null comes back when no
        /// entry matches.
        /// </summary>
        private async Task<string> GetFilePath(ImageListModelRequestDto imageListModelRequestDto, CancellationToken cancellationToken = default)
        {
            var link = imageListModelRequestDto.link.Split(',').ToList();
            var arguments = CoreManager.CreateCommandArguments(m_userSession, link);
            StringDictionaryResult dictResult = await m_imagesListProxy.ExecuteAsync(
                a => a.GetFilePathsAsync(arguments, cancellationToken),
                cancellationToken);
            if (dictResult != null && dictResult.Value.TryGetValue(imageListModelRequestDto.link, out string filePath))
            {
                return filePath;
            }
            return null;
        }

        /// <summary>
        /// Finds the storage path by trying three sources in order: the per-client cache, then the
        /// service (only when force is set), then the path given in the request. It then downloads
        /// the file. The file may get certificate info added, or be converted to PDF for preview,
        /// before being returned. Errors are logged and rethrown.
        /// </summary>
        public async Task<IActionResult> DownloadFullAsync(ImageListModelRequestDto fileModelRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                string filePath = String.Empty;
                if (await m_cacheStorage.ContainsKeyAsync(m_userSession.ClientId, fileModelRequestDto.link, cancellationToken))
                {
                    filePath = await m_cacheStorage.GetAsync<string>(m_userSession.ClientId, fileModelRequestDto.link, cancellationToken);
                }
                if (!String.IsNullOrEmpty(fileModelRequestDto.link) && string.IsNullOrEmpty(filePath) && fileModelRequestDto.force)
                {
                    filePath = await GetFilePath(fileModelRequestDto, cancellationToken);
                }
                if (string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(fileModelRequestDto.path))
                {
                    filePath = fileModelRequestDto.path;
                }
                if (string.IsNullOrEmpty(filePath))
                {
                    throw new FileNotFoundException("Файл не найден");
                }
                var infos = await DownloadFilesAsync(new[] { filePath }, cancellationToken: cancellationToken);
                var fileInfo = infos.Count > 0 ? infos[0]?.FileInfo : null;
                if (fileInfo?.FileName == null)
                {
                    throw new FileLoadException("Ошибка при скачивании файла");
                }

                var fileName = infos[0].FilePath;
                var extension = Path.GetExtension(fileName);
                var mime = MimeTypes.GetMimeType2(extension);
                var convertedToPdf = false;
                // Null counts as not False here, so certificate info is requested unless the
                // request explicitly turns the primary image off.
                if (fileModelRequestDto.previewPrimaryImage != PreviewPrimaryImage.False)
                {
                    var certs = await m_imagesReportProvider.GetCertInfos(fileModelRequestDto, filePath, cancellationToken);
                    if (certs is not null && certs.Count > 0)
                    {
                        var certFileInfo = new CertFileInfo
                        {
                            File = fileName,
                            Certs = certs,
                            AppName = m_userSession.DataSource.Name,
                            UID = fileModelRequestDto.image_id
                        };
                        var fileWithCert = await m_reportCertProcessor.AddCertInfoAsync(certFileInfo, cancellationToken);
                        extension = Path.GetExtension(fileWithCert.FileName);
                        // When adding certificate info has already produced a PDF, the preview
                        // conversion below is skipped.
                        convertedToPdf = string.Equals(extension, ".pdf", StringComparison.InvariantCultureIgnoreCase);
                        fileName = fileWithCert.FileName;
                        mime = MimeTypes.GetMimeType2(extension);
                    }
                }

                if (!convertedToPdf)
                {
                    // Request value first, then the PreviewPrimaryImage setting, then True.
                    var previewAccess = fileModelRequestDto.previewPrimaryImage ??
                                        CustomSettings<SystemSettings, PlatformConfigSection>.Config.Settings.Get<PreviewPrimaryImage>("PreviewPrimaryImage") ?? PreviewPrimaryImage.True;
                    // Reads as (preview and Pdf access) or previewForce. previewForce converts
                    // even when preview is off or the access is not Pdf.
                    if (fileModelRequestDto.preview && previewAccess == PreviewPrimaryImage.Pdf || fileModelRequestDto.previewForce)
                    {
                        var enumExt = extension.TrimStart('.');
                        var pdfFileName = Path.ChangeExtension(fileName, ".pdf");
                        // Extensions that parse as an Excel format go to the Excel converter.
                        // Everything else is tried as a Word format, and unsupported ones are
                        // returned unchanged with their own MIME type.
                        if (Enum.TryParse<ExcelDocumentFormat>(enumExt, true, out _))
                        {
                            fileName = await m_reportConverter.ConvertExcelToPdfAsync(fileName, pdfFileName, true, cancellationToken);
                            convertedToPdf = true;
                        }
                        else
                        {
                            var formatWord = GetWordFormat(extension);
                            if (formatWord != WordDocumentFormat.NOT_SUPPORTED)
                            {
                                fileName = await m_reportConverter.ConvertWordToPdfAsync(fileName, pdfFileName, true, cancellationToken);
                                convertedToPdf = true;
                            }
                        }
                        if (convertedToPdf)
                        {
                            mime = MimeTypes.GetMimeType2(".pdf");
                        }
                    }
                }

                return GetFileActionResult(fileName, mime);
            }
            catch (Exception ex)
            {
                await ErrorManager.LogError(m_logger, m_userSession, ex, "UploadService Error");
                throw;
            }
        }

        /// <summary>
        /// Builds the response for a local file. The download name is derived from the path. PDFs
        /// whose trailer check fails are re-saved when possible and served from the re-saved copy.
        /// Text files get their detected charset added to the MIME type.
        /// </summary>
        private FileActionResult GetFileActionResult(string fileName, string mime)
        {
            if (String.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException("fileName", "Invalid file name");
            }
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Файл не найден");
            }
            var downloadName = Allabex.Core.WebNext.Models.PathProvider.GetFileNamePlatformSafe(fileName);
            var isPdf = Path.GetExtension(fileName).Equals(".pdf", StringComparison.OrdinalIgnoreCase);
            bool isTxt = Path.GetExtension(fileName).Equals(".txt", StringComparison.OrdinalIgnoreCase);
            if (isPdf)
            {
                try
                {
                    // Any error in this PDF branch, including in the re-save, is logged and
                    // reported to the user as a soft "file damaged" error.
                    if (!PdfUtils.HasValidTrailer(fileName))
                    {
                        m_logger.LogInformation("Некорректный trailer в pdf файле {DownloadName}", downloadName);
                        if (m_pdfService.TryResave(fileName, out string resavedPdfPath))
                        {
                            fileName = resavedPdfPath;
                        }
                    }
                    // If the re-save fails, the original file is served as it is.
                    return new FileActionResult(fileName, downloadName, mime, m_logger);
                }
                catch (Exception ex)
                {
                    m_logger.LogInformation(ex, "Ошибка при получении информации о трейлере pdf файла {DownloadName}", downloadName);
                    throw new SoftException(LocalizableResources.ImagesListProvider_GetFileActionResult_Файл_повреждён);
                }
            }
            else if (isTxt)
            {
                string txtEncoding = PathProvider.GetFileEncoding(fileName);
                if (!string.IsNullOrEmpty(txtEncoding))
                {
                    // For example, text/plain with a detected charset of utf-8 becomes
                    // text/plain;charset=utf-8.
                    mime = $"{mime};charset={txtEncoding}";
                }
                return new FileActionResult(fileName, downloadName, mime, m_logger);
            }
            return new FileActionResult(fileName, downloadName, mime, m_logger);
        }

        /// <summary>
        /// Maps an extension, with or without its leading dot, to a Word format. Parsing the enum
        /// ignores case. The switch covers only the lowercase docx, txt and odt names. A null
        /// extension, or any other value that neither step matches, gives NOT_SUPPORTED.
        /// </summary>
        private WordDocumentFormat GetWordFormat(string extension)
        {
            extension = extension?.TrimStart('.');
            if (Enum.TryParse<WordDocumentFormat>(extension, true, out WordDocumentFormat value))
            {
                return value;
            }
            return extension switch
            {
                "docx" => WordDocumentFormat.DOCX,
                "txt" => WordDocumentFormat.TXT,
                "odt" => WordDocumentFormat.ODT,
                _ => WordDocumentFormat.NOT_SUPPORTED,
            };
        }
    }
}
