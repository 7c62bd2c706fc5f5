/*
 * Stores uploaded files on disk under a storage root or in a database, depending on
 * Settings.StorageType, and passes hash and signature requests to a crypto module. The lifecycle
 * is BeginConfiguration, which creates the config and the crypto checker, then Start, which
 * creates the storage adapter and can empty the temp directory, then Stop, which disposes them.
 * Most public members read through Settings and Config, so they throw until configuration has
 * happened. Uploads are first written to a per-user temp file under Config.TempDir and checked by
 * size and MD5. They are then moved to UPLOADS or DRAFTS/user/date/checksum_name, or saved in the
 * database. Incoming links are normalized to backslash form, and file-system paths built from them
 * are checked by EnsureUnderDirectory to stay under their root directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using Allabex.UploadService.Adapters;
using Allabex.UploadService.Configuration;
using Allabex.UploadService.Crypto;

using Allabex.WCF.UploadService.Common;
using Allabex.WCF.Common;
using System.IO.Compression;

namespace Allabex.UploadService
{
    /// <summary>
    /// Сервис загрузки файлов.
    /// </summary>
    public sealed class UploadService : IUploadService , IDisposable
    {
        /// <summary>
        /// Set by Start only when StorageType is FileSystem. In database mode it stays null, and
        /// the file-system branches below depend on Start having run first.
        /// </summary>
        private FileAdapter fileAdapter;
        /// <summary>
        /// Set by Start only when StorageType is Database, with Settings.StorageLocation passed to
        /// it. The database branches of the public methods call it.
        /// </summary>
        private DataAdapter dataAdapter;
        /// <summary>
        /// Created once by BeginConfiguration and read through the Config property. Both take
        /// lock(this), so the null check and the assignment never interleave.
        /// </summary>
        private IServiceConfig config;
        /// <summary>
        /// Built by ConfigCrypto and replaced each time that method runs. Dispose sets it to null
        /// so that a later Start builds a fresh one.
        /// </summary>
        private ICryptoChecker cryptoChecker;

        /// <summary>
        /// Конструктор сервиса загрузки файлов.
        /// </summary>
        public UploadService()
        {
        }

        /// <summary>
        /// Текущая конфигурация сервиса.
        /// </summary>
        public IServiceConfig Config
        {
            get 
            {
                // Uses the same lock as BeginConfiguration, so the null check and the read happen
                // while no configuration is being created.
                lock (this)
                {
                    if (config == null)
                    {
                        // Settings, the log helpers and most public methods read through this
                        // getter, so before BeginConfiguration they all fail with this
                        // ApplicationException.
                        throw new ApplicationException("Сервис не сконфигурирован.");
                    }
                    return config;
                }
            }
        }

        /// <summary>
        /// Текущие настройки сервиса.
        /// </summary>
        public IConfigFileSettings Settings
        {
            get 
            {
                // The value is not cached. Each access goes back through Config, so it takes the
                // lock and fails the same way when the service is unconfigured.
                return Config.ConfigFileSettings;
            }
        }

        /// <summary>
        /// Класс проверки криптографических подписей.
        /// </summary>
        public ICryptoChecker CryptoChecker
        {
            get
            {
                // When the crypto module is disabled, the property returns whatever cryptoChecker
                // holds, which can be null. Only an enabled module without a checker counts as an
                // error.
                if (Settings.CryptoModuleEnabled && cryptoChecker == null)
                {
                    throw new ApplicationException("Крипто модуль не сконфигурирован.");
                }
                return cryptoChecker;
            }
        }

        /// <summary>
        /// Начинает конфигурирование сервиса. 
        /// После того как необходимые параметры будут заполнены,
        /// требуется вызвать <see cref="Start()"/>.
        /// </summary>
        /// <param name="settings">Настройки конфигурационного файла.</param>
        /// <returns>Конфигурация сервиса.</returns>
        /// <exception cref="System.ArgumentNullException">Параметр <paramref name="settings"/> равен <c>null</c>.</exception>
        public IServiceConfig BeginConfiguration(IConfigFileSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }
            lock (this)
            {
                // Only a config that reports IsConfigured blocks this call. A config left by an
                // earlier call that has not reached that state is reused, so this method can be
                // called more than once during setup.
                if (config != null && config.IsConfigured)
                {
                    throw new InvalidOperationException("Сервис уже сконфигурирован.");
                }
                // Config.
                if (config == null)
                {
                    // Created only on the first call. A later call before configuration completes
                    // keeps this object, built from the first settings, while ConfigCrypto below
                    // uses the settings passed now.
                    config = new ServiceConfig(settings);
                }
                // Init crypto.
                ConfigCrypto(settings);
                // Result.
                return config;
            }
        }

        /// <summary>
        /// Завершает конфигурирование сервиса и переводит в обычное рабочее состояние.
        /// </summary>
        public void Start()
        {
            try
            {
                // Dispose, called by Stop, clears cryptoChecker. A restart after Stop therefore
                // rebuilds the checker here from the current settings.
                if (cryptoChecker == null)
                {
                    ConfigCrypto(Settings);
                }
                // Reset so that a later Stop can run Dispose again. Dispose returns at once while
                // this flag is true.
                disposed = false;
                // Only the adapter for the configured storage is created. Every public method
                // switches on the same StorageType to decide which adapter to call.
                switch (Settings.StorageType)
                {
                    case StorageType.FileSystem:
                        fileAdapter = new FileAdapter(this);
                        break;
                    case StorageType.Database:
                        dataAdapter = new DataAdapter(this, Settings.StorageLocation);
                        break;
                    default:
                        // A StorageType other than these two ends up wrapped in the
                        // InvalidOperationException thrown by the outer catch.
                        throw new UnknownStorageException(Settings.StorageType);
                }

                // Cleans only the top level of TempDir, deleting each entry on its own. This also
                // removes partial uploads left from a previous run, so
                // GetUploadUncompletedFileInfo no longer finds them.
                if (Settings.ClearTempDirOnStart)
                {
                    var dirInfo = new DirectoryInfo(Config.TempDir);
                    foreach (var fsInfo in dirInfo.GetFileSystemInfos("*.*", SearchOption.TopDirectoryOnly))
                    {
                        var fInfo = fsInfo as FileInfo;
                        var dInfo = fsInfo as DirectoryInfo;
                        try
                        {
                            // Refresh re-reads Exists from disk, so an entry that disappeared
                            // after enumeration is skipped instead of being deleted.
                            fsInfo.Refresh();
                            if (fInfo != null && fInfo.Exists)
                            {
                                fInfo.Delete();
                            }
                            if (dInfo != null && dInfo.Exists)
                            {
                                // The recursive delete also clears per-user subfolders, such as
                                // those TempFilePath places under TempDir, together with their
                                // files.
                                dInfo.Delete(true);
                            }
                        }
                        catch (Exception error)
                        {
                            // A failure on one entry is logged and the loop continues, so one
                            // locked file does not stop the service from starting.
                            LogError("Ошибка очистки каталога временных файлов.", error);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // Any failure not already logged above reaches the caller as this exception, with
                // the cause as its inner exception. That includes an unknown storage type and
                // errors from ConfigCrypto.
                throw new InvalidOperationException("Ошибка запуска сервиса.", error);
            }
        }

        /// <summary>
        /// Останавливает успешно запущенный сервис, переводит обратно в состояние конфигурирования.
        /// </summary>
        public void Stop()
        {
            try
            {
                // Stopping means disposing: the adapter and the crypto checker are released and
                // disposed is set. A later Start resets the flag and rebuilds both.
                Dispose();
            }
            catch (Exception error)
            {
                // Any error from Dispose, including one from reading CryptoChecker on an
                // unconfigured service, is wrapped in this exception.
                throw new InvalidOperationException("Ошибка остановки сервиса.", error);
            }
        }

        public string GetServiceVersion()
        {
            // The switch only checks the storage type. Both known types return the same value, and
            // any other type throws UnknownStorageException.
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    return ServiceVersion.Current.Version;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        public DateTime GetServerDateTime()
        {
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // Returns the server's local time from DateTime.Now, not UTC, for both storage
                    // types.
                    return DateTime.Now;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        public long MaxUploadFileSize()
        {
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // The limit is in bytes and comes straight from settings. CheckBeforeSaveFile
                    // compares the client's declared size against it.
                    return Settings.MaxUploadFileSize;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        public string GetStorageType()
        {
            // Unlike the methods above, this returns the enum name for any value and never throws
            // UnknownStorageException.
            return Settings.StorageType.ToString();
        }

        /// <summary>
        /// Проверяет существование файла выгрузки.
        /// </summary>
        /// <param name="fileLink">Имя файла относительно корня выгрузки, например UPLOADS\Dept1\D1_14_var_14_120_png.pdf.</param>
        /// <returns>Существует или нет файл.</returns>
        /// <exception cref="UnknownStorageException">Неизвестное хранилище загружаемых файлов.</exception>
        public bool FileExist(string fileLink)
        {
            // Normalizes the link in place before either branch runs, so "/UPLOADS/x.pdf" becomes
            // "UPLOADS\x.pdf".
            CheckFileLink(ref fileLink);
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    // The file-system branch turns the link into a disk path confined to the
                    // storage root. The database branch passes the normalized link itself to the
                    // adapter.
                    return fileAdapter.FileExist(FilePath(fileLink));
                case StorageType.Database:
                    return dataAdapter.FileExist(fileLink);
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Получает информацию о файле.
        /// </summary>
        /// <param name="fileLink">Имя файла выгрузки относительно корня выгрузки, например UPLOADS\Dept1\D1_14_var_14_120_png.pdf.</param>
        /// <param name="calcChecksum">Вычислять контрольную сумму файла.</param>
        /// <returns>Информацию о файле выгрузки либо <c>null</c>, если файла нет.</returns>
        /// <exception cref="UnknownStorageException">Неизвестное хранилище загружаемых файлов.</exception>
        public TransferFileInfo GetFileInfo(string fileLink, bool calcChecksum)
        {
            CheckFileLink(ref fileLink);
            TransferFileInfo result = null;
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    string filePath = FilePath(fileLink);
                    // On disk, calcChecksum is passed to the adapter, which produces the checksum
                    // itself when asked.
                    result = fileAdapter.GetFileInfo(filePath, calcChecksum);
                    break;
                case StorageType.Database:
                    result = dataAdapter.GetFileInfo(fileLink);
                    // A null result means there is no such file. It is returned as is and no
                    // checksum is computed.
                    if (result != null)
                    {
                        if (calcChecksum)
                        {
                            // The database content is copied into a temp file with a random name
                            // under TempDir, so the same CalcMD5Hash used for uploads can hash it.
                            string tempFileName = Path.Combine(Config.TempDir, Path.GetRandomFileName());
                            using (var fs = File.OpenWrite(tempFileName))
                            {
                                using (var reader = dataAdapter.ReadFile(fileLink))
                                {
                                    int bytes;
                                    // The copy buffer size matches the read-stream class for the
                                    // provider. A provider string other than the two handled here
                                    // throws NotImplementedException.
                                    switch (dataAdapter.DbProvider)
                                    {
                                        case "MSSQL":
                                            bytes = MssqlDataReadStream.DefaultBufferSize;
                                            break;
                                        case "POSTGRESQL":
                                            bytes = NpgsqlDataReadStream.DefaultBufferSize;
                                            break;
                                        default:
                                            throw new NotImplementedException(dataAdapter.DbProvider);
                                    }
                                    reader.CopyTo(fs, bytes);
                                }
                            }
                            var tempFInfo = new FileInfo(tempFileName);
                            // The checksum is set on the object the adapter returned, so the
                            // caller gets the database's fields plus an MD5 computed here.
                            result.Checksum = tempFInfo.CalcMD5Hash();
                            try
                            {
                                // A failed delete of the temp copy is ignored so it cannot turn an
                                // already computed checksum into an error. Start removes leftovers
                                // when ClearTempDirOnStart is set.
                                tempFInfo.Delete();
                            }
                            catch
                            { }
                        }
                    }
                    break;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
            return result;
        }

        /// <summary>
        /// Получает информацию о предыдущей частично загруженном файле.
        /// </summary>
        /// <param name="credentials">Доступы пользователя.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <returns>Информация о предыдущей частичной загрузке файла.</returns>
        public TransferFileInfo GetUploadUncompletedFileInfo(CredentialInfo credentials, string fileName)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // The user name becomes the temp subfolder, so partial uploads by different
                    // users with the same file name never share a temp file.
                    string filePrefix = credentials.UserName;
                    // Uses the temp name without a checksum. SaveFileContent uses the checksum
                    // form whenever the client sends a checksum, so only uploads started without
                    // one are found here.
                    string tmpFilePath = TempFilePath(filePrefix, fileName);
                    var tmpFileInfo = new FileInfo(tmpFilePath);
                    if (tmpFileInfo.Exists)
                    {
                        // Only Size is filled. It is the number of bytes already appended, which
                        // is the offset at which SaveFileContent would append the next chunk.
                        var info = new TransferFileInfo(){ Size = tmpFileInfo.Length };
                        return info;
                    }
                    // Null means there is no partial upload under that name for this user. That
                    // includes uploads whose final chunk was processed, because that removes the
                    // temp file.
                    return null;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Получает блок данных файла выгрузки.
        /// </summary>
        /// <param name="fileLink">Имя файла выгрузки относительно корня выгрузки, например UPLOADS\Dept1\D1_14_var_14_120_png.pdf.</param>
        /// <param name="beginByte">Смещение в байтах относительно начала файла.</param>
        /// <param name="endByte">Окончание диапазона.</param>
        /// <param name="zip">Cжимать контент с помощью Gzip.</param>
        /// <exception cref="ArgumentException">Параметр <paramref name="endByte"/> меньше параметра <paramref name="beginByte"/>.</exception>
        /// <exception cref="UnknownStorageException">Неизвестное хранилище загружаемых файлов.</exception>
        /// <returns>Блок данных файла выгрузки.</returns>
        public FilePartContent GetFileContent(string fileLink, 
            long beginByte, long endByte, bool zip)
        {
            CheckFileLink(ref fileLink);
            // Equal bounds pass this check. How the range maps to bytes is up to the adapters.
            if (endByte < beginByte)
            {
                throw new ArgumentException("Окончание запрашиваемой позиции файла " +
                        $"{endByte} должно быть больше или равно начальной позиции {beginByte}.",
                        "beginByte endByte");
            }
            // The returned part carries the normalized link and the requested bounds along with
            // the data.
            var filePart = new FilePartContent();
            filePart.FileName = fileLink;
            filePart.BeginByte = beginByte;
            filePart.EndByte = endByte;
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    byte[] content = null;
                    // The outer switch has already rejected unknown types, so one of these two
                    // cases always sets content.
                    switch (Settings.StorageType)
                    {
                        case StorageType.FileSystem:
                            content = fileAdapter.GetFileContent(FilePath(fileLink), beginByte, endByte);
                            break;
                        case StorageType.Database:
                            content = dataAdapter.GetFileContent(fileLink, beginByte, endByte);
                            break;
                    }
                    if (zip)
                    {
                        using (var zippedContent = new MemoryStream())
                        {
                            // leaveOpen keeps the memory stream readable after the GZip stream is
                            // disposed. Disposing the GZip stream first writes its final block and
                            // trailer, so ToArray returns a complete archive.
                            using (var zipper = new GZipStream(zippedContent, CompressionMode.Compress, true))
                            {
                                zipper.Write(content, 0, content.Length);
                            }
                            filePart.Content = zippedContent.ToArray();
                            // Compression is kept only if the result is smaller. GZip adds at
                            // least 18 bytes of header and trailer, so a 10-byte block grows and
                            // is sent raw with Zipped set to false.
                            if (filePart.Content.Length >= content.Length)
                            {
                                filePart.Zipped = false;
                                filePart.Content = content;
                            }
                            else
                            {
                                filePart.Zipped = true;
                            }
                        }
                    }
                    else
                    {
                        // Without zip the raw bytes go out unchanged, and Zipped is set explicitly
                        // to false.
                        filePart.Zipped = false;
                        filePart.Content = content;
                    }
                    break;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
            return filePart;
        }

        /// <summary>
        /// Сохраняет файл в поток.
        /// </summary>
        /// <param name="fileLink">Ссылка на файл выгрузки.</param>
        /// <param name="zip">Сжимать файл методом GZip.</param>
        /// <param name="outputStream">поток, в который необходимо записать файл.</param>
        /// <returns>Успешно ли завершилась отправка файла</returns>
        public bool ReadFile(string fileLink, bool zip, Stream outputStream)
        {
            CheckFileLink(ref fileLink);
            Stream fileStream = null;
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    string filePath = FilePath(fileLink);
                    // Existence is checked first, so a missing file returns false and nothing is
                    // written to outputStream.
                    if (fileAdapter.FileExist(filePath))
                    {
                        fileStream = fileAdapter.ReadFile(filePath);
                    }
                    break;
                case StorageType.Database:
                    if (dataAdapter.FileExist(fileLink))
                    {
                        fileStream = dataAdapter.ReadFile(fileLink);
                    }
                    break;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
            if (fileStream == null)
            {
                return false;
            }
            // The source stream is disposed here, while outputStream is left open for the caller.
            using (fileStream)
            {
                if (zip)
                {
                    // With leaveOpen true, disposing the GZip stream flushes its trailer into
                    // outputStream without closing it.
                    using (var zipper = new GZipStream(outputStream, CompressionMode.Compress, true))
                    {
                        fileStream.CopyTo(zipper);
                    }
                }
                else
                {
                    fileStream.CopyTo(outputStream);
                }
            }
            // True only means the file was found and copied. A failure during copying throws
            // instead of returning false.
            return true;
        }


        /// <summary>
        /// Получает файл загруженный пользователем.
        /// </summary>
        /// <param name="fileLink">Имя файла выгрузки относительно корня выгрузки, например UPLOADS\Dept1\D1_14_var_14_120_png.pdf.</param>
        /// <returns>Поток с данными загруженного файла.</returns>
        /// <exception cref="UnknownStorageException">Неизвестное хранилище загружаемых файлов</exception>
        public Stream ReadFile(string fileLink)
        {
            CheckFileLink(ref fileLink);
            Stream fileStream = null;
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    string filePath = FilePath(fileLink);
                    if (fileAdapter.FileExist(filePath))
                    {
                        fileStream = fileAdapter.ReadFile(filePath);
                    }
                    break;
                case StorageType.Database:
                    if (dataAdapter.FileExist(fileLink))
                    {
                        fileStream = dataAdapter.ReadFile(fileLink);
                    }
                    break;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
            // Unlike the overload above, this returns null for a missing file and hands an open
            // stream to the caller, who must dispose it.
            return fileStream;
        }

        /// <summary>
        /// Проверяет некоторые параметры на соответствие ограничениям.
        /// </summary>
        /// <param name="credentials">Доступы пользователя при входе в систему.</param>
        /// <param name="fileInfo">Информация о загружаемом файле.</param>
        /// <exception cref="ArgumentNullException">Один из параметров равен <c>null</c></exception>
        /// <exception cref="UnknownStorageException">Неизвестное хранилище загружаемых файлов</exception>
        public string CheckBeforeSaveFile(CredentialInfo credentials, TransferFileInfo fileInfo)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (fileInfo == null)
            {
                throw new ArgumentNullException(nameof(fileInfo));
            }
            // Size problems are returned as text, not thrown. An empty string means the upload may
            // go ahead.
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    string filePrefix = credentials.UserName;
                    string fullFileName = GetFileName(fileInfo.Checksum, fileInfo.FileName);
                    string uploadFilePath = FilePath(filePrefix, DateTime.Today, fullFileName, false);
                    // The limit is shown in whole megabytes using integer division: 15728640 bytes
                    // shows as 15, and 15000000 bytes as 14.
                    long maxFileSize = MaxUploadFileSize();
                    if (fileInfo.Size > maxFileSize)
                    {
                        return $"Превышен максимально допустимый размер файла: {maxFileSize / 1024 / 1024} МБайт.";
                    }
                    break;
                case StorageType.Database:
                    long dbMaxFileSize = MaxUploadFileSize();
                    if (fileInfo.Size > dbMaxFileSize)
                    {
                        // The database message starts with a line break, while the file-system
                        // message does not.
                        return Environment.NewLine + $"Превышен максимально допустимый размер файла: {dbMaxFileSize / 1024 / 1024} МБайт.";
                    }
                    break;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
            return "";
        }

        /// <summary>
        /// Сохраняет блок данных файла.
        /// </summary>
        /// <param name="credentials">Доступы пользователя при входе в систему.</param>
        /// <param name="fileInfo">Информация о загружаемом файле.</param>
        /// <param name="filePart">Блок данных загружаемого файла.</param>
        /// <param name="rewrite">Перезаписывать файл, если с таким именем файл уже существует.</param>
        /// <param name="draft">Сохранить файл как черновик.</param>
        /// <exception cref="ArgumentNullException">Один из параметров равен <c>null</c></exception>
        /// <exception cref="UnknownStorageException">Неизвестное хранилище загружаемых файлов</exception>
        /// <returns>Сохраненный файл выгрузки.</returns>
        public FileLink SaveFileContent(CredentialInfo credentials, TransferFileInfo fileInfo, FilePartContent filePart,
                bool rewrite, bool draft)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (fileInfo == null)
            {
                throw new ArgumentNullException("transferInfo");
            }
            if (filePart == null)
            {
                throw new ArgumentNullException(nameof(filePart));
            }

            FileLink savedFileLink = null;
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // The user name keys the temp folder, so chunks from different users never
                    // share a temp file.
                    string filePrefix = credentials.UserName;
                    // Save to temp.
                    string tmpFilePath;
                    // Every chunk of one upload must carry the same Checksum and FileName, because
                    // they choose the temp file to append to. A different checksum starts a
                    // separate temp file.
                    if (!String.IsNullOrWhiteSpace(fileInfo.Checksum))
                    {
                        tmpFilePath = TempFilePath(filePrefix, fileInfo.Checksum, fileInfo.FileName);
                    }
                    else
                    {
                        tmpFilePath = TempFilePath(filePrefix, fileInfo.FileName);
                    }
                    var tmpFileInfo = new FileInfo(tmpFilePath);
                    // The first chunk creates the file. Refresh makes the cached FileInfo see it
                    // before it is opened.
                    if (!tmpFileInfo.Exists)
                    {
                        tmpFileInfo.CreateFile();
                        tmpFileInfo.Refresh();
                    }
                    try
                    {
                        // Append mode adds each chunk after the bytes already stored, so chunks
                        // must arrive in order. FileShare.None makes a second writer fail while
                        // the file is open, so two writes cannot mix.
                        using (var fs = tmpFileInfo.Open(FileMode.Append, FileAccess.Write, FileShare.None))
                        {
                            // A zipped chunk is decompressed into the file, so the temp file holds
                            // the raw bytes that the size and checksum checks run against.
                            if (filePart.Zipped)
                            {
                                using (var zippedContent = new MemoryStream(filePart.Content))
                                {
                                    using (var zipper = new GZipStream(zippedContent, CompressionMode.Decompress, true))
                                    {
                                        zipper.CopyTo(fs);
                                    }
                                }
                            }
                            else
                            {
                                fs.Write(filePart.Content, 0, filePart.Content.Length);
                            }
                        }
                        // Content saved if is final part.
                        if (filePart.IsFinal)
                        {
                            // Only the final chunk triggers verification and the move. Earlier
                            // chunks just grow the temp file.
                            try
                            {
                                // Проверим целостность полученного файла.
                                tmpFileInfo.Refresh();
                                // A declared size of zero or less skips the size check. Otherwise
                                // the total of all appended chunks must match exactly.
                                if (fileInfo.Size > 0 && tmpFileInfo.Length != fileInfo.Size)
                                {
                                    throw new InvalidOperationException(
                                        $"Размер загруженного файла ({tmpFileInfo.Length} байт) не совпадает с размером исходного файла ({fileInfo.Size} байт).");
                                }
                                // The MD5 is always computed, because it becomes part of the
                                // stored name even when the client sent no checksum.
                                string fileChecksum = tmpFileInfo.CalcMD5Hash();
                                // The comparison ignores case, so upper-case and lower-case hex
                                // from the client both match.
                                if (!String.IsNullOrWhiteSpace(fileInfo.Checksum) &&
                                    !fileChecksum.Equals(fileInfo.Checksum, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    throw new InvalidOperationException(
                                        $"Не совпадают контрольные суммы загруженного ({fileChecksum}) и исходного ({fileInfo.Checksum}) файлов.");
                                }

                                // После этого перенесем файл из временного места в рабочее.
                                DateTime fileDate = DateTime.Today;
                                // Uses the computed checksum. For example, checksum "ab12" with
                                // the name "C:\docs\report.pdf" gives "ab12_report.pdf".
                                string fullFileName = GetFileName(fileChecksum, fileInfo.FileName);
                                switch (Settings.StorageType)
                                {
                                    case StorageType.FileSystem:
                                        // Builds StorageLocation plus DRAFTS or UPLOADS plus user,
                                        // date and name, shortens it if too long, and checks that
                                        // it stays under StorageLocation.
                                        string uploadFilePath = FilePath(filePrefix, fileDate, fullFileName, draft);
                                        // rewrite is passed to the adapter, which decides what
                                        // happens when the target already exists.
                                        fileAdapter.MoveFile(tmpFileInfo.FullName, uploadFilePath, rewrite);
                                        if (Settings.FileReadOnly)
                                        {
                                            fileAdapter.SetReadOnly(uploadFilePath, true);
                                        }
                                        string subPath = uploadFilePath.Substring(Settings.StorageLocation.Length)
                                            .TrimStart('\\', '/');
                                        savedFileLink = new FileLink
                                        {
                                            FileName = subPath.Replace('/', '\\')
                                        }; 
                                        break;

                                    case StorageType.Database:
                                        FileLink uploadFileLink;
                                        if (draft)
                                        {
                                            // Database names follow the same DRAFTS or
                                            // UPLOADS/user/date/name layout, built by FileLink, as
                                            // a logical name rather than a disk path.
                                            uploadFileLink = new FileLink("DRAFTS", filePrefix, fileDate, fullFileName);
                                        }
                                        else
                                        {
                                            uploadFileLink = new FileLink("UPLOADS", filePrefix, fileDate, fullFileName);
                                        }
                                        // The whole file is read into one array before it goes to
                                        // the adapter, so memory use grows with the size of the
                                        // upload.
                                        var fileContent = System.IO.File.ReadAllBytes(tmpFileInfo.FullName);
                                        var attachmentId = dataAdapter.SaveFile(fileContent, uploadFileLink.ToString(), rewrite);
                                        // The returned link holds the id from the adapter, not the
                                        // logical name. Later database-mode calls pass that id as
                                        // fileLink.
                                        savedFileLink = new FileLink() {FileName = attachmentId.ToString()};
                                        break;
                                    default:
                                        throw new UnknownStorageException(Settings.StorageType);
                                }
                            }
                            finally
                            {
                                // After the final chunk, the temp file is removed whether the move
                                // or save succeeded or failed. After a successful move on disk it
                                // is normally already gone.
                                tmpFileInfo.Refresh();
                                if (tmpFileInfo.Exists)
                                {
                                    tmpFileInfo.Delete();
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Any failure, including a failed write of a middle chunk, deletes the
                        // temp file before rethrowing. The client then has to restart the upload
                        // from the first byte.
                        tmpFileInfo.Refresh();
                        if (tmpFileInfo.Exists)
                        {
                            tmpFileInfo.Delete();
                        }
                        // A bare throw rethrows the original exception with its stack trace.
                        throw;
                    }
                    break;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
            // Null for each non-final chunk. Only the final chunk returns a link.
            return savedFileLink;
        }

        /// <summary>
        /// Сохраняет блок данных файла.
        /// </summary>
        /// <param name="credentials">Доступы пользователя при входе в систему.</param>
        /// <param name="fileInfo">Информация о загружаемом файле.</param>
        /// <param name="fileStream">поток с сохраняемыми данными.</param>
        /// <param name="rewrite">Перезаписывать файл, если с таким именем файл уже существует.</param>
        /// <param name="draft">Сохранить файл как черновик.</param>
        /// <returns>Ссылка на сохраненный файл.</returns>
        public string SaveFile(CredentialInfo credentials, TransferFileInfo fileInfo, Stream fileStream,
                bool rewrite, bool draft)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (fileInfo == null)
            {
                throw new ArgumentNullException(nameof(fileInfo));
            }
            if (fileStream == null)
            {
                throw new ArgumentNullException(nameof(fileStream));
            }

            
            // The whole stream is copied into the temp file in one go, then verified and stored
            // the same way as the final chunk in SaveFileContent.
            string filePrefix = credentials.UserName;
            // Сохраняем файл на сервер.
            string tmpFilePath;
            if (!String.IsNullOrWhiteSpace(fileInfo.Checksum))
            {
                tmpFilePath = TempFilePath(filePrefix, fileInfo.Checksum, fileInfo.FileName);
            }
            else
            {
                tmpFilePath = TempFilePath(filePrefix, fileInfo.FileName);
            }
            var tmpFileInfo = new FileInfo(tmpFilePath);
            // The temp path uses the same user, checksum and name rules as SaveFileContent.
            tmpFileInfo.CreateFile();
            tmpFileInfo.Refresh();
            using (var fs = tmpFileInfo.OpenWrite())
            {
                fileStream.CopyTo(fs);
            }
            
            try
            {
                    
                // Проверим целостность полученного файла.
                tmpFileInfo.Refresh();
                // Same rules as in SaveFileContent: a Size of zero or less skips the size check,
                // and a blank checksum skips the MD5 comparison.
                if (fileInfo.Size > 0 && tmpFileInfo.Length != fileInfo.Size)
                {
                    throw new InvalidOperationException(
                        $"Размер загруженного файла ({tmpFileInfo.Length} байт) не совпадает с размером исходного файла ({fileInfo.Size} байт).");
                }
                string fileChecksum = tmpFileInfo.CalcMD5Hash();
                if (!String.IsNullOrWhiteSpace(fileInfo.Checksum) &&
                    !fileChecksum.Equals(fileInfo.Checksum, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new InvalidOperationException(
                        $"Не совпадают контрольные суммы загруженного ({fileChecksum}) и исходного ({fileInfo.Checksum}) файлов.");
                }

                // После этого перенесем файл из временного места в рабочее.
                string fullFileName = GetFileName(fileChecksum, fileInfo.FileName);
                DateTime fileDate = DateTime.Today;
                string fileLocation;
                switch (Settings.StorageType)
                {
                    case StorageType.FileSystem:
                        string uploadFilePath = FilePath(filePrefix, fileDate, fullFileName, draft);
                        fileAdapter.MoveFile(tmpFileInfo.FullName, uploadFilePath, rewrite);
                        if (Settings.FileReadOnly)
                        {
                            fileAdapter.SetReadOnly(uploadFilePath, true);
                        }
                        // In file mode the result is the path relative to the storage root,
                        // derived exactly as in SaveFileContent.
                        fileLocation = uploadFilePath.Substring(Settings.StorageLocation.Length)
                            .TrimStart('\\', '/');
                        break;
                    case StorageType.Database:
                        if (draft)
                        {
                            fileLocation = new FileLink("DRAFTS", filePrefix, fileDate, fullFileName).ToString();
                        }
                        else
                        {
                            fileLocation = new FileLink("UPLOADS", filePrefix, fileDate, fullFileName).ToString();
                        }
                        var fileArray = System.IO.File.ReadAllBytes(tmpFileInfo.FullName);
                        // In database mode the logical name is replaced by the id returned from
                        // the adapter. Callers get an id here, while file mode gives them a
                        // relative path.
                        fileLocation = dataAdapter.SaveFile(fileArray, fileLocation, rewrite).ToString();
                        break;
                    default:
                        throw new UnknownStorageException(Settings.StorageType);
                }
                // Converts the result to backslash form. An id string has no slashes to change.
                return fileLocation.Replace('/', '\\');
            }
            finally
            {
                // The temp file is removed both on success and when a check or the save throws.
                if (tmpFileInfo.Exists)
                {
                    tmpFileInfo.Delete();
                }
            }
        }

        /// <summary>
        /// Сохраняет черновик файла.
        /// </summary>
        /// <param name="fileLink">Ссылка на черновика файла.</param>
        /// <param name="rewrite">Перезаписывать файл, если с таким именем файл уже существует.</param>
        /// <returns>Ссылка на сохраненный файл.</returns>
        public string SaveDraftFile(string fileLink, bool rewrite)
        {
            // Check parameters.
            CheckFileLink(ref fileLink);
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    // Checkup file existence.
                    if (!IsDrafts(fileLink))
                    {
                        throw new InvalidOperationException(
                            $"Файл по ссылке \"{fileLink}\" не является черновиком.");
                    }
                    // Both checks above must pass before the move: the link must be under DRAFTS
                    // and the file must exist on disk.
                    string filePath = FilePath(fileLink);
                    if (!fileAdapter.FileExist(filePath))
                    {
                        throw new InvalidOperationException(
                            $"Файл по ссылке \"{fileLink}\" не найден или не существует.");
                    }
                    // Restore path.
                    string newFileLink = @"UPLOADS\" + fileLink.Substring("DRAFTS".Length).TrimStart('\\');
                    string newFilePath = FilePath(newFileLink);
                    // Move file.
                    fileAdapter.MoveFile(filePath, newFilePath, rewrite);
                    if(Settings.FileReadOnly)
                    {
                        fileAdapter.SetReadOnly(newFilePath, true);
                    }
                    // Returns the new UPLOADS link. The old DRAFTS link no longer points to a
                    // file.
                    return newFileLink;
                case StorageType.Database:
                    // In database mode fileLink is the id. The draft check runs against the stored
                    // name fetched for that id.
                    if (!dataAdapter.FileExist(fileLink))
                    {
                        throw new InvalidOperationException(
                            $"Файл по ссылке \"{fileLink}\" не найден или не существует.");
                    }
                    string newFilePath2 = dataAdapter.GetFileName(fileLink);
                    if (!IsDrafts(newFilePath2))
                    {
                        throw new InvalidOperationException(
                            $"Файл по ссылке \"{fileLink}\" не является черновиком.");
                    }
                    // The stored name gets the same prefix swap as in the file-system branch.
                    newFilePath2 = @"UPLOADS\" + newFilePath2.Substring("DRAFTS".Length).TrimStart('\\');
                    dataAdapter.RenameFile(fileLink, newFilePath2);
                    // A rename does not change the id, so the same link is returned, unlike in the
                    // file-system case.
                    return fileLink;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Удалить файл с сервера выгрузки.
        /// </summary>
        /// <param name="fileLink">Ссылка на файл выгрузки.</param>
        /// <exception cref="InvalidOperationException">Запрещено удалять файлы, кроме черновиков.</exception>
        public void DeleteFile(string fileLink)
        {
            CheckFileLink(ref fileLink);
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    string filePath = FilePath(fileLink);
                    // A missing file returns silently, so repeated deletes do not fail.
                    if (!fileAdapter.FileExist(filePath))
                    {
                        return;
                    }
                    if (!Settings.FileDeleteEnabled && (!IsDrafts(fileLink) || fileLink.Split('\\').Contains("..")))
                    {
                        throw new InvalidOperationException(
                           "Удаление файлов кроме черновиков запрещено.");
                    }
                    fileAdapter.DeleteFile(filePath);
                    break;
                case StorageType.Database:
                    if (!dataAdapter.FileExist(fileLink))
                    {
                        return;
                    }
                    // In database mode the DRAFTS rule is checked against the stored name fetched
                    // by id, not against the id itself.
                    if (!Settings.FileDeleteEnabled)
                    {
                        string fileName = dataAdapter.GetFileName(fileLink);
                        if (!IsDrafts(fileName))
                        {
                            throw new InvalidOperationException(
                                "Удаление файлов кроме черновиков запрещено.");
                        }
                    }
                    dataAdapter.DeleteFile(fileLink);
                    break;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Удаление всех временных файлов.
        /// </summary>
        /// <param name="credentials">Учетные данные пользователя.</param>
        /// <param name="fileInfo">Информация о файле.</param>
        public void DeleteTempFiles(CredentialInfo credentials, TransferFileInfo fileInfo)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (fileInfo == null)
            {
                throw new ArgumentNullException(nameof(fileInfo));
            }

            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // Targets the single temp file that SaveFileContent would use for the same
                    // user, checksum and file name.
                    var filePrefix = credentials.UserName;
                    string tmpFilePath;
                    if (!String.IsNullOrWhiteSpace(fileInfo.Checksum))
                    {
                        tmpFilePath = TempFilePath(filePrefix, fileInfo.Checksum, fileInfo.FileName);
                    }
                    else
                    {
                        tmpFilePath = TempFilePath(filePrefix, fileInfo.FileName);
                    }
                    FileInfo tmpFileInfo;
                    // Only the FileInfo constructor is guarded. An exception from TempFilePath
                    // above, such as a path outside TempDir, still reaches the caller.
                    try
                    {
                        tmpFileInfo = new FileInfo(tmpFilePath);
                    }
                    catch (Exception error)
                    {
                        // A path that FileInfo rejects is logged and the call returns without
                        // error.
                        LogError($"Файл: \"{tmpFilePath}\"", error);
                        return;
                    }
                    // A missing temp file is not an error. The method simply finishes.
                    if (tmpFileInfo.Exists)
                    {
                        tmpFileInfo.Delete();
                        return;
                    }
                    break;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Собирает пакет подписи из компонентов.
        /// </summary>
        /// <param name="fileLink">Ссылка на файл выгрузки.</param>
        /// <param name="args">Дополнительные параметры для обработки.</param>
        /// <returns>Собранный пакет подписи.</returns>
        public IDictionary<string, string> AssembleSignature(string fileLink, IDictionary<string, string> args)
        {
            CheckFileLink(ref fileLink);
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    string filePath = FilePath(fileLink);
                    // In file mode the link is resolved to a confined disk path first. The
                    // database adapter gets the normalized link.
                    return fileAdapter.AssembleSignature(filePath, args);
                case StorageType.Database:
                    return dataAdapter.AssembleSignature(fileLink, args);
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Собирает пакет подписи из компонентов.
        /// </summary>
        /// <param name="args">Дополнительные параметры, в том числе и компоненты подписи.</param>
        /// <returns>Собранный пакет подписи.</returns>
        public IDictionary<string, string> AssembleSignature(IDictionary<string, string> args)
        {
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // The null check on args runs only after the storage type is validated.
                    if (args == null)
                    {
                        throw new ArgumentNullException(nameof(args));
                    }
                    // The signature text is encoded as UTF-8 bytes and passed to the checker as a
                    // stream, together with the full args.
                    if (args.ContainsKey("signature"))
                    {
                        using (var fileStream = new MemoryStream(Encoding.UTF8.GetBytes(args["signature"])))
                        {
                            return CryptoChecker.AssembleSignature(fileStream, args);
                        }
                    }
                    // A missing "signature" key is reported as ArgumentNullException with the
                    // parameter name "args.signature".
                    throw new ArgumentNullException($"{nameof(args)}.signature");
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Возвращает доступные криптографические алгоритмы.
        /// </summary>
        /// <returns>Доступные криптографические алгоритмы.</returns>
        public IDictionary<string, string> GetFeatureList()
        {
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    // Goes through the CryptoChecker property, so an enabled but unconfigured
                    // module throws. Unlike the methods below, there is no CryptoModuleEnabled
                    // check here.
                    return CryptoChecker.GetFeatureList();
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Вычисляет хеш файла указанным алгоритмом.
        /// </summary>
        /// <param name="fileLink">Ссылка на файл выгрузки.</param>
        /// <param name="hashAlgOid">Идентификатор криптографического алгоритма образования контрольной суммы файла, например, "1.2.643.7.1.1.2.2" - Стрибог 256.</param>
        /// <returns>Контрольная сумма.</returns>
        public string GetFileHash(string fileLink, string hashAlgOid)
        {
            CheckFileLink(ref fileLink);
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    // Each branch checks that the module is enabled before calling the adapter,
                    // and throws ConfigException otherwise.
                    if (!Settings.CryptoModuleEnabled)
                    {
                        throw new ConfigException("Крипто модуль отключен.");
                    }
                    string filePath = FilePath(fileLink);
                    // hashAlgOid is passed to the adapter unchanged.
                    return fileAdapter.GetFileHash(filePath, hashAlgOid);
                case StorageType.Database:
                    if (!Settings.CryptoModuleEnabled)
                    {
                        throw new ConfigException("Крипто модуль отключен.");
                    }
                    return dataAdapter.GetFileHash(fileLink, hashAlgOid);
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Проверяет криптографическую подпись файла выгрузки.
        /// </summary>
        /// <param name="fileLink">Ссылка на файл выгрузки.</param>
        /// <param name="checkParams">Параметры проверки, собранные при помощи <see cref="FileParameters"/>.</param>
        /// <returns>Словарь с результатом проверки.</returns>
        public IDictionary<string, string> CheckFileSign(string fileLink, IDictionary<string, string> checkParams)
        {
            CheckFileLink(ref fileLink);
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    if (!Settings.CryptoModuleEnabled)
                    {
                        throw new ConfigException("Крипто модуль отключен.");
                    }
                    string filePath = FilePath(fileLink);
                    // The adapter checks the signature using the confined disk path and the
                    // caller's parameters.
                    return fileAdapter.CheckFileSign(filePath, checkParams);
                case StorageType.Database:
                    if (!Settings.CryptoModuleEnabled)
                    {
                        throw new ConfigException("Крипто модуль отключен.");
                    }
                    return dataAdapter.CheckFileSign(fileLink, checkParams);
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Проверяет криптографическую присоединённую подпись файла выгрузки.
        /// </summary>
        /// <param name="fileLink">Ссылка на файл выгрузки.</param>
        /// <param name="signLink">Ссылка на файл выгрузки с присоединённой подписью.</param>
        /// <param name="checkParams">Параметры проверки, собранные при помощи <see cref="FileParameters"/>.</param>
        /// <returns>Словарь с результатом проверки.</returns>
        public IDictionary<string, string> CheckFileSign(string fileLink, string signLink, 
            IDictionary<string, string> checkParams)
        {
            // Only fileLink goes through CheckFileLink. signLink goes straight to FilePath, which
            // in file mode still confines it to the storage root.
            CheckFileLink(ref fileLink);
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    if (!Settings.CryptoModuleEnabled)
                    {
                        throw new ConfigException("Крипто модуль отключен.");
                    }
                    string filePath = FilePath(fileLink);
                    return fileAdapter.CheckFileSign(filePath, FilePath(signLink), checkParams);
                case StorageType.Database:
                    if (!Settings.CryptoModuleEnabled)
                    {
                        throw new ConfigException("Крипто модуль отключен.");
                    }
                    // The database adapter receives both links, with only fileLink normalized.
                    return dataAdapter.CheckFileSign(fileLink, signLink, checkParams);
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Проверяет криптографическую подпись присоединённую для строки.
        /// </summary>
        /// <param name="checkParams">Параметры проверки, собранные при помощи <see cref="CryptoStringParameters"/></param>
        /// <returns>Словарь с результатом проверки.</returns>
        public IDictionary<string, string> CheckDataSign(IDictionary<string, string> checkParams)
        {
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    if (!Settings.CryptoModuleEnabled)
                    {
                        throw new ConfigException("Крипто модуль отключен.");
                    }
                    // The string check runs only in the crypto module, with no file or adapter
                    // involved.
                    var res = CryptoChecker.CheckString(checkParams);
                    return res;
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        /// <summary>
        /// Возвращает информацию о подписи из криптографического контейнера пакета подписи.
        /// </summary>
        /// <param name="fileLink">Имя файла выгрузки.</param>
        /// <param name="args">Параметры.</param>
        /// <returns>Словарь с результатом проверки.</returns>
        public IDictionary<string, string> GetCertInfoFile(string fileLink, IDictionary<string, string> args)
        {
            // There is no CheckFileLink call here. In file mode the raw link goes to FilePath,
            // which still applies the root check, and in database mode it reaches the adapter as
            // given.
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                    if (!Settings.CryptoModuleEnabled)
                    {
                        throw new ConfigException("Крипто модуль отключен.");
                    }
                    string filePath = FilePath(fileLink);
                    return fileAdapter.GetCertInfoFile(filePath, args);
                case StorageType.Database:
                    if (!Settings.CryptoModuleEnabled)
                    {
                        throw new ConfigException("Крипто модуль отключен.");
                    }
                    return dataAdapter.GetCertInfoFile(fileLink, args);
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }
        
        /// <summary>
        /// Возвращает информацию о подписи из криптографического контейнера присоединённой подписи.
        /// </summary>
        /// <param name="args">Параметры.</param>
        /// <returns>Словарь с результатом проверки.</returns>
        public IDictionary<string, string> GetCertInfo(IDictionary<string, string> args)
        {
            switch (Settings.StorageType)
            {
                case StorageType.FileSystem:
                case StorageType.Database:
                    if (!Settings.CryptoModuleEnabled)
                    {
                        throw new ConfigException("Крипто модуль отключен.");
                    }
                    // Reads through the CryptoChecker property after the enabled check, so an
                    // enabled module without a checker throws.
                    return CryptoChecker.GetCertInfo(args);
                default:
                    throw new UnknownStorageException(Settings.StorageType);
            }
        }

        #region Методы служебного назначения

        /// <summary>
        /// Конфигурирование криптографического модуля.
        /// </summary>
        /// <param name="settings">Настройки конфигурационного файла.</param>
        private void ConfigCrypto(IConfigFileSettings settings)
        {
            // The proxy address is taken from settings before the old checker is released.
            string proxyAddress = settings.CreateCryptoWebProxy();
            if (cryptoChecker != null)
            {
                // The previous checker is disposed before it is replaced, so repeated
                // BeginConfiguration calls do not keep old instances alive.
                cryptoChecker.Dispose();
            }
            // The flag is true only when CryptoLogLevel is exactly "Info". CryptoTrace is the
            // callback, so module messages end up in the service trace log.
            cryptoChecker = new CryptoModuleChecker(
                    settings.CryptoModuleMod, proxyAddress,
                    settings.CryptoLogLevel == "Info", 
                    CryptoTrace,
                    settings.CryptoEnableFeatures);
         }

        private void CryptoTrace(bool isError, string message, params object[] parameters)
        {
            // Filters module messages by level: "None" drops all, "Info" logs all, "Error" logs
            // only those with isError, and any other value drops all. Only messages that pass are
            // formatted.
            switch (Settings.CryptoLogLevel)
            {
                case "None":
                    return;
                case "Info":
                    LogTrace(string.Format(message, parameters));
                    break;
                case "Error":
                    if (isError)
                    {
                        LogTrace(string.Format(message, parameters));
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Добавить в журнал трассировки информацию.
        /// </summary>
        /// <param name="text">Текст сообщения.</param>
        public void LogTrace(string text)
        {
            // All four log helpers reach the logger through Config, so logging before
            // BeginConfiguration throws ApplicationException.
            Config.Logger.LogTrace(text);
        }

        /// <summary>
        /// Логирование информации.
        /// </summary>
        /// <param name="text">Сообщение.</param>
        public void LogInfo(string text)
        {
            Config.Logger.LogInfo(text);
        }

        /// <summary>
        /// Логирование ошибки.
        /// </summary>
        /// <param name="error">Ошибка.</param>
        public void LogError(Exception error)
        {
            Config.Logger.LogError(error);
        }

        /// <summary>
        /// Логирование ошибки.
        /// </summary>
        /// <param name="text">Сообщение к ошибке.</param>
        /// <param name="error">Ошибка.</param>
        public void LogError(string text, Exception error)
        {
            Config.Logger.LogError(text, error);
        }

        /// <summary>
        /// The stored name is the checksum, an underscore, then the client file name without any
        /// folder part. For example, "ab12..._report.pdf". The same checksum and the same name give
        /// the same stored name for a given user and date.
        /// </summary>
        private string GetFileName(string checksum, string fileName)
        {
            // Backslashes become slashes first because Path.GetFileName on non-Windows hosts
            // splits only on '/'. "C:\docs\report.pdf" then gives "report.pdf".
            return checksum + "_" + Path.GetFileName(fileName.Replace('\\', '/'));
        }

        private void CheckFileLink(ref string fileLink)
        {
            // A null link throws NullReferenceException here, before any storage access.
            fileLink = fileLink.Replace('/', '\\');
            // Removes leading backslashes: "/UPLOADS/x" becomes "\UPLOADS\x" and then "UPLOADS\x".
            // On Windows, Path.Combine in FilePath would otherwise treat the rooted link as
            // absolute and drop StorageLocation.
            fileLink = fileLink.TrimStart('\\');
        }

        private string FilePath(string fileLink)
        {
            string result;
            // A link that parses as a GUID is placed under GUIDS in a subfolder named after its
            // first two characters. "3f2504e0-4f89-11d3-9a0c-0305e82c3301" maps to
            // StorageLocation/GUIDS/3f/3f2504e0-4f89-11d3-9a0c-0305e82c3301.
            if (IsGuid(fileLink))
            {
                result = Path.Combine(Settings.StorageLocation, "GUIDS", fileLink.Substring(0,2), fileLink);
            }
            else
            {
                result = Path.Combine(Settings.StorageLocation, fileLink);
            }
            // Backslashes become slashes before the root check, so links written with either
            // separator resolve the same way on any host.
            return EnsureUnderDirectory(Settings.StorageLocation, result.Replace('\\', '/'));
        }

        private static string EnsureUnderDirectory(string baseDir, string path)
        {
            // The root becomes an absolute path ending in a separator, so "/data" accepts
            // "/data/x" but not "/database/x". An empty base means the current directory.
            string root = Path.GetFullPath(String.IsNullOrEmpty(baseDir) ? "." : baseDir.Replace('\\', '/'));
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                root += Path.DirectorySeparatorChar;
            }
            // GetFullPath collapses ".." segments. With base "/data", "/data/UPLOADS/../../etc/x"
            // resolves to "/etc/x" and is rejected.
            string full = Path.GetFullPath(path);
            // Names are compared ignoring case on Windows and case-sensitively elsewhere.
            var comparison = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? StringComparison.OrdinalIgnoreCase
                : StringComparison.Ordinal;
            if (!full.StartsWith(root, comparison))
            {
                throw new ArgumentException($"Недопустимая ссылка на файл \"{path}\".");
            }
            // Returns the caller's path, not the resolved one, so the result keeps its forward
            // slashes and any relative form.
            return path;
        }

        private string FilePath(string filePrefix, DateTime date, string fileName, bool draft)
        {
            // Gives user/date/name from ShortFilePath, which then gets the StorageLocation and
            // DRAFTS or UPLOADS prefix.
            string result = ShortFilePath(filePrefix, date, fileName);
            if (draft)
            {
                result = Path.Combine(Settings.StorageLocation, "DRAFTS", result);
            }
            else
            {
                result = Path.Combine(Settings.StorageLocation, "UPLOADS", result);
            }
            result = result.Replace('\\', '/');
            // The path is shortened before the root check, so the path that was checked is the one
            // returned.
            NormalizeFilePathLength(ref result);
            return EnsureUnderDirectory(Settings.StorageLocation, result);
        }

        private string ShortFilePath(string filePrefix, DateTime date, string fileName)
        {
            // The date uses FileLink.DateFormat, the same format FileLink uses for database names,
            // so both storage types share one layout.
            string result = Path.Combine(filePrefix, date.ToString(FileLink.DateFormat), fileName);
            return result.Replace('\\', '/');
        }

        private string TempFilePath(string filePrefix, string fileName)
        {
            // Keeps only the last segment of the client name, so "..\..\x.pdf" contributes
            // "x.pdf". The user name goes in unchanged and only the check below keeps it inside
            // TempDir.
            string result = Path.Combine(Config.TempDir, filePrefix, 
                Path.GetFileName(fileName.Replace('\\', '/')) + UploadServiceConstants.TempTransferFileExtention);
            NormalizeFilePathLength(ref result);
            return EnsureUnderDirectory(Config.TempDir, result.Replace('\\', '/'));
        }

        private string TempFilePath(string filePrefix, string checksum, string fileName)
        {
            // Gives TempDir/user/checksum_name plus the temp extension, such as
            // ".../user1/ab12_report.pdf" with that extension. A resumed upload has to send the
            // same checksum to find it.
            string result = Path.Combine(Config.TempDir, filePrefix, checksum + "_" + Path.GetFileName(fileName.Replace('\\', '/'))
                + UploadServiceConstants.TempTransferFileExtention);
            NormalizeFilePathLength(ref result);
            return EnsureUnderDirectory(Config.TempDir, result.Replace('\\', '/'));
        }

        private void NormalizeFilePathLength(ref string filePath)
        {
            // On Windows the length of the whole path is capped. A 300-character path ending in
            // ".pdf" is cut to its first 250 characters, trailing dots are trimmed, and ".pdf" is
            // added back, giving at most 254 characters.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                if (filePath.Length > 255)
                {
                    string extention = Path.GetExtension(filePath);
                    int fileNameLength = 254 - extention.Length;
                    filePath = filePath.Substring(0, fileNameLength).TrimEnd('.') + extention;
                }
            }
            else
            {
                // Нормализация длины имени файла.
                // Ограничение на длину это в Linux 255 байт, Windows 255 символов.
                string fileDirectory = Path.GetDirectoryName(filePath);
                string fileName = Path.GetFileName(filePath);
                // On other hosts only the file name is measured, and it is measured in UTF-8 bytes
                // rather than characters.
                int fileNameByteCount = Encoding.UTF8.GetByteCount(fileName);
                // Each pass removes one character before the extension. A name of 130 Cyrillic
                // letters at 2 bytes each plus ".pdf" is 264 bytes, and five passes bring it down
                // to 254.
                while (fileNameByteCount > 255)
                {
                    string extention = Path.GetExtension(filePath);
                    string fileNameWithoutExtention = Path.GetFileNameWithoutExtension(fileName);
                    fileNameWithoutExtention = fileNameWithoutExtention.Substring(0, fileNameWithoutExtention.Length - 1);
                    fileName = fileNameWithoutExtention + extention;
                    fileNameByteCount = Encoding.UTF8.GetByteCount(fileName);
                }
                // The directory part is never changed on this branch.
                filePath = Path.Combine(fileDirectory, fileName);
            }
        }

        private bool IsDrafts(string fileLink)
        {
            // Ignores case and accepts either separator after DRAFTS, so "drafts/x" counts. A bare
            // "DRAFTS" with no separator does not.
            return fileLink.StartsWith(
                @"DRAFTS\", 
                StringComparison.InvariantCultureIgnoreCase)
                || fileLink.StartsWith(
                @"DRAFTS/", 
                StringComparison.InvariantCultureIgnoreCase);
        }

        private bool IsGuids(string fileLink)
        {
            return fileLink.StartsWith(
                @"GUIDS\", StringComparison.InvariantCultureIgnoreCase);
        }

        private bool IsUploads(string fileLink)
        {
            return fileLink.StartsWith(
                @"UPLOADS\", 
                StringComparison.InvariantCultureIgnoreCase);
        }

        private bool IsGuid(string fileLink)
        {
            // Any format that Guid.TryParse accepts counts. FilePath uses the result to choose
            // between the GUIDS layout and a plain relative path.
            return Guid.TryParse(fileLink, out Guid value);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Отработать политику сборщика.
        /// </summary>
        public void Dispose()
        {
            // Also called by Stop. SuppressFinalize stops the finalizer from running after an
            // explicit dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Becomes true after Dispose or Stop. Start sets it back to false so the next Stop
        /// releases the new adapter and checker.
        /// </summary>
        private bool disposed;

        void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            // Managed objects are released only on an explicit Dispose. The finalizer path only
            // marks the object as disposed.
            if (disposing)
            {
                if (fileAdapter != null)
                {
                    fileAdapter.Dispose();
                }
                // Reading CryptoChecker goes through Settings and Config, so this step needs a
                // configured service. The field is then cleared so that Start rebuilds the
                // checker.
                if (CryptoChecker != null)
                {
                    CryptoChecker.Dispose();
                    cryptoChecker = null;
                }
            }
            disposed = true;
        }

        ~UploadService()
        {
            // Passes false, so no adapter or checker is touched from the finalizer thread.
            Dispose(false);
        }

        #endregion
    }
}
