/*
 * Serves application update versions from a folder on the local file system. The root holds one
 * subfolder per application and one per version under that, and version folders are looked up
 * through UpdateUtils. The constructor stores the root and probes it at once, so a root that is
 * missing or cannot be read fails construction with a ConnectionException. GetUpdateItem and
 * GetUpdateFile copy items out of a version folder into a download folder, and SaveUpdateItem
 * copies local items into a version folder that must already exist, which CreateAppVersion can
 * make. Both copy paths work in fixed-size chunks, raise a progress event per chunk that
 * subscribers may cancel, and compare the copied length with the source afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Client;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.ApplicationUpdate.Mono.DataServices
{
    /// <summary>
    /// The root folder and the two private event delegates are its only state; every stream is
    /// opened and closed inside a single call.
    /// </summary>
    public class UpdateFileService : IDisposable
    {
        /// <summary>
        /// Backing delegates for the public events; the copy loops invoke them directly, and
        /// Dispose sets both to null.
        /// </summary>
        private event EventHandler<DownloadFileProgressEventArgs> DownloadFileProgressHandler;
        private event EventHandler<UploadFileProgressEventArgs> UploadFileProgressHandler;
        /// <summary>
        /// Chunk size of the download copy loop in GetUpdateFile.
        /// </summary>
        private static readonly Int32 downloadBufferSize = CommonConstants.DownloadBufferSize;
        /// <summary>
        /// Takes the same constant as the download size, so both copy paths use chunks of equal
        /// length.
        /// </summary>
        private static readonly Int32 uploadBufferSize = CommonConstants.DownloadBufferSize;

        #region Private Fields

        /// <summary>
        /// Root folder containing one subfolder per application.
        /// </summary>
        private DirectoryInfo _directoryPath;

        #endregion


        /// <summary>
        /// DirectoryInfo is built before TryConnect runs, so a null or malformed path throws from
        /// its constructor rather than as a ConnectionException.
        /// </summary>
        public UpdateFileService(String path)
            : this(new DirectoryInfo(path)) { }


        public UpdateFileService(DirectoryInfo connParams)
        {
            // Must be assigned before TryConnect, which reads DirectoryPath.
            this.DirectoryPath = connParams;
            TryConnect();
        }


        #region Public Events

        /// <summary>
        /// Raised once for each chunk written by GetUpdateFile; a subscriber that sets Cancel stops
        /// the copy and has the partial file deleted.
        /// </summary>
        public event EventHandler<DownloadFileProgressEventArgs> DownloadFileProgress
        {
            add { DownloadFileProgressHandler += value; }
            remove { DownloadFileProgressHandler -= value; }
        }

        /// <summary>
        /// Raised once for each chunk written by SaveUpdateItem, with the same cancel behaviour as
        /// DownloadFileProgress.
        /// </summary>
        public event EventHandler<UploadFileProgressEventArgs> UploadFileProgress
        {
            add { UploadFileProgressHandler += value; }
            remove { UploadFileProgressHandler -= value; }
        }

        #endregion


        #region Public Props

        public DirectoryInfo DirectoryPath
        {
            get { return _directoryPath; }

            // The setter does not call TryConnect, so a folder assigned here is only checked when
            // a later call touches it.
            set { _directoryPath = value; }
        }

        #endregion


        /// <summary>
        /// Listing the subfolders serves only as a reachability check, and the result is discarded.
        /// Any failure is rethrown as a ConnectionException whose message names the folder and
        /// whose InnerException is the original error.
        /// </summary>
        public void TryConnect()
        {
            try {
                DirectoryPath.GetDirectories("*.*");
            }
            catch (Exception ex) {
                String message = String.Format("Не удалось подключиться к каталогу: \"{0}\".{1}", DirectoryPath, Environment.NewLine);

                if (ex is DirectoryNotFoundException) {
                    message += "Путь не найден.";
                }

                // Access errors (UnauthorizedAccessException or SecurityException) get a fixed
                // access-denied text in place of the exception's own message.
                if (ex is UnauthorizedAccessException || ex is SecurityException) {
                    message += "Отказано в доступе.";
                }
                else {
                    message += ex.Message;
                }

                throw new ConnectionException(message, ex);
            }
        }

        /// <summary>
        /// Passes the root's full path to UpdateUtils; the return value says whether the version
        /// folder exists, and versionDir receives its path.
        /// </summary>
        public Boolean FindAppVersion(String appName, Version version, out String versionDir)
        {
            var rootDir = this.DirectoryPath.FullName;
            return UpdateUtils.FindAppVersionDir(rootDir, appName, version, out versionDir);
        }


        /// <summary>
        /// Builds root/appName/version and creates it with any missing parent folders. An existing
        /// folder is kept and its path is returned. The version string is used as the folder name
        /// without being parsed, and any failure is wrapped in an Exception naming the version and
        /// the application.
        /// </summary>
        public String CreateAppVersion(String appName, String version)
        {
            try {
                var rootDir = this.DirectoryPath.FullName;
                var appDir = Path.Combine(rootDir, appName);
                var versionDir = Path.Combine(appDir, version);
                if (!Directory.Exists(versionDir)) Directory.CreateDirectory(versionDir);

                return versionDir;
            }
            catch (Exception ex) {
                throw new Exception(String.Format("Ошибка при создании каталога версии {{{0}}} приложения '{1}'.",
                                                  version, appName), ex);
            }
        }

        /// <summary>
        /// This reader and the two below pass the root's full path to UpdateUtils and return its
        /// result unchanged, without wrapping its exceptions.
        /// </summary>
        public List<String> GetAvailableUpdateVersions(String appName)
        {
            var rootDir = this.DirectoryPath.FullName;
            return UpdateUtils.GetAvailableUpdateVersions(rootDir, appName);
        }

        public VersionHistory GetVersionHistory(String appName, Version version)
        {
            var rootDir = this.DirectoryPath.FullName;
            return UpdateUtils.GetVersionHistory(rootDir, appName, version);
        }

        public List<UpdateItemInfo> GetUpdateItems(String appName, Version version)
        {
            var rootDir = this.DirectoryPath.FullName;
            return UpdateUtils.GetUpdateItems(rootDir, appName, version);
        }

        public void UpdateDownloadingBegin(String appName, Version version)
        {
            try {
            }
            catch (Exception ex) {
                throw new Exception("Ошибка начала транзакции загрузки файлов.", ex);
            }
        }

        public void UpdateDownloadingEnd(String appName, Version version)
        {
            try {
            }
            catch (Exception ex) {
                throw new Exception("Ошибка окончания транзакции загрузки файлов.", ex);
            }
        }

        /// <summary>
        /// Folder items are created under downloadDir, file items are handed to GetUpdateFile, and
        /// an item that is neither throws ArgumentException.
        /// </summary>
        public void GetUpdateItem(String appName, Version version, UpdateItemInfo updateItem, String downloadDir)
        {
            if (updateItem.IsDirectory) {
                try {
                    var path = Path.Combine(downloadDir, updateItem.RelativeName);
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);

                    var tempPath = new DirectoryInfo(path);
                    // The creation time records when the copy was made, while the last write time
                    // is taken from the item.
                    tempPath.CreationTime = DateTime.Now;
                    tempPath.LastWriteTime = updateItem.LastWriteTime;
                    // ReadOnly is not given to a folder: under Mono it takes away the folder's write
                    // permission, and the files of the update could not be written into it.
                    if (updateItem.Attributes.Has(FileAttributes.Hidden)) tempPath.Attributes |= FileAttributes.Hidden;
                }
                catch (Exception ex) {
                    throw new Exception(String.Format("Ошибка при обработке каталога \"{0}\".",
                                                      updateItem.RelativeName), ex);
                }
            }
            else if (updateItem.IsFile) {
                var relName = updateItem.RelativeName;
                // The relative name serves as both the path inside the version folder and the path
                // under downloadDir.
                GetUpdateFile(appName, version, relName, downloadDir);
            }
            else {
                throw new ArgumentException("Сущность обновления не является ни каталогом, ни файлом.");
            }
        }

        /// <summary>
        /// Finds the version folder and copies versionDir/fileName to downloadDir/fileName chunk by
        /// chunk, then checks the length and carries over times and attributes. Each failure,
        /// including the not-found errors thrown inside, is wrapped once more in an Exception
        /// naming fileName, so the specific reason is in InnerException.
        /// </summary>
        public void GetUpdateFile(String appName, Version version, String fileName, String downloadDir)
        {
            try {
                var rootDir = this.DirectoryPath.FullName;
                String versionDir;
                if (FindAppVersion(appName, version, out versionDir)) {
                    var sourceFileName = Path.Combine(versionDir, fileName);
                    var downloadFileName = Path.Combine(downloadDir, fileName);

                    var sourceFi = new FileInfo(sourceFileName);
                    var downloadFi = new FileInfo(downloadFileName);

                    bool cancel = false;
                    // Taken before the copy, this length serves as the size in progress arguments
                    // and as the expected length in the final check.
                    var contentLength = sourceFi.Exists ? (Int32)sourceFi.Length : 0;
                    Int64 totalBytes = 0;

                    if (sourceFi.Exists) {
                        using (var sourceStream = File.OpenRead(sourceFileName)) {

                            // Setting Normal clears ReadOnly on an existing target so that
                            // File.Create can open it for writing.
                            if (downloadFi.Exists) downloadFi.Attributes = FileAttributes.Normal;

                            var downloadDirName = Path.GetDirectoryName(downloadFileName);
                            if (!Directory.Exists(downloadDirName)) Directory.CreateDirectory(downloadDirName);

                            // File.Create truncates an existing file, so when the new source is
                            // shorter, no bytes of the old file remain at the end.
                            using (var downloadStream = File.Create(downloadFileName)) {

                                do {

                                    var readBuff = new Byte[downloadBufferSize];
                                    var readCount = sourceStream.Read(readBuff, 0, downloadBufferSize);

                                    // Holds the running total after this chunk. With a chunk size
                                    // of 4096 and full reads, a 10000-byte file gives reads of
                                    // 4096, 4096 and 1808, totals of 4096, 8192 and 10000, and
                                    // then a read of 0 that ends the loop.
                                    totalBytes += readCount;
                                    if (readCount == 0) break;

                                    downloadStream.Write(readBuff, 0, readCount);

                                    // A handler that throws is logged to debug output and ignored,
                                    // so the copy goes on and cancel keeps its previous value.
                                    if (DownloadFileProgressHandler != null) {

                                        try {
                                            var arg = new DownloadFileProgressEventArgs(fileName, contentLength, contentLength, readCount, totalBytes);
                                            DownloadFileProgressHandler(this, arg);
                                            cancel = arg.Cancel;
                                        }
                                        catch (Exception ex) {
                                            Debug.WriteLine(ex);
                                        }

                                    }
                                } while (!cancel);
                            }

                        }

                        // Refresh is needed because FileInfo caches Exists and Length from before
                        // the copy; without it the checks below would read stale values.
                        downloadFi.Refresh();

                        if (cancel) {
                            // Cancellation deletes the partial file and returns normally without
                            // an exception.
                            if (downloadFi.Exists) downloadFi.Delete();
                        }
                        else {
                            // Compares the written length with the source length taken before the
                            // copy; the message reports both byte counts.
                            if (downloadFi.Length != contentLength) {
                                throw new Exception(
                                    String.Format("Размер загруженного файла ({0} байт) не совпадает с размером исходного файла ({1} байт).",
                                                  downloadFi.Length, contentLength));
                            }

                            if (downloadFi.Exists) {
                                downloadFi.CreationTime = DateTime.Now;
                                downloadFi.LastWriteTime = sourceFi.LastWriteTime;
                                // Only ReadOnly and Hidden are carried over from the source, and
                                // they are applied after the times are set.
                                if (sourceFi.Attributes.Has(FileAttributes.ReadOnly)) downloadFi.Attributes |= FileAttributes.ReadOnly;
                                if (sourceFi.Attributes.Has(FileAttributes.Hidden)) downloadFi.Attributes |= FileAttributes.Hidden;
                            }
                        }

                    }
                    else {
                        throw new Exception(String.Format("Загружаемый файл \"{0}\" не найден.", sourceFileName));
                    }
                }
                else {
                    throw new Exception(String.Format("Приложение '{0}' в каталоге \"{1}\" не найдено.", appName, rootDir));
                }
            }
            catch (Exception ex) {
                throw new Exception(String.Format("Ошибка при загрузке файла \"{0}\".", fileName), ex);
            }
        }

        /// <summary>
        /// Reads the whole file into memory. A missing file inside a found version returns null,
        /// while a missing version throws; errors are wrapped with the file name.
        /// </summary>
        public Byte[] GetFileContent(String appName, Version version, String fileName)
        {
            try {
                var rootDir = this.DirectoryPath.FullName;
                String versionDir;
                if (FindAppVersion(appName, version, out versionDir)) {
                    var sourceFileName = Path.Combine(versionDir, fileName);
                    return File.Exists(sourceFileName) ? File.ReadAllBytes(sourceFileName) : null;
                }

                throw new Exception(String.Format("Приложение '{0}' в каталоге \"{1}\" не найдено.", appName, rootDir));
            }
            catch (Exception ex) {
                throw new Exception(String.Format("Ошибка при загрузке файла \"{0}\".", fileName), ex);
            }
        }

        /// <summary>
        /// The version string is parsed with UpdateUtils.ConvertToVersion, and the version folder
        /// must already exist, for example from CreateAppVersion. Folder items are created inside
        /// it, and file items are copied from updateItem.Path to versionDir/RelativeName.
        /// </summary>
        public void SaveUpdateItem(String appName, String version, UpdateItemInfo updateItem, Boolean zip, Boolean rewrite)
        {
            var rootDir = this.DirectoryPath.FullName;
            String versionDir;
            if (!FindAppVersion(appName, UpdateUtils.ConvertToVersion(version), out versionDir))
                throw new Exception(String.Format("Обновление {{{0}}} приложения '{1}' в каталоге \"{2}\" не найдено.", version, appName, rootDir));

            if (updateItem.IsDirectory) {
                var relName = updateItem.RelativeName;
                try {
                    var targetName = Path.Combine(versionDir, relName);
                    var targetPath = new DirectoryInfo(targetName);
                    if (!targetPath.Exists) targetPath.Create();

                    // As in GetUpdateItem, the creation time is now and the last write time comes
                    // from the item.
                    targetPath.CreationTime = DateTime.Now;
                    targetPath.LastWriteTime = updateItem.LastWriteTime;
                    // ReadOnly is not given to a folder: under Mono it takes away the folder's write
                    // permission, and the files of the version could not be written into it.
                    if (updateItem.Attributes.Has(FileAttributes.Hidden)) targetPath.Attributes |= FileAttributes.Hidden;
                }
                catch (Exception ex) {
                    throw new Exception(String.Format("Ошибка при обработке каталога \"{0}\".", relName), ex);
                }
            }
            else if (updateItem.IsFile) {
                var relName = updateItem.RelativeName;
                try {
                    var sourceFileName = updateItem.Path;
                    var targetFileName = Path.Combine(versionDir, relName);

                    var sourceFi = new FileInfo(sourceFileName);
                    var targetFi = new FileInfo(targetFileName);

                    bool cancel = false;
                    var contentLength = sourceFi.Exists ? (Int32)sourceFi.Length : 0;
                    Int64 totalBytes = 0;

                    if (sourceFi.Exists) {
                        using (var sourceStream = File.OpenRead(sourceFileName)) {

                            if (targetFi.Exists) {
                                // Without rewrite, an existing target stops the copy with an
                                // empty-message exception, which the catch below wraps so that the
                                // caller sees the relative name.
                                if (!rewrite) throw new Exception(String.Empty);
                                targetFi.Attributes = FileAttributes.Normal;
                            }

                            var targetDirName = Path.GetDirectoryName(targetFileName);
                            if (!Directory.Exists(targetDirName)) Directory.CreateDirectory(targetDirName);

                            // The upload buffer size is passed as the buffer size hint for the new
                            // file.
                            using (var targetStream = File.Create(targetFileName, uploadBufferSize)) {

                                do {

                                    var readBuff = new Byte[uploadBufferSize];
                                    var readCount = sourceStream.Read(readBuff, 0, downloadBufferSize);

                                    totalBytes += readCount;
                                    if (readCount == 0) break;

                                    targetStream.Write(readBuff, 0, readCount);

                                    // Progress reports the relative name inside the version, not
                                    // the local source path.
                                    if (UploadFileProgressHandler != null) {
                                        try {
                                            var arg = new UploadFileProgressEventArgs(relName, contentLength, contentLength, readCount, totalBytes);
                                            UploadFileProgressHandler(this, arg);
                                            cancel = arg.Cancel;
                                        }
                                        catch (Exception ex) {
                                            Debug.WriteLine(ex);
                                        }
                                    }
                                } while (!cancel);
                            }

                        }

                        // Refreshes the cached state for the same reason as in GetUpdateFile,
                        // before the existence and length checks.
                        targetFi.Refresh();

                        if (cancel) {
                            // A cancelled save deletes the partial file in the version folder and
                            // returns without an error.
                            if (targetFi.Exists) targetFi.Delete();
                        }
                        else {
                            if (targetFi.Length != contentLength) {
                                throw new Exception(
                                    String.Format("Размер загруженного файла ({0} байт) не совпадает с размером исходного файла ({1} байт).",
                                                  targetFi.Length, contentLength));
                            }

                            if (targetFi.Exists) {
                                targetFi.CreationTime = DateTime.Now;
                                targetFi.LastWriteTime = sourceFi.LastWriteTime;
                                // Only ReadOnly and Hidden are copied from the source file, after
                                // the target's times are set.
                                if (sourceFi.Attributes.Has(FileAttributes.ReadOnly)) targetFi.Attributes |= FileAttributes.ReadOnly;
                                if (sourceFi.Attributes.Has(FileAttributes.Hidden)) targetFi.Attributes |= FileAttributes.Hidden;
                            }
                        }
                    }
                    else {
                        throw new Exception(String.Format("Загружаемый файл \"{0}\" не найден.", sourceFileName));
                    }
                }
                catch (Exception ex) {
                    throw new Exception(String.Format("Ошибка при загрузке файла \"{0}\".", relName), ex);
                }
            }
            else {
                throw new ArgumentException("Сущность обновления не является ни каталогом, ни файлом.");
            }
        }

        /// <summary>
        /// Drops all event subscribers so the service no longer references them; no files or
        /// streams stay open between calls, so nothing else needs releasing.
        /// </summary>
        public void Dispose()
        {
            DownloadFileProgressHandler = null;
            UploadFileProgressHandler = null;
        }

    }
}
