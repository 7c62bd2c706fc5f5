/*
 * Serves files from a source folder, optionally gzip-compressed, and keeps copies in a mirror
 * cache folder so repeated requests can be read from disk instead of being copied or compressed
 * again. A cache path is formed by removing FilesDir from the source path and rooting the rest
 * under CacheDir, with a ".cache" suffix for compressed copies. A FileSystemWatcher on the source
 * tree, started by RunSyncronization, deletes the matching cache entries when a source file
 * changes, is deleted or is renamed, and clears the whole cache on a watcher error. Failures that
 * still allow the file to be served are reported through CacheError rather than thrown.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Permissions;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Allabex.WCF.Common;

namespace Allabex.WCF.UpdateService
{
    public class FileCacheManager : IDisposable
    {
        /// <summary>
        /// Suffix that keeps a compressed copy apart from a plain copy of the same file, so both
        /// can exist in the cache side by side.
        /// </summary>
        private static readonly string cacheFileExtension = ".cache";
        /// <summary>
        /// Null when either folder was missing at construction; watcher events then never update
        /// the cache.
        /// </summary>
        private FileSystemWatcher fileWatcher;

        private EventHandler<FileCacheManagerErrorEventArgs> m_CacheError;
        private bool m_CacheEnabled;
        private string m_CacheDir;
        private string m_FilesDir;
        /// <summary>
        /// True only while a GetFile call is running; the finally block resets it even when the
        /// call throws.
        /// </summary>
        private bool m_IsGettingFileNow = false;
        private bool m_ClearCacheOnDispose = false;

        protected bool disposed = false;

        #region Constructors

        public FileCacheManager(string filesDir, string cacheDir)
        {
            FilesDir = filesDir;
            CacheDir = cacheDir;

            // The watcher is created only when both folders exist at this moment. It starts
            // stopped and raises nothing until RunSyncronization.
            if (Directory.Exists(filesDir) && Directory.Exists(cacheDir))
            {
                fileWatcher = new FileSystemWatcher(filesDir, "*.*");
                // Changed fires only for name and size changes, so an edit that keeps the file
                // size leaves its cache copy in place.
                fileWatcher.NotifyFilter =
                    NotifyFilters.FileName |
                    NotifyFilters.DirectoryName |
                    NotifyFilters.Size;
                // A 1 MB event buffer (1024 * 1024 bytes) lowers the chance of overflow when many
                // files change at once; an overflow raises Error, which clears the whole cache.
                fileWatcher.InternalBufferSize =
                    1024 * 1024;
                fileWatcher.IncludeSubdirectories = true;

                fileWatcher.Changed += new FileSystemEventHandler(fileWatcher_Changed);
                fileWatcher.Deleted += new FileSystemEventHandler(fileWatcher_Deleted);
                fileWatcher.Renamed += new RenamedEventHandler(fileWatcher_Renamed);
                fileWatcher.Error += new ErrorEventHandler(fileWatcher_Error);
            }
        }
        #endregion

        #region Properties
        public event EventHandler<FileCacheManagerErrorEventArgs> CacheError
        {
            // Synchronized accessors lock on this instance, the same object Dispose locks, so
            // subscribers cannot be added while disposal clears the list.
            [System.Runtime.CompilerServices.MethodImpl(System.
                             Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_CacheError += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.
                             Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_CacheError -= value; }
        }
        public bool CacheEnabled
        {
            get { return m_CacheEnabled; }
            set { m_CacheEnabled = value; }
        }
        public string CacheDir
        {
            get { return m_CacheDir; }
            private set { m_CacheDir = value; }
        }
        public string FilesDir
        {
            get { return m_FilesDir; }
            private set { m_FilesDir = value; }
        }
        public bool IsGettingFileNow
        {
            get { return m_IsGettingFileNow; }
            private set { m_IsGettingFileNow = value; }
        }
        public bool ClearCacheOnDispose
        {
            get { return m_ClearCacheOnDispose; }
            set { m_ClearCacheOnDispose = value; }
        }
        #endregion

        public void RunSyncronization()
        {
            // Does nothing unless CacheEnabled is already true, so CacheEnabled must be set before
            // this call.
            if (CacheEnabled)
            {
                if (fileWatcher != null)
                    fileWatcher.EnableRaisingEvents = true;
            }
        }
        public void StopSyncronization()
        {
            if (fileWatcher != null)
                fileWatcher.EnableRaisingEvents = false;
        }

        /// <summary>
        /// Deletes every file in the cache tree, then every top-level subfolder, and carries on
        /// past failures. Only the last failure is kept, and it is rethrown, wrapped, after all
        /// deletions were tried. A missing cache folder is not an error.
        /// </summary>
        public void ClearCache()
        {
            try
            {
                Exception e = null;
                
                if (Directory.Exists(CacheDir))
                {
                    string[] files = Directory.GetFiles(CacheDir, "*.*", SearchOption.AllDirectories);
                    foreach (string file in files)
                    {
                        try
                        {
                            File.Delete(file); 
                        }
                        catch (Exception ex) { e = ex; }
                    }
                    string[] dirs = Directory.GetDirectories(CacheDir);
                    foreach (string dir in dirs)
                    {
                        try
                        {
                            Directory.Delete(dir, true);
                        }
                        catch (Exception ex) { e = ex; }
                    }
                }

                if (e != null)
                    throw e;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при очистке кэша файлов.", ex);
            }
        }

        /// <summary>
        /// Returns an open stream that the caller owns, or null when filePath does not exist. With
        /// zip and the cache on, it reads an existing .cache file, or compresses into the cache
        /// when addToCache is set, or else compresses into memory. With zip and the cache off, it
        /// compresses into memory. Without zip, the cache on plus addToCache gives a cache copy,
        /// and anything else reads the source. Cache failures are raised through CacheError, and
        /// the file is then served from the source.
        /// </summary>
        public Stream GetFile(string filePath, bool zip, bool addToCache)
        {
            IsGettingFileNow = true;
            Stream file = null;
            try
            {
                try
                {
                    // Computed before the existence check because a missing source also needs it,
                    // to remove a stale cache copy.
                    string cacheFilePath = GetCacheFilePath(filePath, zip);
                    
                    if (File.Exists(filePath))
                    {
                        if (zip)
                        {
                            if (CacheEnabled)
                            {
                                if (File.Exists(cacheFilePath))
                                {
                                    // An existing compressed copy is served without comparing it
                                    // to the source; only the watcher deleting entries keeps it
                                    // current.
                                    file = ReadFile(cacheFilePath);
                                }
                                else
                                {
                                    if (addToCache)
                                    {
                                        try
                                        {
                                            ZipAndAddFileToCache(filePath, cacheFilePath);
                                            file = ReadFile(cacheFilePath);
                                        }
                                        catch (Exception ex)
                                        {
                                            string error = string.Format("Ошибка при сжатии и добавлении в кэш файла: \"{0}\".", cacheFilePath);
                                            FileCacheManagerErrorEventArgs errArgs = new FileCacheManagerErrorEventArgs(new Exception(error, ex));
                                            OnCacheError(errArgs);
                                            // This fallback compresses into memory so the request
                                            // still succeeds; if it also fails, the exception
                                            // reaches the caller.
                                            file = ZipFile(filePath);
                                        }
                                    }
                                    else
                                    {
                                        file = ZipFile(filePath);
                                    }
                                }
                            }
                            else
                            {
                                file = ZipFile(filePath);
                            }
                        }
                        else
                        {
                            if (CacheEnabled && addToCache)
                            {
                                string cacheDir = Path.GetDirectoryName(cacheFilePath);
                                try
                                {
                                    // An existing cache copy is served as is. Otherwise the cache
                                    // subfolder is created and the file copied into it. On failure
                                    // the source file is served directly instead.
                                    if (!File.Exists(cacheFilePath))
                                    {
                                        Directory.CreateDirectory(cacheDir);
                                        AddFileToCache(filePath, cacheFilePath);
                                    }
                                    file = ReadFile(cacheFilePath);
                                }
                                catch (Exception ex)
                                {
                                    string error = string.Format("Ошибка при добавлении без сжатия (копировании) файла \"{0}\" в кэш \"{1}\".", filePath, cacheFilePath);
                                    FileCacheManagerErrorEventArgs errArgs = new FileCacheManagerErrorEventArgs(new Exception(error, ex));
                                    OnCacheError(errArgs);
                                    file = ReadFile(filePath);
                                }
                            }
                            else
                            {
                                file = ReadFile(filePath);
                            }
                        }
                    }
                    else
                    {
                        // When the source is gone, the matching cache entry (compressed or plain,
                        // depending on zip) is deleted and null is returned; a delete failure is
                        // only reported through CacheError.
                        if (File.Exists(cacheFilePath))
                        {
                            try
                            {
                                File.Delete(cacheFilePath);
                            }
                            catch (Exception ex)
                            {
                                string error = string.Format("Ошибка при удалении файла \"{0}\" из кэша.", cacheFilePath);
                                FileCacheManagerErrorEventArgs errArgs = new FileCacheManagerErrorEventArgs(new Exception(error, ex));
                                OnCacheError(errArgs);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            finally
            {
                IsGettingFileNow = false;
            }

            return file;
        }

        #region FileSystemWatcher Event Handlers
        /// <summary>
        /// Error fires when the watcher's buffer overflows or it otherwise fails, and individual
        /// changes may then be lost. The whole cache is dropped rather than left possibly stale.
        /// </summary>
        private void fileWatcher_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                ClearCache();
            }
            catch (Exception ex)
            {
                string error = "Очистка кэша при переполнение буфера событий модуля синхронизации исходных файлов и файлов в кэше.";
                FileCacheManagerErrorEventArgs args = new FileCacheManagerErrorEventArgs(new Exception(error, ex));
                OnCacheError(args);
            }
        }
        private void fileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            // The old path is used because cache entries were created under the old name.
            UpdateCache(e.ChangeType, e.OldFullPath);
        }
        private void fileWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            UpdateCache(e.ChangeType, e.FullPath);
        }
        private void fileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            UpdateCache(e.ChangeType, e.FullPath);
        }
        #endregion

        /// <summary>
        /// Removes everything cached for sourcePath: its plain copy, its compressed copy and, when
        /// the path was a folder, the mirrored cache folder with its contents. Errors are reported
        /// through CacheError rather than thrown, because this runs in watcher event handlers.
        /// </summary>
        private void UpdateCache(WatcherChangeTypes changeType, string sourcePath)
        {
            try
            {
                FileInfo cacheFile = new FileInfo(GetCacheFilePath(sourcePath, false));
                FileInfo cacheFileCompressed = new FileInfo(GetCacheFilePath(sourcePath, true));
                DirectoryInfo cacheDirectory = new DirectoryInfo(GetCacheDirPath(sourcePath));
                if (cacheFile.Exists)
                    cacheFile.Delete();
                if (cacheFileCompressed.Exists)
                    cacheFileCompressed.Delete();
                if(cacheDirectory.Exists)
                {
                    FileInfo[] files = cacheDirectory.GetFiles("*.*", SearchOption.AllDirectories);
                    foreach (FileInfo file in files)
                    {
                        file.Delete();
                    }
                    cacheDirectory.Delete(true);
                }
            }
            catch (Exception ex)
            {
                string error =
                    string.Format("Ошибка синхронизации исходных файлов и файлов кэша в событии '{0}' при обработке пути: \"{1}\". ", changeType, sourcePath);
                FileCacheManagerErrorEventArgs args = new FileCacheManagerErrorEventArgs(new Exception(error, ex));
                OnCacheError(args);
            }
        }
        /// <summary>
        /// Removes FilesDir from filePath and trims leading separators, so Path.Combine does not
        /// treat the remainder as rooted and return it unchanged. The rest is then joined under
        /// CacheDir. Example: FilesDir C:\src, CacheDir C:\cache and file C:\src\x\b.txt give
        /// C:\cache\x\b.txt, or C:\cache\x\b.txt.cache when zip is set.
        /// </summary>
        private string GetCacheFilePath(string filePath, bool zip)
        {
            string path = filePath.Replace(FilesDir, "").TrimStart(new char[] { Path.DirectorySeparatorChar });
            string file =
                Path.Combine(CacheDir, path);
            if (zip)
                return file + cacheFileExtension;
            else
                return file;
        }
        private string GetCacheDirPath(string dirPath)
        {
            string path = dirPath.Replace(FilesDir, "").TrimStart(new char[] { Path.DirectorySeparatorChar });
            return Path.Combine(CacheDir, path);
        }
        /// <summary>
        /// Copies to a uniquely named temporary file next to the target and moves it into place
        /// only if no cache copy appeared in the meantime. The finally deletes any leftover
        /// temporary file, including when the move was skipped.
        /// </summary>
        private void AddFileToCache(string filePath, string cacheFile)
        {
            string tempFile = cacheFile + "." + Guid.NewGuid().ToString("N");
            try
            {
                File.Copy(filePath, tempFile);
                if (!File.Exists(cacheFile))
                    File.Move(tempFile, cacheFile);
            }
            finally
            {
                if (File.Exists(tempFile))
                    File.Delete(tempFile);
            }
        }
        /// <summary>
        /// Reads the whole file into one byte array and gzips it into a new MemoryStream. The
        /// GZipStream is opened with leaveOpen true, so disposing it flushes the compressed data
        /// without closing the memory stream handed back. A short read throws, wrapped with the
        /// file path.
        /// </summary>
        private Stream ZipFile(string filePath)
        {
            try
            {
                Stream zipedStream;
                zipedStream = new MemoryStream();
                using (FileStream original =
                   File.OpenRead(filePath))
                {
                    byte[] dataOriginal = new byte[original.Length];
                    int readedBytes = original.Read(dataOriginal, 0, dataOriginal.Length);
                    if (readedBytes != dataOriginal.Length)
                    {
                        string error =
                            string.Format("Ошибка при чтении файла: \"{0}\".", filePath) + Environment.NewLine +
                            string.Format("Размер считанных данных ({0} байт) не соответстует размеру файла ({1} байт).", readedBytes, dataOriginal.Length);
                        throw new Exception(error);
                    }
                    using (GZipStream zipStream =
                       new GZipStream(zipedStream, CompressionMode.Compress, true))
                    {
                        zipStream.Write(dataOriginal, 0, dataOriginal.Length);
                    }
                }
                return zipedStream;
            }
            catch (Exception ex)
            {
                string error =
                    string.Format("Ошибка при чтении и сжатии в память файла: \"{0}\".", filePath);
                throw new Exception(error, ex);
            }
        }
        /// <summary>
        /// Writes the compressed copy to a temporary file first and moves it to its final path
        /// only when complete, so a partial ".cache" file is never served.
        /// </summary>
        private void ZipAndAddFileToCache(string filePath, string cacheFile)
        {
            using (FileStream original = 
               File.OpenRead(filePath))
            {
                byte[] dataOriginal = new byte[original.Length];
                // One Read call is expected to fill the buffer; fewer bytes raise an error instead
                // of caching a truncated file.
                int readedBytes = original.Read(dataOriginal, 0, dataOriginal.Length);
                if (readedBytes != dataOriginal.Length)
                    throw new Exception(string.Format("Ошибка при чтении файла: \"{0}\".", filePath));

                string cacheDir = Path.GetDirectoryName(cacheFile);
                if (!Directory.Exists(cacheFile))
                    Directory.CreateDirectory(cacheDir);

                string tempFile = cacheFile + "." + Guid.NewGuid().ToString("N");
                try
                {
                    using (FileStream target =
                       File.Create(tempFile))
                    {
                        using (GZipStream zipStream =
                           new GZipStream(target, CompressionMode.Compress, true))
                        {
                            zipStream.Write(dataOriginal, 0, dataOriginal.Length);
                        }
                    }
                    // If another request already produced the cache file, this temporary copy is
                    // left for the finally block to delete.
                    if (!File.Exists(cacheFile))
                        File.Move(tempFile, cacheFile);
                }
                finally
                {
                    if (File.Exists(tempFile))
                        File.Delete(tempFile);
                }
            }
        }
        /// <summary>
        /// Opens for reading only. On failure, the message says whether the path lay under CacheDir
        /// (prefix compared ignoring case), and the original exception is kept as the inner one.
        /// </summary>
        private FileStream ReadFile(string filePath)
        {
            try
            {
                return File.OpenRead(filePath);
            }
            catch (Exception ex)
            {
                bool fromCache = filePath.StartsWith(CacheDir, StringComparison.CurrentCultureIgnoreCase);
                string error;
                if (fromCache)
                    error = string.Format("Ошибка при чтении из кэша файла: \"{0}\".", filePath);
                else
                    error = string.Format("Ошибка при чтении файла: \"{0}\".", filePath);
                throw new Exception(error, ex);
            }
        }

        /// <summary>
        /// Handlers run on whichever thread hit the error, including watcher event threads.
        /// </summary>
        private void OnCacheError(FileCacheManagerErrorEventArgs args)
        {
            if(m_CacheError != null)
                m_CacheError(this, args);
        }

        /// <summary>
        /// Runs at most once, under a lock on this instance. Only an explicit Dispose drops
        /// subscribers, disposes the watcher and, if ClearCacheOnDispose is set, clears the cache
        /// with errors ignored; the finalizer path only marks the object disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing, bool immediately)
        {
            lock (this)
            {
                if (disposed)
                    return;

                if (disposing)
                {
                    // Удаление событий
                    m_CacheError = null;

                    if (fileWatcher != null)
                        fileWatcher.Dispose();

                    if (ClearCacheOnDispose)
                    {
                        try
                        {
                            ClearCache();
                        }
                        catch
                        { }
                    }
                }

                disposed = true;
            }
        }
        /// <summary>
        /// Explicit interface implementation, so callers must cast to IDisposable or use a using
        /// block; the finalizer is suppressed afterwards.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true, false);
            GC.SuppressFinalize(this);
        }
        ~FileCacheManager()
        {
            Dispose(false, false);
        }
    }
}
