/*
 * Reads application updates from an FTP server laid out as /appName/version/... and writes them
 * into a local download directory. Every FTP request goes through an FtpClient created for that
 * call from the stored ConnectionParams and disposed before the call returns, so no connection is
 * kept between calls. GetUpdateItems walks one version folder recursively and turns server paths
 * into backslash-separated relative names. GetUpdateItem then takes one such entry and either
 * creates the local folder or passes it to GetUpdateFile, which downloads the file, writes it and
 * checks it. Most failures are rethrown as an Exception whose message names the application,
 * version or file, with the cause kept as the inner exception.
 */
namespace Allabex.ApplicationUpdate.Mono.DataServices
{
    using Allabex.ApplicationUpdate.Mono.DataServices.FTP;
    using Allabex.WCF.Common;
    using Allabex.WCF.UpdateService.Client;
    using Allabex.WCF.UpdateService.Common;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

    public class UpdateFtpService : IDisposable
    {
        /// <summary>
        /// Chunk size used when copying a downloaded file to disk, so it also sets how often
        /// DownloadFileProgress is raised.
        /// </summary>
        private static readonly int downloadBufferSize = CommonConstants.DownloadBufferSize;

        /// <summary>
        /// Raised once for each chunk GetUpdateFile writes; a handler that sets Cancel stops the
        /// copy, and the partly written file is deleted.
        /// </summary>
        public event EventHandler<DownloadFileProgressEventArgs> DownloadFileProgress;

        /// <summary>
        /// Raised once by SaveUpdateItem for an existing local file, reporting its whole size as
        /// done.
        /// </summary>
        public event EventHandler<UploadFileProgressEventArgs> UploadFileProgress;

        public UpdateFtpService(ConnectionParams connParams)
        {
            // Stores the object returned by Clone rather than the caller's instance.
            this.ConnectionParams = (ConnectionParams) connParams.Clone();
            this.TryConnect();
        }

        /// <summary>
        /// Lists the entries directly under /appName, which the server layout uses as version
        /// folder names; any failure is wrapped with the application name.
        /// </summary>
        public List<string> GetAvailableUpdateVersions(string appName)
        {
            List<string> dirContent;
            try
            {
                using (FtpClient client = new FtpClient(this.ConnectionParams))
                {
                    dirContent = client.ListDirectory('/' + appName);
                }
            }
            catch (Exception exc)
            {
                throw new Exception($"Ошибка при формировании списка доступных версий приложения '{appName}'.", exc);
            }
            return dirContent;
        }

        /// <summary>
        /// Maps one listing entry; an entry that is neither File nor Directory gets neither flag,
        /// and GetUpdateItem later rejects it. RelativeName still holds the full server path here,
        /// and GetUpdateItems cuts it down afterwards.
        /// </summary>
        private UpdateItemInfo GetUpdateItem(FTPFileInfo file)
        {
            UpdateItemInfo info = new UpdateItemInfo {
                Exists = true,
                IsExternal = true,
                RelativeName = file.FullName,
                LastWriteTime = file.FileDateTime
            };
            info.Size = file.Size;
            if (file.FileType == DirectoryEntryType.File)
            {
                info.IsFile = true;
            }
            else if (file.FileType == DirectoryEntryType.Directory)
            {
                info.IsDirectory = true;
            }
            return info;
        }

        /// <summary>
        /// Builds a depth-first list in which each directory comes just before its own contents, so
        /// a caller working through the list in order creates a folder before the files inside it.
        /// Every recursion level reuses the caller's open client.
        /// </summary>
        private List<UpdateItemInfo> GetUpdateItemsInternal(FtpClient ftpClient, string dir)
        {
            List<UpdateItemInfo> list = new List<UpdateItemInfo>();
            FTPDirectory directoryObj = ftpClient.ListDirectoryDetail(dir);
            foreach (FTPFileInfo info in directoryObj)
            {
                list.Add(this.GetUpdateItem(info));
                if (info.FileType == DirectoryEntryType.Directory)
                {
                    list.AddRange(this.GetUpdateItemsInternal(ftpClient, info.FullName));
                }
            }
            return list;
        }

        public void GetUpdateItem(string appName, string version, UpdateItemInfo updateItem, string downloadDir)
        {
            if (updateItem.IsDirectory)
            {
                try
                {
                    // Throws before anything is created if the relative name would lead outside
                    // downloadDir.
                    string path = CombineWithinDirectory(downloadDir, updateItem.RelativeName);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    // The initializer writes both timestamps to the folder on disk right away;
                    // CreationTime records the local creation time, not the server's.
                    DirectoryInfo info = new DirectoryInfo(path) {
                        CreationTime = DateTime.Now,
                        LastWriteTime = updateItem.LastWriteTime
                    };
                    // ReadOnly is not given to a folder: under Mono it takes away the folder's write
                    // permission, and the files of the update could not be written into it.
                    if (updateItem.Attributes.Has(FileAttributes.Hidden))
                    {
                        info.Attributes |= System.IO.FileAttributes.Hidden;
                    }
                }
                catch (Exception exc)
                {
                    throw new Exception($"Ошибка при обработке каталога \"{updateItem.RelativeName}\".", exc);
                }
            }
            else if (updateItem.IsFile)
            {
                this.GetUpdateFile(appName, version, updateItem, downloadDir);
            }
            else
            {
                // This ArgumentException is outside any try block, so it reaches the caller
                // unwrapped.
                throw new ArgumentException($"Сущность обновления '{updateItem.RelativeName}' не является ни каталогом, ни файлом.");
            }
        }

        public void GetUpdateFile(string appName, string version, UpdateItemInfo fileInfo, string downloadDir)
        {
            string relativeName = fileInfo.RelativeName;
            try
            {
                byte[] buffer;
                int num2;
                bool cancel = false;
                // Expected byte count from the listing; it is checked against both the downloaded
                // buffer and the file written to disk.
                int size = (int) fileInfo.Size;
                string path = CombineWithinDirectory(downloadDir, relativeName);
                long num4 = 0L;
                FileInfo info = new FileInfo(path);
                using (FtpClient client = new FtpClient(this.ConnectionParams))
                {
                    // RelativeName comes from GetUpdateItems with backslash separators, which are
                    // converted to '/' here, as GetFileContent does.
                    buffer = client.DownloadData($"/{appName}/{version}/{fileInfo.RelativeName.Replace(@"\", "/")}");
                    num2 = buffer.Length;
                    // Checking the size before touching the disk means a short or long download
                    // leaves any existing local file as it was.
                    if (num2 != size)
                    {
                        throw new Exception($"Размер загруженных с FTP сервера данных ({num2} байт) не совпадает с указанным размером файла ({size} байт).");
                    }
                }
                if (info.Exists)
                {
                    // Clears ReadOnly and Hidden on an earlier copy so that File.Create can
                    // overwrite it.
                    info.Attributes = System.IO.FileAttributes.Normal;
                }
                string directoryName = Path.GetDirectoryName(path);
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
                using (MemoryStream stream = new MemoryStream(buffer))
                {
                    using (FileStream stream2 = File.Create(path))
                    {
                        // The whole file is already in memory, and it is copied in chunks only so
                        // that progress can be reported. With a 4096-byte buffer, a 10000-byte
                        // file is read as 4096, 4096, 1808 and then 0 bytes, which raises three
                        // events with running totals 4096, 8192 and 10000.
                        while (true)
                        {
                            byte[] buffer2 = new byte[downloadBufferSize];
                            int count = stream.Read(buffer2, 0, downloadBufferSize);
                            num4 += count;
                            if (count == 0)
                            {
                                break;
                            }
                            stream2.Write(buffer2, 0, count);
                            if (DownloadFileProgress != null)
                            {
                                // An exception thrown by a handler is only written to debug
                                // output, so a faulty subscriber cannot break the download.
                                try
                                {
                                    // Arguments are the relative name, the file size passed twice,
                                    // the bytes in this chunk and the running total.
                                    DownloadFileProgressEventArgs e = new DownloadFileProgressEventArgs(relativeName, size, size, count, num4);
                                    this.DownloadFileProgress(this, e);
                                    cancel = e.Cancel;
                                }
                                catch (Exception exc)
                                {
                                    Debug.WriteLine(exc.ToString());
                                }
                            }
                            if (cancel)
                            {
                                break;
                            }
                        }
                    }
                }
                // The FileInfo was created before the file was written, so without Refresh its
                // Exists and Length would still describe the old state.
                info.Refresh();
                if (cancel)
                {
                    if (info.Exists)
                    {
                        info.Delete();
                    }
                }
                else
                {
                    // Second check, on the file as written, against the size from the listing.
                    if (info.Length != size)
                    {
                        throw new Exception($"Размер загруженного файла ({info.Length} байт) не совпадает с размером исходного файла ({size} байт).");
                    }
                    if (info.Exists)
                    {
                        info.CreationTime = DateTime.Now;
                        // DateTime.MinValue is taken to mean the time is unknown, and the local
                        // write time is then left as set by the write.
                        if (fileInfo.LastWriteTime != DateTime.MinValue)
                        {
                            info.LastWriteTime = fileInfo.LastWriteTime;
                        }
                        // Attributes are applied last; a ReadOnly flag set earlier would make the
                        // timestamp changes above fail.
                        if (fileInfo.Attributes.Has(FileAttributes.ReadOnly))
                        {
                            info.Attributes |= System.IO.FileAttributes.ReadOnly;
                        }
                        if (fileInfo.Attributes.Has(FileAttributes.Hidden))
                        {
                            info.Attributes |= System.IO.FileAttributes.Hidden;
                        }
                    }
                }
            }
            catch (Exception exception2)
            {
                throw new Exception($"Ошибка при загрузке файла \"{relativeName}\".", exception2);
            }
        }

        /// <summary>
        /// Resolves relativeName under baseDir and rejects any result outside it. For example,
        /// baseDir "/tmp/dl" with "../x" gives "/tmp/x" and throws, while "bin/a.dll" gives
        /// "/tmp/dl/bin/a.dll". A rooted relativeName replaces baseDir in Path.Combine, so it is
        /// caught here as well. An empty baseDir is measured against the current directory.
        /// </summary>
        private static string CombineWithinDirectory(string baseDir, string relativeName)
        {
            string path = Path.Combine(baseDir, relativeName);
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Adding the separator to root stops a sibling such as "/tmp/dl2" from passing as
            // inside "/tmp/dl". The comparison ignores case.
            if (!string.Equals(full, root, StringComparison.OrdinalIgnoreCase) && !full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException($"Путь \"{relativeName}\" выходит за пределы каталога загрузки.");
            }
            return path;
        }

        /// <summary>
        /// The Version object is written into the path through its string form, for example
        /// "1.2.3", and backslashes in fileName become '/'.
        /// </summary>
        public byte[] GetFileContent(string appName, Version version, string fileName)
        {
            byte[] buffer;
            try
            {
                using (FtpClient client = new FtpClient(this.ConnectionParams))
                {
                    buffer = client.DownloadData($"/{appName}/{version}/{fileName.Replace(@"\", "/")}");
                }
            }
            catch (Exception exc)
            {
                throw new Exception($"Ошибка при загрузке файла \"{fileName}\".", exc);
            }
            return buffer;
        }

        /// <summary>
        /// For appName "app" and version "1.0", str is "/app/1.0". A listed path
        /// "/app/1.0/bin/a.dll" loses that prefix to become "/bin/a.dll", then "\bin\a.dll", then
        /// after the trim "bin\a.dll". This works only if every full name returned by the listing
        /// starts with str.
        /// </summary>
        public List<UpdateItemInfo> GetUpdateItems(string appName, string version)
        {
            List<UpdateItemInfo> updateItems;
            try
            {
                using (FtpClient client = new FtpClient(this.ConnectionParams))
                {
                    string str = '/' + appName + '/' + version;
                    updateItems = this.GetUpdateItemsInternal(client, str);
                    foreach (UpdateItemInfo info in updateItems)
                    {
                        info.RelativeName = info.RelativeName.Remove(0, str.Length);
                        info.RelativeName = info.RelativeName.Replace('/', '\\').Trim(new char[] { '\\' });
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception($"Ошибка при формировании списка файлов, входящих в обновление версии {{{version}}} приложения '{appName}'.", exc);
            }
            return updateItems;
        }

        public VersionHistory GetVersionHistory(string appName, string version)
        {
            try
            {
                using (FtpClient client = new FtpClient(this.ConnectionParams))
                {
                    // The history file is decoded as UTF-8 text.
                    byte[] bytes = client.DownloadData($"/{appName}/{version}/{AppUpdateConstants.HistoryFileName}");
                    VersionHistory history2 = new VersionHistory {
                        Text = Encoding.UTF8.GetString(bytes)
                    };
                    return history2;
                }
            }
            catch (Exception exc)
            {
                throw new Exception($"Ошибка при получении истории версий приложения '{appName}'.", exc);
            }
        }

        public void SaveUpdateItem(string appName, string version, UpdateItemInfo updateItem, bool zip, bool rewrite)
        {
            if (updateItem.IsDirectory)
            {
                string relativeName = updateItem.RelativeName;
                try
                {
                }
                catch (Exception exc)
                {
                    throw new Exception($"Ошибка при обработке каталога \"{relativeName}\".", exc);
                }
            }
            else
            {
                if (!updateItem.IsFile)
                {
                    // Thrown outside the try block, so it is not wrapped like the other errors.
                    throw new ArgumentException("Сущность обновления не является ни каталогом, ни файлом.");
                }
                string str2 = updateItem.RelativeName;
                string path = updateItem.Path;
                try
                {
                    // The file branch sends nothing to the server; it checks that the local file
                    // exists and reports its whole size through one progress event.
                    if (File.Exists(path))
                    {
                        if (this.UploadFileProgress != null)
                        {
                            try
                            {
                                UploadFileProgressEventArgs e = new UploadFileProgressEventArgs(str2, updateItem.Size, updateItem.Size, (int) updateItem.Size, updateItem.Size);
                                this.UploadFileProgress(this, e);
                            }
                            catch (Exception exc)
                            {
                                Debug.WriteLine(exc.ToString());
                            }
                        }
                    }
                    else
                    {
                        // Caught by the handler below and rethrown there with the relative name.
                        throw new Exception($"Загружаемый файл \"{path}\" не найден.");
                    }
                }
                catch (Exception exception2)
                {
                    throw new Exception($"Ошибка при загрузке файла \"{str2}\".", exception2);
                }
            }
        }

        public void TryConnect()
        {
        }

        public void UpdateDownloadingBegin(string appName, string version)
        {
        }

        public void UpdateDownloadingEnd(string appName, string version)
        {
        }

        public void UpdateUploadingBegin(string appName, string version)
        {
        }

        public void UpdateUploadingEnd(string appName, string version)
        {
        }

        public ConnectionParams ConnectionParams { get; set; }

        /// <summary>
        /// Only detaches event subscribers; there is no connection to close, because each call
        /// disposes its own FtpClient.
        /// </summary>
        public void Dispose()
        {
            this.DownloadFileProgress = null;
            this.UploadFileProgress = null;
        }
    }
}
