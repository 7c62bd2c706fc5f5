/*
 * Each public method switches on the configured storage type and sends the request to one of three
 * back ends: a folder tree on disk, a SQL Server table, or another upload service reached through
 * a client proxy. Uploads arrive in chunks. SaveFileContent appends each chunk to a hidden
 * per-user temp file in TempDir, next to a hidden info file. CheckBeforeSaveFile and
 * GetUploadUncompletedFileInfo inspect or clean up that pair of files, and the final chunk moves
 * the temp file into the uploads tree or inserts it into the table. Path helpers resolve links
 * under the configured folders and refuse any path that escapes them. Proxied calls create a fresh
 * client, dispose it afterwards and wrap a failed call in RedirectServiceException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Common;
using Allabex.WCF.UploadService.Configuration;
using ClientService = Allabex.WCF.UploadService.Client.UploadService;

namespace Allabex.WCF.UploadService
{
    /// <summary>
    /// Acts for one UploadService. Its Settings choose the back end and folders, and its
    /// Credentials.UserName names the per-user temp files and upload folders. Methods that build
    /// such names throw ArgumentException when the user name is empty.
    /// </summary>
    public class UploadServiceManager
    {
        #region Constructors

        /// <summary>
        /// Keeps the service for the life of the manager. Nothing checks it for null here, so a
        /// null service only fails when a method first reads Settings or Credentials.
        /// </summary>
        public UploadServiceManager(UploadService service)
        {
            Service = service;
        }

        #endregion

        #region Properties

        private UploadService service;
        /// <summary>
        /// Set only from the constructor through the private setter, so every method reads its
        /// settings and credentials from the same service object.
        /// </summary>
        public UploadService Service
        {
            get { return service; }
            private set { service = value; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// SQL table used by the Database back end. The queries here read and write its file_name,
        /// file_data and guid columns and find rows by guid. The name is spliced into the SQL text
        /// rather than passed as a parameter.
        /// </summary>
        private string tableName = "file_storage";

        #endregion

        #region Methods

        /// <summary>
        /// Returns the largest accepted upload in bytes. The local back ends treat the configured
        /// request limit as kilobytes and multiply it by 1024, so a limit of 4096 gives 4194304
        /// bytes. The UploadService back end asks the remote service instead.
        /// </summary>
        public long MaxUploadFileSize()
        {
            long res;
            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    res = UploadService.WebSettings.Params.HttpRuntime.MaxRequestLength*1024;
                    break;
                case StorageType.UploadService:
                    // The client is created before the try block, so a failure while building it
                    // passes out unwrapped. Only errors from the call itself become
                    // RedirectServiceException, and the finally block disposes the client on every
                    // path after creation. The other proxied branches follow the same pattern.
                    var clientService = OpenServiceConnection();
                    try
                    {
                        res = clientService.MaxUploadFileSize();
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                    break;
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }

            return res;
        }

        /// <summary>
        /// Текущее время
        /// </summary>
        public DateTime GetServerDateTime()
        {
            DateTime res;
            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // The local back ends report this web server's local time, not UTC. The
                    // proxied back end reports the remote server's clock, so callers see the clock
                    // of whichever machine holds the files.
                    res = DateTime.Now;
                    break;
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        res = clientService.GetServerDateTime();
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                    break;
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }

            return res;
        }

        /// <summary>
        /// Проверка существования файла по ссылке на него.
        /// </summary>
        public bool FileExist(string fileLink)
        {
            if (string.IsNullOrEmpty(fileLink)) throw new ArgumentException("Ссылка на файл пуста.", "fileLink");
            // Refusing the volume separator (':' on Windows) keeps a link from naming a
            // drive-rooted absolute path. Climbing out with '..' is caught later by
            // CombineWithinDir.
            if (fileLink.Contains(Path.VolumeSeparatorChar)) throw new ArgumentException("Недопустимый символ '{0}' в имени ссылки.".FormatStr(Path.VolumeSeparatorChar));
            bool res;
            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                    // OpenFileSystemConnection only makes sure a UNC share is connected. The
                    // object it returns disposes nothing, so leaving this using block does not
                    // disconnect the share.
                    using (OpenFileSystemConnection())
                    {
                        // The link is treated as a path relative to UploadsDir. CombineWithinDir
                        // throws ArgumentException if the link resolves outside that folder.
                        var fileInfo = new FileInfo(FilePath(fileLink));
                        res = fileInfo.Exists;
                    }
                    break;
                case StorageType.Database:
                    using (var conn = OpenDbConnection())
                    {
                        var selectStr = "SELECT file_name FROM {0} WHERE guid=@guid".FormatStr(tableName);
                        using (var selCommand = new SqlCommand(selectStr, conn))
                        {
                            selCommand.Parameters.AddWithValue("@guid", fileLink);
                            // ExecuteScalar returns null when no row matches the guid, which gives
                            // false. A matching row whose file_name is NULL yields DBNull, and
                            // that still counts as existing.
                            res = selCommand.ExecuteScalar() != null;
                        }
                    }
                    break;
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        res = clientService.FileExist(fileLink);
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                    break;
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }
            return res;
        }

        /// <summary>
        /// Describes a stored file, or returns null when the link matches nothing. LoadCompleted is
        /// set to true in both local branches because only finished uploads are kept in these
        /// places; partial uploads are reported by GetUploadUncompletedFileInfo.
        /// </summary>
        public TransferFileInfo GetFileInfo(string fileLink)
        {
            if (string.IsNullOrEmpty(fileLink)) throw new ArgumentException("Ссылка на файл пуста.", "fileLink");
            if (fileLink.Contains(Path.VolumeSeparatorChar)) throw new ArgumentException("Недопустимый символ '{0}' в имени ссылки.".FormatStr(Path.VolumeSeparatorChar), "fileLink");
            TransferFileInfo res;
            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                    using (OpenFileSystemConnection())
                    {
                        var fileInfo = new FileInfo(FilePath(fileLink));
                        if (fileInfo.Exists)
                        {
                            var info = new TransferFileInfo(fileInfo.FullName, true);
                            // Полностью загрузил файл.
                            info.LoadCompleted = true;
                            // FileName is only the last segment of the link, so a link such as
                            // user1\\date\\a.txt yields a.txt.
                            info.FileName = Path.GetFileName(fileLink);
                            res = info;
                        }
                        else res = null;
                    }
                    break;
                case StorageType.Database:
                    using (var conn = OpenDbConnection())
                    {
                        var selectStr = "SELECT file_name, file_data FROM {0} WHERE guid=@guid".FormatStr(tableName);
                        using (var selCommand = new SqlCommand(selectStr, conn))
                        {
                            selCommand.Parameters.AddWithValue("@guid", fileLink);
                            using (var dbReader = selCommand.ExecuteReader(CommandBehavior.SingleResult))
                            {
                                // Only the first row is read. The whole file_data blob is loaded
                                // into memory to get its length and MD5 checksum, so the cost
                                // grows with the size of the stored file.
                                if (dbReader.HasRows)
                                {
                                    dbReader.Read();
                                    // file_name is trimmed because SaveFileContent writes it as a
                                    // fixed-width NChar(255) value, which is padded with spaces.
                                    var fileName = ((string)dbReader["file_name"]).Trim();
                                    var fileData = (byte[])dbReader["file_data"];
                                    var info = new TransferFileInfo();
                                    info.LoadCompleted = true;
                                    info.FileName = fileName;
                                    info.Size = fileData.Length;
                                    info.Checksum = fileData.CalcMD5Hash();
                                    res = info;
                                }
                                else res = null;
                            }
                        }
                    }
                    break;
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        res = clientService.GetFileInfo(fileLink);
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                    break;
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }

            return res;
        }

        /// <summary>
        /// Reports how much of an interrupted upload the server already holds. fileName must be the
        /// same checksum-prefixed name that CreateFileName builds, because SaveFileContent names
        /// the temp and info files from that value; a plain file name finds nothing and returns
        /// null.
        /// </summary>
        public TransferFileInfo GetUploadUncompletedFileInfo(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentException("Пустое имя файла.", "fileName");
            if (fileName.Contains(Path.VolumeSeparatorChar)) throw new ArgumentException("Недопустимый символ '{0}' в имени файла.".FormatStr(Path.VolumeSeparatorChar), "fileName");
            var userName = Service.Credentials.UserName;
            if (string.IsNullOrEmpty(userName)) throw new ArgumentException("Не передано имя пользователя.", "fileName");

            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // Both local back ends keep partial uploads on disk in TempDir, so Database
                    // storage is handled the same way here until the final chunk arrives.
                    var tempFileInfo = new FileInfo(TempFilePath(userName, fileName));
                    var infoTmpFileInfo = new FileInfo(InfoFilePath(userName, fileName));
                    if (tempFileInfo.Exists && infoTmpFileInfo.Exists)
                    {
                        var transferInfo = TransferFileInfo.LoadFromFile(infoTmpFileInfo.FullName);
                        // пока не полностью загружен.
                        transferInfo.LoadCompleted = false;
                        // Size is replaced by the current length of the temp file, which is the
                        // number of bytes already appended. After three 1 MB chunks it reads
                        // 3145728, which a client can use as the offset to resume from.
                        transferInfo.Size = tempFileInfo.Length;
                        return transferInfo;
                    }
                    // A temp file without its info file, or an info file without its temp file, is
                    // treated as no resumable upload.
                    return null;
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        return clientService.GetUploadUncompletedFileInfo(fileName);
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }
        }

        /// <summary>
        /// Получение части содержимого файла.
        /// </summary>
        /// <param name="fileLink">Ссылка на файл.</param>
        /// <param name="beginByte">Начало запрашиваемого интервала.</param>
        /// <param name="endByte">Окончание запрашиваемого интервала.</param>
        /// <param name="zip">Поджимать запрашиваемую часть файла.</param>
        public FilePartContent GetFileContent(string fileLink, long beginByte, long endByte, bool zip)
        {
            // Both ends of the interval are inclusive, so endByte equal to beginByte asks for one
            // byte. A reversed interval is refused before any storage is touched.
            if (string.IsNullOrEmpty(fileLink)) throw new ArgumentException("Ссылка на файл пуста.", "fileLink");
            if (fileLink.Contains(Path.VolumeSeparatorChar)) throw new ArgumentException("Недопустимый символ '{0}' в имени ссылки.".FormatStr(Path.VolumeSeparatorChar), "fileLink");
            if (endByte < beginByte) throw new ArgumentException("Окончание запрашиваемой позиции файла {0} должно быть больше или равно начальной позиции {1}.".FormatStr(endByte, beginByte), "beginByte endByte");

            // The response echoes the requested link and interval, so callers and error reports
            // can tell which block it carries.
            var res = new FilePartContent();
            // запомним имя файла для расширенной информации об исключении
            res.FileName = fileLink;
            // запомним запрашиваемый интервал файла
            res.BeginByte = beginByte;
            res.EndByte = endByte;

            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                    try
                    {
                        using (OpenFileSystemConnection())
                        {
                            var fileInfo = new FileInfo(FilePath(fileLink));
                            if (fileInfo.Exists)
                            {
                                if (fileInfo.Length > 0)
                                {
                                    using (var file = fileInfo.OpenRead())
                                    {
                                        // A FileStream allows seeking past its end. The read that
                                        // follows then returns zero bytes, and an empty block is
                                        // sent.
                                        file.Position = beginByte;
                                        // The interval is inclusive, so beginByte 0 and endByte
                                        // 1023 give 1024 bytes. The buffer is allocated at the
                                        // requested size even when the file is shorter, and a
                                        // single Read may return fewer bytes, so the response is
                                        // cut to the number of bytes actually read.
                                        var bytesToRead = endByte - beginByte + 1;
                                        var inBuffer = new Byte[bytesToRead];
                                        if (zip)
                                        {
                                            // The GZip stream is opened with leaveOpen, so
                                            // disposing it writes the gzip trailer and still
                                            // leaves the MemoryStream readable for ToArray.
                                            // Calling ToArray before that disposal would give an
                                            // incomplete archive.
                                            using (var outStream = new MemoryStream())
                                            {
                                                // считаем блок из файла
                                                int bytesReaded = file.Read(inBuffer, 0, inBuffer.Length);
                                                // сожмём считанный блок
                                                using (var zipStream = new GZipStream(outStream, CompressionMode.Compress, leaveOpen: true))
                                                    zipStream.Write(inBuffer, 0, bytesReaded);
                                                // запишем сжатый блок в ответ
                                                res.Content = outStream.ToArray();
                                                // если сжатие не дало эффекта, то будем передавать не сжатый блок
                                                if (res.Content.Length >= bytesReaded)
                                                {
                                                    // If compression does not make the block smaller, as
                                                    // with tiny or already-compressed data, the raw
                                                    // bytes are sent with Zipped set to false. The
                                                    // receiver must therefore check Zipped rather than
                                                    // rely on the zip flag it sent.
                                                    res.Zipped = false;
                                                    res.Content = new byte[bytesReaded];
                                                    Buffer.BlockCopy(inBuffer, 0, res.Content, 0, bytesReaded); // запишем несжатый блок в ответ
                                                }
                                                else res.Zipped = true;
                                            }
                                        }
                                        else
                                        {
                                            res.Zipped = false;
                                            int bytesRead = file.Read(inBuffer, 0, inBuffer.Length);
                                            res.Content = new byte[bytesRead];
                                            Buffer.BlockCopy(inBuffer, 0, res.Content, 0, bytesRead);
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty file returns an empty block, whatever interval was
                                    // asked for.
                                    res.Zipped = false;
                                    res.Content = new byte[0];
                                }
                                return res;
                            }
                            else throw new Exception("Файл \"{0}\" не найден.".FormatStr(fileLink));
                        }
                    }
                    catch (IOException)
                    {
                        // IO errors are rethrown unchanged, with their original stack trace. Other
                        // exceptions, including the not-found exception above, leave the method
                        // the same way.
                        throw;
                    }
                case StorageType.Database:
                    using (var db_conn = OpenDbConnection())
                    {
                        byte[] fileBuffer;
                        // The slice is read inside SQL Server. TEXTPTR gets a pointer to the image
                        // column of the row with this guid, and READTEXT returns bytesToRead bytes
                        // starting at the zero-based offset beginByte. For example, beginByte 1024
                        // and endByte 2047 read the second kilobyte. The offsets are written into
                        // the SQL text as numbers, while the guid is passed as a parameter.
                        var bytesToRead = endByte - beginByte + 1;

                        string sqlStr = "DECLARE @ptr varbinary(16);" + Environment.NewLine;
                        sqlStr += "SELECT @ptr=TEXTPTR(file_data) FROM {0} WHERE guid=@guid;".FormatStr(tableName) + Environment.NewLine;
                        sqlStr += "READTEXT {0}.file_data @ptr {1} {2} HOLDLOCK".FormatStr(tableName, beginByte, bytesToRead);

                        using (var command = new SqlCommand(sqlStr, db_conn))
                        {
                            command.Parameters.AddWithValue("@guid", fileLink);
                            // ExecuteScalar returns the first column of the first result, which
                            // here is the data returned by READTEXT.
                            fileBuffer = (byte[])command.ExecuteScalar();
                        }

                        // The same compress-or-fall-back rule as in the file system branch
                        // applies. Here the whole returned slice is compressed.
                        if (zip)
                        {
                            using (var outStream = new MemoryStream())
                            {
                                // сожмём считанный блок
                                using (var zipStream = new GZipStream(outStream, CompressionMode.Compress, leaveOpen: true))
                                    zipStream.Write(fileBuffer, 0, fileBuffer.Length);
                                // запишем сжатый блок в ответ
                                res.Content = outStream.ToArray();
                                // если сжатие не дало эффекта, то будем передавать не сжатый блок
                                if (res.Content.Length >= fileBuffer.Length)
                                {
                                    res.Zipped = false;
                                    res.Content = fileBuffer; // запишем несжатый блок в ответ
                                }
                                else res.Zipped = true;
                            }
                        }
                        else
                        {
                            res.Zipped = false;
                            res.Content = fileBuffer;
                        }
                        return res;
                    }
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        // The remote service applies the interval and the zip choice itself. Its
                        // FilePartContent replaces the local one, so the echoed name and interval
                        // come from the remote reply.
                        res = clientService.DownloadFileContent(fileLink, beginByte, endByte, zip);
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                    return res;
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }
        }

        /// <summary>
        /// Проверка перед сохранением загружаемого файла
        /// </summary>
        /// <returns>Сообщение об ошибке, если проверка не удалась. Empty, если проверка прошла успешно.</returns>
        public string CheckBeforeSaveFile(UploadFileParams uploadFileParams)
        {
            // Problems are collected as newline-separated messages instead of being thrown, so a
            // client sees every reason at once. An empty result means the upload may start. A
            // missing user name or an unknown storage type throws instead.
            var res = "";

            // A drive-qualified name only adds a message. The checks below still run with that
            // name.
            if (uploadFileParams.FileInfo.FileName.Contains(Path.VolumeSeparatorChar))
                res += "Путь в имени файла должен быть относительным.";
            var userName = Service.Credentials.UserName;
            if (string.IsNullOrEmpty(userName)) throw new ArgumentException("Не передано имя пользователя.", "fileName");

            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // Uploads are keyed by checksum plus name, so the same name with different
                    // content does not collide: checksum C and name report.pdf give C_report.pdf.
                    var fileNameGuid = CreateFileName(uploadFileParams.FileInfo.Checksum, uploadFileParams.FileInfo.FileName);
                    using (OpenFileSystemConnection())
                    {
                        // Only today's folder is checked, because SaveFileContent files finished
                        // uploads under the current date. A copy uploaded on an earlier day does
                        // not count as existing.
                        var fileInfo = new FileInfo(FilePath(userName, DateTime.Today, fileNameGuid));
                        if (fileInfo.Exists)
                        {
                            if (!uploadFileParams.Rewrite)
                                res += Environment.NewLine + "Файл \"{0}\" уже существует на сервере.".FormatStr(fileNameGuid);
                        }
                    }
                    var tempFileInfo = new FileInfo(TempFilePath(userName, fileNameGuid));
                    var infoTmpFileInfo = new FileInfo(InfoFilePath(userName, fileNameGuid));
                    // The configured request limit is treated as kilobytes and maxSize is in
                    // bytes. The message reports megabytes by integer division, so 4096 gives 4,
                    // and 5000 (5120000 bytes) also gives 4.
                    var maxSize = UploadService.WebSettings.Params.HttpRuntime.MaxRequestLength * 1024;
                    if (uploadFileParams.FileInfo.Size > maxSize)
                        res += Environment.NewLine + "Превышен максимально допустимый размер файла: {0} Мбайт.".FormatStr(maxSize / (1024 * 1024));
                    // Clears leftovers of an earlier upload of the same name so that
                    // SaveFileContent starts from a consistent pair of files. Partial uploads
                    // whose checksum matches are kept for resuming; mismatched or orphaned files
                    // are deleted.
                    try
                    {
                        // A temp file without an info file cannot be matched to any checksum, so
                        // it is deleted.
                        if (tempFileInfo.Exists)
                        {
                            if (infoTmpFileInfo.Exists)
                            {
                                // A temp file that already has the expected size is checked by
                                // hashing its whole content, since the hash is the only way to
                                // tell a finished copy from one with different bytes.
                                if (tempFileInfo.Length == uploadFileParams.FileInfo.Size)
                                {
                                    var tempFileData = File.ReadAllBytes(tempFileInfo.FullName);
                                    var tempFileCheckSum = tempFileData.CalcMD5Hash();
                                    if (tempFileCheckSum != uploadFileParams.FileInfo.Checksum)
                                    {
                                        tempFileInfo.Delete();
                                        infoTmpFileInfo.Delete();
                                    }
                                }
                                else
                                {
                                    // For a shorter temp file the stored info decides. A different
                                    // checksum, or an info file that cannot be read, removes both
                                    // files so the upload restarts from zero.
                                    try
                                    {
                                        var transferInfo = TransferFileInfo.LoadFromFile(infoTmpFileInfo.FullName);
                                        if (transferInfo.Checksum != uploadFileParams.FileInfo.Checksum)
                                        {
                                            tempFileInfo.Delete();
                                            infoTmpFileInfo.Delete();
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        tempFileInfo.Delete();
                                        infoTmpFileInfo.Delete();
                                    }
                                }
                            }
                            else tempFileInfo.Delete();
                        }
                        else
                        {
                            // An info file without its temp file has nothing to resume and is
                            // removed.
                            if (infoTmpFileInfo.Exists)
                                infoTmpFileInfo.Delete();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed delete is reported as a message with the exception text rather
                        // than thrown.
                        res += Environment.NewLine + "Не удалось удалить временные файлы, оставшиеся от предыдущей загрузки." + Environment.NewLine + ex.ToString();
                    }
                    // Every message is joined with a leading newline, so trimming CR and LF
                    // removes the line break before the first message.
                    return res.Trim('\n', '\r');
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        return clientService.CheckBeforeUploadFile(uploadFileParams);
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }
        }

        /// <summary>
        /// Сохранение части содержимого на сервер
        /// </summary>
        /// <param name="transferInfo">Общая информация о файле.</param>
        /// <param name="filePart">Часть содержимого для сохранения.</param>
        /// <param name="rewrite">Перезаписать существующий файл.</param>
        /// <returns>Полученная ссылка на загруженный файл.</returns>
        public FileLink SaveFileContent(TransferFileInfo transferInfo, FilePartContent filePart, bool rewrite)
        {
            // Appends one chunk of an upload and, on the final chunk, publishes the file. Chunks
            // are written in arrival order with FileMode.Append. BeginByte and EndByte are used
            // only to size the decompression buffer, so parts must be sent in sequence and without
            // repeats. Returns null for each non-final chunk and a FileLink for the final one.
            if (transferInfo.FileName.Contains(Path.VolumeSeparatorChar)) throw new ArgumentException("Путь в имени файла должен быть относительным.", "transferInfo");
            var userName = Service.Credentials.UserName;
            if (string.IsNullOrEmpty(userName)) throw new ArgumentException("Не передано имя пользователя.", "fileName");

            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // The temp and info names come from the checksum and the name, so a resumed
                    // upload of the same content reaches the same pair of files.
                    var fileName = CreateFileName(transferInfo.Checksum, transferInfo.FileName);
                    var tempFileInfo = new FileInfo(TempFilePath(userName, fileName));
                    var infoTmpFileInfo = new FileInfo(InfoFilePath(userName, fileName));

                    if (tempFileInfo.Exists && infoTmpFileInfo.Exists)
                    {
                        TransferFileInfo tmpInfo;
                        try
                        {
                            // Если код дошёл до сюда, то имя содержимого файла совпадает, но с момента первой загрузки файла,
                            // файл, названный так же, мог быть перезаписан на сервер с другим содержимым.
                            tmpInfo = TransferFileInfo.LoadFromFile(infoTmpFileInfo.FullName);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("На сервере присутствует недозагруженный файл, информация о котором повреждена.", ex);
                        }
                        // A leftover from different content under the same name stops the upload
                        // instead of being mixed in. The comparison ignores case.
                        // CheckBeforeSaveFile deletes such pairs when it is called first.
                        if (!tmpInfo.Checksum.Equals(transferInfo.Checksum, StringComparison.InvariantCultureIgnoreCase))
                            throw new Exception("На сервере присутствует недозагруженный файл, который устарел.");
                    }
                    // если файла нет на сервере, создадим пустой файл
                    if (!tempFileInfo.Exists)
                    {
                        // Refresh reloads the cached FileInfo state after the file is created, so
                        // Attributes is read from the new file before Hidden is added.
                        tempFileInfo.CreateFile();
                        tempFileInfo.Refresh();
                        tempFileInfo.Attributes = tempFileInfo.Attributes.Add(FileAttributes.Hidden);
                    }
                    // открываем поток на дозапись в файл
                    using (var sourceFile = tempFileInfo.Open(FileMode.Append, FileAccess.Write, FileShare.None))
                    {
                        // если часть содержимого была заархивирована
                        if (filePart.Zipped)
                        {
                            // то создадим поток для разархивирования
                            using (var ms = new MemoryStream(filePart.Content))
                            using (var sourceZipStream = new GZipStream(ms, CompressionMode.Decompress, leaveOpen: true))
                            {
                                // The decompressed size comes from the inclusive interval:
                                // BeginByte 1048576 and EndByte 2097151 give 1048576 bytes. The
                                // loop keeps reading because GZipStream may return fewer bytes per
                                // call, and it stops early if the stream ends, so only bytesReaded
                                // bytes are appended.
                                var blockSize = (int)(filePart.EndByte - filePart.BeginByte + 1);
                                var rawBuffer = new byte[blockSize];
                                // разархивируем часть содержимого во временный буфер
                                var bytesReaded = 0;
                                int readNow;
                                while (bytesReaded < blockSize && (readNow = sourceZipStream.Read(rawBuffer, bytesReaded, blockSize - bytesReaded)) > 0)
                                    bytesReaded += readNow;

                                try
                                {
                                    // добавим в конец файла разархивированную часть содержимого
                                    sourceFile.Write(rawBuffer, 0, bytesReaded);
                                    sourceFile.Flush();
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception("Ошибка при сохранении загруженных данных в файл: \"{0}\".".FormatStr(fileName), ex);
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                // добавим в конец файла часть содержимого
                                sourceFile.Write(filePart.Content, 0, filePart.Content.Length);
                                sourceFile.Flush();
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("Ошибка при сохранении загруженных данных в файл: \"{0}\".".FormatStr(fileName), ex);
                            }
                        }
                        // The info file is written once, after the first chunk is on disk, with
                        // LoadCompleted set to false. Later chunks find it and leave it unchanged.
                        if (!infoTmpFileInfo.Exists)
                        {
                            transferInfo.LoadCompleted = false;
                            transferInfo.SaveToHiddenFile(infoTmpFileInfo.FullName);
                            infoTmpFileInfo.Refresh();
                        }
                    }
                    // если это была последняя часть содержимого
                    if (filePart.IsFinal)
                    {
                        // удалим временный файл сведений о загружаемом файле
                        infoTmpFileInfo.Delete();
                        // удалим атрибут скрытости файла
                        tempFileInfo.Refresh();
                        // The temp file is unhidden before it is checked and published, because in
                        // the file system case this same file becomes the stored file.
                        tempFileInfo.Attributes = tempFileInfo.Attributes.Remove(FileAttributes.Hidden);

                        // Only the final chunk gets here. File system storage verifies the file
                        // and moves it; database storage copies it into the table.
                        switch (Service.Settings.StorageType)
                        {
                            case StorageType.FileSystem:
                                using (OpenFileSystemConnection())
                                {
                                    // из текущей даты получим уникальную часть пути к файлу
                                    var date = DateTime.Today;
                                    var destFileInfo = new FileInfo(FilePath(userName, date, fileName));

                                    // The size and MD5 of the assembled file must match the
                                    // announced TransferFileInfo. On a mismatch an exception is
                                    // thrown and the temp file stays in TempDir, while its info
                                    // file has already been deleted above.
                                    if (tempFileInfo.Length != transferInfo.Size)
                                        throw new Exception("Размер загруженного файла ({0} байт) не совпадает с размером исходного файла ({1} байт).".FormatStr(tempFileInfo.Length, transferInfo.Size));
                                    string checkSum = Allabex.WCF.Common.FileExtensions.CalcMD5Hash(tempFileInfo);
                                    if (!checkSum.Equals(transferInfo.Checksum, StringComparison.InvariantCultureIgnoreCase))
                                        throw new Exception("Не совпадают контрольные суммы загруженного файла ({0}) и исходного файла ({1}).".FormatStr(checkSum, transferInfo.Checksum));

                                    // если файл уже существует на сервере
                                    if (destFileInfo.Exists)
                                    {
                                        // если файл перезаписываем, то удаляем старый файл
                                        if (rewrite)
                                            destFileInfo.Delete();
                                        else
                                            // если попытка дублирования
                                            throw new Exception("Файл \"{0}\" уже существует на сервере.".FormatStr(fileName));
                                    }
                                    var destDir = destFileInfo.DirectoryName;
                                    if (!Directory.Exists(destDir))
                                        Directory.CreateDirectory(destDir);
                                    // MoveTo throws if the destination exists, which is why the
                                    // rewrite case deletes it first. The date folder is created on
                                    // the first upload of the day.
                                    tempFileInfo.MoveTo(destFileInfo.FullName);
                                    // The returned link carries the prefix, user, date and
                                    // checksum-prefixed name used to build the destination path.
                                    return new FileLink(UploadServiceConstants.FileLinkPrefix, userName, date, CreateFileName(transferInfo.Checksum, transferInfo.FileName));
                                }
                            case StorageType.Database:
                                using (SqlConnection db_conn = OpenDbConnection())
                                {
                                    string insertStr = "INSERT INTO {0} (file_name, file_data, guid) VALUES (@file_name, @file_data, @guid)".FormatStr(tableName);

                                    using (SqlCommand ins_cmd = new SqlCommand(insertStr, db_conn))
                                    {
                                        // A fresh Guid identifies the row. It is the only value
                                        // returned to the caller, and the lookups in this class
                                        // search the guid column with the link string.
                                        var guid = Guid.NewGuid();
                                        // file_name stores the text of a FileLink with an empty
                                        // prefix, built from the user, the date and the checksum
                                        // name. The NChar type pads it to 255 characters.
                                        FileLink linkF = new FileLink("", userName, DateTime.Today, CreateFileName(transferInfo.Checksum, transferInfo.FileName));
                                        SqlParameter fileName_param = new SqlParameter("@file_name", SqlDbType.NChar, 255);
                                        fileName_param.Value = linkF.ToString();
                                        ins_cmd.Parameters.Add(fileName_param);
                                        SqlParameter fileData_param = new SqlParameter("@file_data", SqlDbType.Image);
                                        // The whole assembled file is read into memory and sent as
                                        // one image parameter. The temp file is deleted only after
                                        // the insert succeeds.
                                        fileData_param.Value = File.ReadAllBytes(tempFileInfo.FullName);
                                        ins_cmd.Parameters.Add(fileData_param);
                                        SqlParameter fileGuid_param = new SqlParameter("@guid", SqlDbType.UniqueIdentifier);
                                        fileGuid_param.Value = guid;
                                        ins_cmd.Parameters.Add(fileGuid_param);
                                        ins_cmd.ExecuteNonQuery();
                                        tempFileInfo.Delete();
                                        return new FileLink { FileName = guid.ToString() };
                                    }
                                }
                            default:
                                throw new UnknownStorageException(Service.Settings.StorageType);
                        }
                    }
                    // Reached for each non-final chunk: the upload is not finished, so no link
                    // exists yet.
                    return null;
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        return clientService.UploadFileContent(transferInfo, filePart, rewrite);
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }
        }

        /// <summary>
        /// Сохранение эскиза на сервер.
        /// </summary>
        /// <param name="thumb">Эскиз.</param>
        /// <param name="fileLink">Ссылка на файл.</param>
        public bool SaveThumbnail(Thumbnail thumb, string fileLink)
        {
            // Stores a thumbnail next to an existing file as a hidden file with the thumbnail
            // extension. Returns false without writing when FileExist finds no such file. For
            // database storage the existence check uses the table, but the thumbnail is still
            // written to the path the link gives under UploadsDir.
            if (thumb == null) throw new ArgumentNullException("thumb", "Миниатюра отсутствует.");
            if (string.IsNullOrEmpty(fileLink)) throw new ArgumentException("Ссылка на файл пуста.", "fileLink");
            if (fileLink.Contains(Path.VolumeSeparatorChar)) throw new ArgumentException("Недопустимый символ '{0}' в имени ссылки.".FormatStr(Path.VolumeSeparatorChar), "fileLink");

            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    if (FileExist(fileLink))
                    {
                        using (OpenFileSystemConnection())
                        {
                            string tumbPath = ThumbFilePath(fileLink);
                            FileInfo info = new FileInfo(tumbPath);
                            // A hidden thumbnail from an earlier save has its attributes reset to
                            // Normal before being overwritten. Hidden is added again after Refresh
                            // reloads the new file's attributes.
                            if (info.Exists)
                                info.Attributes = FileAttributes.Normal;
                            thumb.SaveToFile(tumbPath);
                            info.Refresh();
                            info.Attributes = info.Attributes.Add(FileAttributes.Hidden);
                        }
                        return true;
                    }
                    return false;
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        return clientService.UploadThumbnail(thumb, fileLink);
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }
        }

        /// <summary>
        /// Получение или создание эскиза.
        /// </summary>
        /// <param name="fileLink">Ссылка на файл.</param>
        /// <param name="thumbSize">Ограничивающий размер для эскиза.</param>
        public Thumbnail GenerateThumbnail(string fileLink, int thumbSize)
        {
            // Returns a cached thumbnail if one exists; otherwise it creates one and caches it
            // when GenerateThumbnail is enabled in settings. Returns null when the file is
            // missing, when generation is off, when the generator yields nothing, or when any step
            // throws. The empty catch below swallows every exception, and res is assigned only
            // after each step succeeds.
            if (string.IsNullOrEmpty(fileLink)) throw new ArgumentException("Ссылка на файл пуста.", "fileLink");
            if (fileLink.Contains(Path.VolumeSeparatorChar)) throw new ArgumentException("Недопустимый символ '{0}' в имени ссылки.".FormatStr(Path.VolumeSeparatorChar), "fileLink");

            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    Thumbnail res = null;
                    if (FileExist(fileLink))
                    {
                        using (OpenFileSystemConnection())
                        {
                            try
                            {
                                var fileInfo = new FileInfo(ThumbFilePath(fileLink));
                                // thumbSize is used only when a new thumbnail is generated. A
                                // cached thumbnail is returned whatever size it was made at.
                                if (fileInfo.Exists)
                                    res = Thumbnail.LoadFromFile(fileInfo.FullName);
                                else
                                {
                                    if (Service.Settings.GenerateThumbnail)
                                    {
                                        var generator = new ThumbnailGenerator();
                                        // The generator works in TempDir and reads the source
                                        // through FilePath, the same resolution used for the
                                        // thumbnail path.
                                        generator.TempDir = Service.Settings.TempDir;
                                        var sourceFilePath = FilePath(fileLink);
                                        Thumbnail newThumb = generator.CreateThumbnail(sourceFilePath, thumbSize);
                                        if (newThumb != null)
                                        {
                                            // Получаем доступ к атрибутам файла, без этого System.IO.File.SetAttributes
                                            // выбросит исключение, т.к. уже пытался получить доступ до выставления FileAttributes.Hidden и он уже недоступен
                                            if (fileInfo.Exists)
                                                fileInfo.Attributes = FileAttributes.Normal;
                                            newThumb.SaveToFile(fileInfo.FullName);
                                            fileInfo.Refresh();
                                            fileInfo.Attributes = fileInfo.Attributes.Add(FileAttributes.Hidden);
                                        }
                                        res = newThumb;
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    return res;
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        return clientService.GenerateThumbnail(fileLink, thumbSize);
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }
        }

        /// <summary>
        /// Удаление загруженного файла с сервера.
        /// </summary>
        /// <param name="fileLink">Информация о файле.</param>
        public void DeleteFile(FileLink fileLink)
        {
            // Deletes a stored file. A missing file is not an error for file system storage, and
            // neither is a DELETE that matches no row. The storage type is read from
            // UploadServiceSettings.Current here.
            if (fileLink == null) throw new ArgumentNullException("fileLink", "Ссылка на файл пуста.");
            if (fileLink.FileName.Contains(Path.VolumeSeparatorChar)) throw new ArgumentException("Путь в имени файла должен быть относительным.", "fileLink");

            switch (UploadServiceSettings.Current.StorageType)
            {
                case StorageType.FileSystem:
                    using (OpenFileSystemConnection())
                    {
                        // The path is rebuilt from the link's user, date and name parts under the
                        // default uploads folder, which is the layout SaveFileContent writes.
                        var filePath = FilePath(fileLink.UserName, fileLink.Date, fileLink.FileName);
                        if (File.Exists(filePath)) File.Delete(filePath);
                    }
                    break;
                case StorageType.Database:
                    using (var conn = OpenDbConnection())
                    {
                        var selectStr = "DELETE FROM {0} WHERE guid=@guid".FormatStr(tableName);
                        using (var selCommand = new SqlCommand(selectStr, conn))
                        {
                            // Rows are matched on the guid column against the link's string form,
                            // and the proxied service also receives that string.
                            selCommand.Parameters.AddWithValue("@guid", fileLink.ToString());
                            selCommand.ExecuteNonQuery();
                        }
                    }
                    break;
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        clientService.DeleteFile(fileLink.ToString());
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                    break;
                default:
                    throw new UnknownStorageException(Service.Settings.StorageType);
            }
        }

        /// <summary>
        /// Removes the temp and info files of an unfinished upload, named from the checksum and
        /// name as in SaveFileContent. Missing files are skipped. There is no default branch, so an
        /// unrecognised storage type returns without doing anything.
        /// </summary>
        public void DeleteTempFiles(TransferFileInfo fileInfo)
        {
            if (fileInfo == null) throw new ArgumentNullException("fileInfo", "Не указана информация о загружаемом файле.");
            var userName = Service.Credentials.UserName;
            if (string.IsNullOrEmpty(userName)) throw new ArgumentException("Не передано имя пользователя.", "fileName");
            var fileName = CreateFileName(fileInfo.Checksum, fileInfo.FileName);
            switch (Service.Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    var tempFileInfo = new FileInfo(TempFilePath(userName, fileName));
                    var infoTmpFileInfo = new FileInfo(InfoFilePath(userName, fileName));
                    if (tempFileInfo.Exists) tempFileInfo.Delete();
                    if (infoTmpFileInfo.Exists) infoTmpFileInfo.Delete();
                    break;
                case StorageType.UploadService:
                    var clientService = OpenServiceConnection();
                    try
                    {
                        clientService.DeleteServerTempFiles(fileInfo);
                    }
                    catch (Exception ex)
                    {
                        throw new RedirectServiceException(string.Format("Обращение к сервису \"{0}\".", clientService.ConnectionParams), ex);
                    }
                    finally
                    {
                        clientService.Dispose();
                    }
                    break;
            }
        }

        #region Utilites

        /// <summary>
        /// Формирование имени загружаемого файла без обрабатывания путей.
        /// </summary>
        /// <param name="checkSum">Контролная сумма файла в целях исключения перезаписи других файлов на сервере.</param>
        private string CreateFileName(string checkSum, string fileName)
        {
            // Prefixing the checksum keeps different contents with the same name apart: checksum C
            // and name a.txt give C_a.txt. The name is used as given, so any sub-folders in it
            // stay in the result.
            return "{0}_{1}".FormatStr(checkSum, fileName);
        }

        /// <summary>
        /// Формирование абсолютного пути на сервере к загруженному файлу.
        /// </summary>
        private string FilePath(string fileLink)
        {
            // Resolves a link relative to UploadsDir and rejects any link that climbs out of it.
            return CombineWithinDir(Service.Settings.UploadsDir, fileLink);
        }

        /// <summary>
        /// Формирование абсолютного пути на сервере к загруженному файлу.
        /// </summary>
        private string FilePath(string userName, DateTime date, string fileName)
        {
            // Builds user\\date\\name with backslashes, which CombineWithinDir turns into the
            // platform separator. For example, user1 and C_a.txt give user1\\<date>\\C_a.txt under
            // UploadsDir and the default uploads folder.
            var filePath = "{0}\\{1}\\{2}".FormatStr(userName, date.ToString(FileLink.DateFormat), fileName);
            return CombineWithinDir(Path.Combine(Service.Settings.UploadsDir, ServerConstants.DefaultUploadsDirName), filePath);
        }

        /// <summary>
        /// Объединение каталога и относительного пути с проверкой, что результат не выходит за пределы каталога.
        /// </summary>
        private static string CombineWithinDir(string baseDir, string relativePath)
        {
            // Backslashes in the relative part become the platform separator before combining. A
            // rooted relativePath makes Path.Combine drop baseDir entirely, and the prefix test
            // below catches that case too.
            var combined = Path.Combine(baseDir ?? "", relativePath.Replace('\\', Path.DirectorySeparatorChar));
            var baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(combined);
            if (!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Путь \"{0}\" выходит за пределы каталога.".FormatStr(relativePath), "relativePath");
            return combined;
        }

        /// <summary>
        /// Resolves a link under the default uploads folder inside the application's base directory
        /// instead of UploadsDir, with the same containment check.
        /// </summary>
        private string LocalFilePath(string fileLink)
        {
            string appPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ServerConstants.DefaultUploadsDirName);
            appPath = CombineWithinDir(appPath, fileLink);
            return appPath;
        }

        /// <summary>
        /// Uses the same user\\date\\name layout as the three-part FilePath, rooted at the
        /// application's base directory.
        /// </summary>
        private string LocalFilePath(string userName, DateTime date, string fileName)
        {
            string appPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ServerConstants.DefaultUploadsDirName);
            appPath = CombineWithinDir(appPath, "{0}\\{1}\\{2}".FormatStr(userName, date.ToString(FileLink.DateFormat), fileName));
            return appPath;
        }

        /// <summary>
        /// Swaps the file's extension for the thumbnail extension, so the thumbnail of report.pdf
        /// sits beside it as report plus that extension.
        /// </summary>
        private string ThumbFilePath(string fileLink)
        {
            var fileName = FilePath(fileLink);
            return Path.ChangeExtension(fileName, UploadServiceConstants.ThumbnailFileExtention);
        }

        private string TempFilePath(string userName, string fileName)
        {
            // Temp files sit directly in TempDir, named user_name plus the temp extension. Because
            // the name comes from CreateFileName, it reads user_checksum_filename, so each user
            // has a separate partial upload for each content.
            var filePath = "{0}_{1}{2}".FormatStr(userName, fileName, UploadServiceConstants.TempTransferFileExtention);
            filePath = CombineWithinDir(Service.Settings.TempDir, filePath);
            return filePath;
        }

        private string InfoFilePath(string userName, string fileName)
        {
            // Uses the same naming as TempFilePath but with the info extension, so the two files
            // of one upload share a stem.
            var filePath = "{0}_{1}{2}".FormatStr(userName, fileName, UploadServiceConstants.TransferInfoFileExtention);
            filePath = CombineWithinDir(Service.Settings.TempDir, filePath);
            return filePath;
        }

        /// <summary>
        /// No-op disposable that lets callers wrap file work in using blocks whether or not a share
        /// was connected.
        /// </summary>
        private class EmptyDisposableObject : IDisposable
        {
            void IDisposable.Dispose() { }
        }

        /// <summary>
        /// Only UploadsDir is checked for a UNC path; TempDir is not. Both branches return the
        /// no-op object, so leaving a using block keeps the network connection open for later
        /// calls.
        /// </summary>
        private IDisposable OpenFileSystemConnection()
        {
            var path = Service.Settings.UploadsDir;
            if (IsNetworkPath(path))
            {
                OpenNetworkConnection(path);
                return new EmptyDisposableObject();
            }
            return new EmptyDisposableObject();
        }

        private bool IsNetworkPath(string path)
        {
            // A path that begins with two backslashes is treated as a UNC network path.
            return path.StartsWith(@"\\");
        }

        private NetworkConnection OpenNetworkConnection(string networkPath)
        {
            // Double-checked locking: the unlocked test skips the lock once
            // NetworkConnection.Current is set, and the second test inside the lock stops two
            // threads from both creating it. The connection is process-wide, made with the web
            // settings' Identity credentials for the first path seen, and later calls get it
            // whatever path they pass.
            if (NetworkConnection.Current == null)
            {
                var userName = UploadService.WebSettings.Params.Identity.UserName;
                var password = UploadService.WebSettings.Params.Identity.Password;
                var credentials = new System.Net.NetworkCredential(userName, password);
                lock (NetworkConnection.SyncObj)
                {
                    if (NetworkConnection.Current == null)
                        NetworkConnection.Current = new NetworkConnection(networkPath, credentials);
                }
            }
            return NetworkConnection.Current;
        }

        private SqlConnection OpenDbConnection()
        {
            // Opens a new connection on each call using the configured connection string. Callers
            // own the connection and close it with using, and Open throws if the server cannot be
            // reached.
            SqlConnection sqlConnection = new SqlConnection(Service.Settings.ConnectionString);
            sqlConnection.Open();
            return sqlConnection;
        }

        private ClientService OpenServiceConnection()
        {
            // A new client is built for each call with the configured URL and the caller's
            // credentials, so the remote service acts for the same user. Callers dispose the
            // client.
            var serviceUrl = Service.Settings.ServiceUrl;
            ConnectionParams connectionParams = new ConnectionParams(serviceUrl);
            return new ClientService(connectionParams) { Credentials = Service.Credentials };
        }

        #endregion

        #endregion
    }
}
