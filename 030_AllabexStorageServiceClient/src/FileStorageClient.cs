using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using Allabex.StorageService.Client.ClientFactory;
using Allabex.StorageService.Client.Configuration;
using Allabex.StorageService.Client.Exceptions;
using Allabex.StorageService.Common.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Text;
using StorageClient = global::StorageService.Storage.StorageClient;
using DownloadRequest = Storage.Common.DownloadRequest;
using DownloadResponse = Storage.Common.DownloadResponse;
using FileInfo = Storage.Common.FileInfo;
using FileMetaData = Storage.Common.FileMetaData;
using UploadRequest = Storage.Common.UploadRequest;
using UploadResponse = Storage.Common.UploadResponse;
using DeleteRequest = Storage.Common.DeleteRequest;
using SearchRequest = Storage.Common.SearchRequest;
using SearchResult = Storage.Common.SearchResult;

namespace Allabex.StorageService.Client
{
    /// <summary>
    /// Клиент хранилища файлов на основе gRPC
    /// </summary>
    public class FileStorageClient
    {

        #region Construction

        private const int CHUNK_SIZE = 1048576;
        private const string DEFAULT_HASH_FUNCTION = "SHA256";

        private FileStorageClientSettings m_settings = new();

        private readonly ILogger<FileStorageClient> m_logger;
        private readonly IHashCalculator m_hashCalculator;
        private readonly StorageGrpcClientFactory m_storageGrpcClientFactory;
        private readonly IFileStorageClientSettingsProvider m_storageClientSettingsProvider;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="logger">Логгер</param>
        /// <param name="hashCalculator">Сервис вычисления хэша</param>
        /// <param name="storageGrpcClientFactory">Фабрика</param>
        /// <param name="storageClientSettingsProvider">Решение, обеспечивающее обработку и хранение настроек клиента</param>
        public FileStorageClient(
            ILogger<FileStorageClient> logger,
            IHashCalculator hashCalculator,
            StorageGrpcClientFactory storageGrpcClientFactory,
            IFileStorageClientSettingsProvider storageClientSettingsProvider)
        {
            m_logger = logger;
            m_hashCalculator = hashCalculator;
            m_storageGrpcClientFactory = storageGrpcClientFactory;
            m_storageClientSettingsProvider = storageClientSettingsProvider;
        }

        #endregion //Construction

        #region properties

        /// <summary>
        /// Настройки клиента
        /// </summary>
        public FileStorageClientSettings FileStorageClientSettings
        {
            get => m_storageClientSettingsProvider.GetSettings();
            set
            {
                m_storageClientSettingsProvider.SetSettings(value);
                m_settings = value;
            }
        }

        #endregion //properties

        #region Download

        /// <summary>
        /// Выгрузка файла в локальное хранилище
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Полный путь к локальной файловой копии, загруженной из хранилища</returns>
        public Task<string> DownloadAsync(
            string fileLink,
            CancellationToken cancellationToken = default)
        {
            var credentials = !string.IsNullOrEmpty(m_settings.Schema) && !string.IsNullOrEmpty(m_settings.Token)
                ? m_settings.Schema + " " + m_settings.Token
                : string.Empty;

            return DownloadAsync(fileLink, m_settings.Address, credentials, cancellationToken);

        }

        /// <summary>
        /// Выгрузка файла в указанную директорию
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="tempFileLocation">Директория во временном хранилище, используемая для усторйства выгруженных файлов хранилища файлов</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Полный путь к локальной файловой копии, загруженной из хранилища</returns>
        public Task<string> DownloadAsync(
            string fileLink, 
            string tempFileLocation, 
            CancellationToken cancellationToken = default)
        {
            var credentials = !string.IsNullOrEmpty(m_settings.Schema) && !string.IsNullOrEmpty(m_settings.Token)
                ? m_settings.Schema + " " + m_settings.Token
                : string.Empty;

            return DownloadAsync(fileLink, m_settings.Address, credentials, tempFileLocation, cancellationToken);

        }

        /// <summary>
        /// Выгрузка файла в форме потока из хранилища
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Поток с содержимым выгруженного файла</returns>
        public Task<Stream> DownloadStreamAsync(
            string fileLink,
            CancellationToken cancellationToken = default)
        {
            var credentials = !string.IsNullOrEmpty(m_settings.Schema) && !string.IsNullOrEmpty(m_settings.Token)
                ? m_settings.Schema + " " + m_settings.Token
                : string.Empty;

            return DownloadStreamAsync(fileLink, m_settings.Address, credentials, cancellationToken);
        }

        /// <summary>
        /// Выгрузка файла в локальное хранилище
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Полный путь к локальной файловой копии, загруженной из хранилища</returns>
        public Task<string> DownloadAnonymousAsync(
            string fileLink,
            string host,
            CancellationToken cancellationToken = default)
        {
            return DownloadAsync(fileLink, host, string.Empty, cancellationToken);
        }
        /// <summary>
        /// Выгрузка файла в форме потока из хранилища
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Поток с содержимым выгруженного файла</returns>
        public Task<Stream> DownloadStreamAnonymousAsync(
            string fileLink,
            string host,
            CancellationToken cancellationToken = default)
        {
            return DownloadStreamAsync(fileLink, host, string.Empty, cancellationToken);
        }

        /// <summary>
        /// Выгрузка файла в локальное хранилище
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Полный путь к локальной файловой копии, загруженной из хранилища</returns>
        public Task<string> DownloadAsync(
            string fileLink, 
            string host,
            string credentials,
            CancellationToken cancellationToken = default)
        {
            return DownloadAsync(fileLink, host, credentials, m_settings.TempFileLocation, cancellationToken);
        }

         /// <summary>
        /// Выгрузка файла в указанную директорию
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="tempFileLocation">Директория во временном хранилище, используемая для устрйства выгруженных файлов хранилища файлов</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Полный путь к локальной файловой копии, загруженной из хранилища</returns>
        public async Task<string> DownloadAsync(
            string fileLink,
            string host,
            string credentials,
            string tempFileLocation,
            CancellationToken cancellationToken = default)
        {
            var client = m_storageGrpcClientFactory.CreateClient(host, credentials);
            using var call = client.Download(new DownloadRequest { Id = fileLink }, cancellationToken: cancellationToken);

            var (fileName, hashFunction, fileSize, fileHash) = await CheckMetadataResponse(fileLink, call).ConfigureAwait(false);

            var tempFilePath = Path.Combine(tempFileLocation, Path.GetFileName(fileName));

            if (string.IsNullOrEmpty(tempFilePath))
                throw new FileStorageClientException("");

            var index = GetFilePostfix(tempFilePath);

            if(index > 0)
            {
                tempFilePath = GetFilePathWithIndex(tempFilePath, index);
            }

            Directory.CreateDirectory(Path.GetDirectoryName(tempFilePath) ?? string.Empty);

            try
            {
                await using var fileStream = new FileStream(tempFilePath, FileMode.Create);
                while (await call.ResponseStream.MoveNext(cancellationToken).ConfigureAwait(false))
                {
                    var data = call.ResponseStream.Current.Data.ToByteArray();
                    await fileStream.WriteAsync(data, 0, data.Length, cancellationToken).ConfigureAwait(false);
                }
                await fileStream.FlushAsync(cancellationToken).ConfigureAwait(false);
                await fileStream.DisposeAsync().ConfigureAwait(false);

                if (!await IsSumValidAsync(tempFilePath, fileHash, fileSize, hashFunction, cancellationToken)
                    .ConfigureAwait(false))
                {
                    throw new FileStorageClientException("Контрольные суммы загруженного файла не соответствуют заявленным");
                }
            }
            catch
            {
                if(!TryDeleteLocalFile(tempFilePath))
                    m_logger.LogInformation("Временный файл {TempFilePath} не был удален", tempFilePath);
                
                throw;
            }

            return tempFilePath!;
        }

        /// <summary>
        /// Выгрузка файла в форме потока из хранилища
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Поток с содержимым выгруженного файла</returns>
        public async Task<Stream> DownloadStreamAsync(
            string fileLink, 
            string host,
            string credentials,
            CancellationToken cancellationToken = default)
        {
            var client = m_storageGrpcClientFactory.CreateClient(host, credentials);
            using var call = client.Download(new DownloadRequest { Id = fileLink }, cancellationToken: cancellationToken);

            var (_, hashFunction, fileSize, fileHash) = await CheckMetadataResponse(fileLink, call);
            var memoryStream  =new MemoryStream();

            while (await call.ResponseStream.MoveNext(cancellationToken).ConfigureAwait(false))
            {
                var data = call.ResponseStream.Current.Data.ToByteArray();
                await memoryStream.WriteAsync(data, 0, data.Length, cancellationToken);
            }

            if (!await IsSumValidAsync(memoryStream, fileHash, fileSize, hashFunction, cancellationToken).ConfigureAwait(false))
            {
                throw new FileStorageClientException("Контрольные суммы загруженного файла не соответствуют заявленным");
            }

            return memoryStream;
        }

        #endregion //Download

        #region Upload

        /// <summary>
        /// Загрузка файла в хранилище
        /// </summary>
        /// <param name="filePath">Путь к загружаемому файлу</param>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Уникальный идентификатор файла в хранилище</returns>
        public Task<string> UploadAsync(
            string filePath,
            FileMetaData fileMetaData = null,
            CancellationToken cancellationToken = default)
        {
            var credentials = !string.IsNullOrEmpty(m_settings.Schema) && !string.IsNullOrEmpty(m_settings.Token)
            ? m_settings.Schema + " " + m_settings.Token
            : string.Empty;

            return UploadAsync(
                    filePath,
                    DEFAULT_HASH_FUNCTION,
                    m_settings.Address,
                    credentials,
                    fileMetaData,
                    cancellationToken);
        }

        /// <summary>
        /// Загрузка файла в форме потока в хранилище
        /// </summary>
        /// <param name="stream">Поток с содержимым файла</param>
        /// <param name="fileName">Имя загружаемого файла</param>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Уникальный идентификатор файла в хранилище</returns>
        public Task<string> UploadAsync(
            Stream stream,
            string fileName,
            FileMetaData fileMetaData = null,
            CancellationToken cancellationToken = default)
        {
            var credentials = !string.IsNullOrEmpty(m_settings.Schema) && !string.IsNullOrEmpty(m_settings.Token)
            ? m_settings.Schema + " " + m_settings.Token
            : string.Empty;

            return UploadAsync(
                    stream,
                    fileName,
                    DEFAULT_HASH_FUNCTION,
                    m_settings.Address,
                    credentials,
                    fileMetaData,
                    cancellationToken);
        }

        /// <summary>
        /// Загрузка файла в хранилище
        /// </summary>
        /// <param name="filePath">Путь к загружаемому файлу</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Уникальный идентификатор файла в хранилище</returns>
        public Task<string> UploadAnonymousAsync(
            string filePath,
            string host,
            FileMetaData fileMetaData,
            CancellationToken cancellationToken = default)
        {
            return UploadAsync(
                    filePath,
                    DEFAULT_HASH_FUNCTION,
                    host,
                    string.Empty,
                    fileMetaData,
                    cancellationToken);
        }
        /// <summary>
        /// Загрузка файла в форме потока в хранилище
        /// </summary>
        /// <param name="stream">Поток с содержимым файла</param>
        /// <param name="fileName">Имя загружаемого файла</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Уникальный идентификатор файла в хранилище</returns>
        public Task<string> UploadAnonymousAsync(
            Stream stream,
            string fileName,
            string host,
            FileMetaData fileMetaData,
            CancellationToken cancellationToken = default)
        {
            return UploadAsync(
                    stream,
                    fileName,
                    DEFAULT_HASH_FUNCTION,
                    host,
                    string.Empty,
                    fileMetaData,
                    cancellationToken);
        }

        /// <summary>
        /// Загрузка файла в хранилище
        /// </summary>
        /// <param name="filePath">Путь к загружаемому файлу</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Уникальный идентификатор файла в хранилище</returns>
        public Task<string> UploadAsync(
            string filePath,
            string host,
            string credentials,
            FileMetaData fileMetaData,
            CancellationToken cancellationToken = default)
        {
            return UploadAsync(
                    filePath,
                    DEFAULT_HASH_FUNCTION,
                    host, 
                    credentials, 
                    fileMetaData, 
                    cancellationToken);
        }

        /// <summary>
        /// Загрузка файла в форме потока в хранилище
        /// </summary>
        /// <param name="stream">Поток с содержимым файла</param>
        /// <param name="fileName">Имя загружаемого файла</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Уникальный идентификатор файла в хранилище</returns>
        public Task<string> UploadAsync(
            Stream stream,
            string fileName,
            string host, 
            string credentials,
            FileMetaData fileMetaData,
            CancellationToken cancellationToken = default)
        {
            return UploadAsync(
                    stream,
                    fileName,
                    DEFAULT_HASH_FUNCTION,
                    host,
                    credentials,
                    fileMetaData,
                    cancellationToken);
        }


        /// <summary>
        /// Загрузка файла в хранилище
        /// </summary>
        /// <param name="filePath">Путь к загружаемому файлу</param>
        /// <param name="hashFunction">Алгоритм, использованный при вычислении хэша файла</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Уникальный идентификатор файла в хранилище</returns>
        public Task<string> UploadAsync(
            string filePath, 
            string hashFunction,
            string host,
            string credentials,
            FileMetaData fileMetaData,
            CancellationToken cancellationToken = default)
        {
            return UploadAsync(
                    filePath,
                    hashFunction, 
                    host, 
                    credentials, 
                    fileMetaData, 
                    null,
                    cancellationToken);
        }

        /// <summary>
        /// Загрузка файла в форме потока в хранилище
        /// </summary>
        /// <param name="stream">Поток с содержимым файла</param>
        /// <param name="fileName">Имя загружаемого файла</param>
        /// <param name="hashFunction">Алгоритм, использованный при вычислении хэша файла</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Уникальный идентификатор файла в хранилище</returns>
        public Task<string> UploadAsync(
            Stream stream, 
            string fileName,
            string hashFunction,
            string host,
            string credentials,
            FileMetaData fileMetaData,
            CancellationToken cancellationToken = default)
        {
            return UploadAsync(
                    stream,
                    fileName,
                    hashFunction,
                    host,
                    credentials,
                    fileMetaData,
                    null,
                    cancellationToken);
        }



        /// <summary>
        /// Загрузка файла в хранилище
        /// </summary>
        /// <param name="filePath">Путь к загружаемому файлу</param>
        /// <param name="hashFunction">Алгоритм, использованный при вычислении хэша файла</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="lifetime">Предполагаемое время жизни файла. Если не указано или установлена бесконечная продолжительность, то данные после загрузки будут вечными</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Уникальный идентификатор файла в хранилище</returns>
        public async Task<string> UploadAsync(
            string filePath, 
            string hashFunction,
            string host,
            string credentials,
            FileMetaData fileMetaData,
            TimeSpan? lifetime,
            CancellationToken cancellationToken = default)
        {
            await using var stream = File.OpenRead(filePath);

            return await UploadAsync(
                        stream,
                        Path.GetFileName(filePath),
                        hashFunction,
                        host, 
                        credentials, 
                        fileMetaData,
                        lifetime,
                        cancellationToken).ConfigureAwait(false);
        }


        /// <summary>
        /// Загрузка файла в форме потока в хранилище
        /// </summary>
        /// <param name="stream">Поток с содержимым файла</param>
        /// <param name="fileName">Имя загружаемого файла</param>
        /// <param name="hashFunction">Алгоритм, использованный при вычислении хэша файла</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="lifetime">Предполагаемое время жизни файла. Если не указано или установлена бесконечная продолжительность, то данные после загрузки будут вечными</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Уникальный идентификатор файла в хранилище</returns>
        public async Task<string> UploadAsync(
            Stream stream,
            string fileName,
            string hashFunction,
            string host,
            string credentials,
            FileMetaData fileMetaData,
            TimeSpan? lifetime,
            CancellationToken cancellationToken = default)
        {
            var client = m_storageGrpcClientFactory.CreateClient(host, credentials);

            var hash = await m_hashCalculator.HashAsync(stream, hashFunction, cancellationToken).ConfigureAwait(false);

            var metaData = CreateMetaData(
                fileMetaData,
                fileName,
                hashFunction,
                hash,
                stream.Length,
                lifetime);

            try
            {
                var uploadResponse = await UploadIternalAsync(client, stream, metaData,
                    cancellationToken: cancellationToken).ConfigureAwait(false);
                return uploadResponse.HasId 
                    ? uploadResponse.Id 
                    : string.Empty;
            }
            catch (RpcException e)
            {
                if ((e.StatusCode == StatusCode.InvalidArgument) ||
                    (e.StatusCode == StatusCode.NotFound) ||
                    (e.StatusCode == StatusCode.DeadlineExceeded) ||
                    (e.StatusCode == StatusCode.Unimplemented) ||
                    (e.StatusCode == StatusCode.Unauthenticated)
                    || !m_settings.AllowResumableUpload || !m_settings.MaxResumableUploadRetryCount.HasValue || m_settings.MaxResumableUploadRetryCount == 0
                    || !e.Trailers.TryGetValue("offset", out var offset)
                    || !int.TryParse(offset, out var offsetValue))
                    throw new FileStorageClientException(e.Status.Detail, e);

                var uploadResponse =
                    await UploadIternalAsync(client, stream, metaData, offsetValue, cancellationToken)
                        .ConfigureAwait(false);
                return uploadResponse.Id;
            }
        }

        private async Task<UploadResponse> UploadIternalAsync(StorageClient client, Stream stream, Metadata metaData, int offset = 0, CancellationToken cancellationToken = default)
        {
            using var call = client.Upload(metaData, cancellationToken: cancellationToken);
            if (offset > 0)
            {
                stream.Seek(offset, SeekOrigin.Begin);
            }

            var buffer = new byte[CHUNK_SIZE];
            while (true)
            {
                var count = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false);
                if (count == 0)
                    break;

                var request = new UploadRequest { Data = UnsafeByteOperations.UnsafeWrap(buffer.AsMemory(0, count)) };

                await call.RequestStream.WriteAsync(request, cancellationToken).ConfigureAwait(false);
            }

            await call.RequestStream.CompleteAsync().ConfigureAwait(false);

            return await call.ResponseAsync.ConfigureAwait(false);
        }

        #endregion //Upload


        #region Delete

        /// <summary>
        /// Удалить файл из хранилища
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Признак успешного или неуспешного завершения операции</returns>
        public Task<bool> DeleteAsync(string fileLink, CancellationToken cancellationToken = default)
        {
            return DeleteAsync(fileLink, m_settings.Address, string.Empty, cancellationToken);
        }

        /// <summary>
        /// Удалить файл из хранилища
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Признак успешного или неуспешного завершения операции</returns>
        public async Task<bool> DeleteAsync(
            string fileLink, 
            string host, 
            string credentials, 
            CancellationToken cancellationToken = default)
        {
            var client = m_storageGrpcClientFactory.CreateClient(host, credentials);

            var response = await client.DeleteAsync(new DeleteRequest { Id = fileLink }, cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            return response.Success;
        }
        #endregion //Delete

        #region Find

        /// <summary>
        /// Возвращает информацию о документе
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Информация о файле</returns>
        public Task<SearchResult> FindAsync(string fileLink, CancellationToken cancellationToken = default)
        {
            var credentials = !string.IsNullOrEmpty(m_settings.Schema) && !string.IsNullOrEmpty(m_settings.Token)
                ? m_settings.Schema + " " + m_settings.Token
                : string.Empty;

            return FindAsync(fileLink, m_settings.Address, credentials, cancellationToken);
        }

        /// <summary>
        /// Возвращает информацию о документе
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="host">Хост хранилища файлов</param>
        /// <param name="credentials">Авторизационные данные, доступные для доступа к хранилищу</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Информация о файле</returns>
        public async Task<SearchResult> FindAsync(string fileLink, string host, string credentials, CancellationToken cancellationToken = default)
        {
            var client = m_storageGrpcClientFactory.CreateClient(host, credentials);

            var response = await client.FindAsync(new SearchRequest { Id = fileLink }, cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            return response;
        }
        #endregion //Find

        #region private
        /// <summary>
        /// Возвращает индекс в случае неуникальности имени файла во временной директории.
        /// Размещение в временной диреткории производится с опреденленной повторяемости
        /// </summary>
        private int GetFilePostfix(string filePath, int index = 0)
        {
            var result = index <= 0
                ? filePath
                : GetFilePathWithIndex(filePath, index) ?? "";

            if (!File.Exists(result))
                return index;

            return GetFilePostfix(filePath, index+1);
        }
        /// <summary>
        ///  Возвращает полный путь до файла с использованием индекса
        /// </summary>
        private string GetFilePathWithIndex(string filePath, int index = 0)
        {
            return Path.Combine(
                Path.GetDirectoryName(filePath) ?? string.Empty,
                $"{Path.GetFileNameWithoutExtension(filePath)}({index}){Path.GetExtension(filePath)}"
                );

        }

        private static bool TryDeleteLocalFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                    File.Delete(filePath);

                return true;
            }
            catch
            {
                try
                {
                    var attributes = File.GetAttributes(filePath);
                    File.SetAttributes(filePath,
                        attributes & ~FileAttributes.ReadOnly);
                    File.Delete(filePath);

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Сверка метаданных со сведениями о выгруженном файле
        /// </summary>
        /// <param name="path">Путь к локальному файлу</param>
        /// <param name="hash">Хэш-сумма файла</param>
        /// <param name="size">Необходимый размер файла</param>
        /// <param name="hashFunction">Функция вычисления хэша</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Результат сверки</returns>
        private async Task<bool> IsSumValidAsync(string path, string? hash, long size, string hashFunction, CancellationToken cancellationToken)
        {
            if (size > 0)
            {
#pragma warning disable VSTHRD103
                if (new System.IO.FileInfo(path).Length != size) return false;
#pragma warning restore VSTHRD103
            }

            if (string.IsNullOrEmpty(hash)) return true;

            await using var stream = File.OpenRead(path);

            var calcHash = await m_hashCalculator.HashAsync(stream, hashFunction, cancellationToken).ConfigureAwait(false);

            return calcHash.Equals(hash);
        }

        /// <summary>
        /// Сверка метаданных со сведениями о выгруженном файле
        /// </summary>
        /// <param name="stream">Файл, представленный в форме потока</param>
        /// <param name="hash">Хэш-сумма файла</param>
        /// <param name="size">Необходимый размер файла</param>
        /// <param name="hashFunction">Функция вычисления хэша</param>
        /// <param name="cancellationToken">Токен оттмены загрузки</param>
        /// <returns>Результат сверки</returns>
        private async Task<bool> IsSumValidAsync(Stream stream, string? hash, long size, string hashFunction, CancellationToken cancellationToken)
        {
            stream.Seek(0, SeekOrigin.Begin);

            if (size > 0)
            {
                if (stream.Length != size) return false;
            }

            if (string.IsNullOrEmpty(hash)) return true;

            var calcHash = await m_hashCalculator.HashAsync(stream, hashFunction, cancellationToken).ConfigureAwait(false);

            stream.Seek(0, SeekOrigin.Begin);

            return calcHash.Equals(hash);
        }

        /// <summary>
        /// Создание метаданных
        /// </summary>
        /// <param name="fileMetaData">Метаданные файла</param>
        /// <param name="fileName">Имя загружаемого файла</param>
        /// <param name="hashFunction">>Алгоритм, использованный при вычислении хэша файла</param>
        /// <param name="fileHash">Хэш-сумма файла</param>
        /// <param name="fileSize">Размер файла</param>
        /// <param name="lifetime">Предполагаемое время жизни файла. Если не указано или установлена бесконечная продолжительность, то данные после загрузки будут вечными</param>
        /// <returns>Метаданные</returns>
        private Metadata CreateMetaData(FileMetaData? fileMetaData, string fileName, string hashFunction, string fileHash, long fileSize, TimeSpan? lifetime)
        {
            var fileInfo = new FileInfo
            {
                Hash = fileHash,
                Name = fileName,
                Size = fileSize,
                HashFunction = hashFunction
            };
            var encodedHeader = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(fileInfo)));
            var metaData = new Metadata { { "file-info", encodedHeader } };
            if (lifetime.HasValue)
            {
                metaData.Add("lifetime", ((long)lifetime.Value.TotalSeconds).ToString());
            }
            if (fileMetaData != null)
            {
                if (!string.IsNullOrEmpty(fileMetaData.Complex))
                {
                    metaData.Add("complex", fileMetaData.Complex);
                }

                if (!string.IsNullOrEmpty(fileMetaData.User))
                {
                    metaData.Add("user", fileMetaData.User);
                }

                if (fileMetaData.Year is > 0)
                {
                    metaData.Add("year", fileMetaData.Year.ToString());
                }
            }

            if (m_settings.AllowResumableUpload)
            {
                metaData.Add("allow-resume-upload", "true");
            }

            return metaData;
        }


        /// <summary>
        /// Загрузка метаданных
        /// </summary>
        /// <param name="fileLink">Уникальный идентификатор файла в хранилище</param>
        /// <param name="call">Вызов метода</param>
        private async Task<(string FileName, string HashFunction, long FileSize, string FileHash)> CheckMetadataResponse(string fileLink, AsyncServerStreamingCall<DownloadResponse> call)
        {
            var fileName = string.Empty;
            var hashFunction = string.Empty;
            var fileSize = 0L;
            var fileHash = default(string);

            var headers = await call.ResponseHeadersAsync;

            foreach (var header in headers)
            {
                if (header.Key.Equals("file-info", StringComparison.OrdinalIgnoreCase))
                {
                    var value = JsonConvert.DeserializeObject<FileInfo>(Encoding.UTF8.GetString(Convert.FromBase64String(header.Value)));
                    if (value != null)
                    {
                        fileName = value.Name;
                        hashFunction = value.HashFunction;
                        fileSize = value.Size;
                        fileHash = value.Hash;
                        
                        break;
                    }
                }

                if (header.Key.Equals("hash", StringComparison.OrdinalIgnoreCase))
                {
                    fileHash = header.Value;
                }
                else if (header.Key.Equals("hash-function", StringComparison.OrdinalIgnoreCase))
                {
                    hashFunction = header.Value;
                }
                else if (header.Key.Equals("size", StringComparison.OrdinalIgnoreCase))
                {
                    if (!long.TryParse(header.Value, out fileSize))
                    {
                        m_logger.LogWarning($"Некорректный формат данных в заголовке сообщения. " +
                                            $"Не удалось привести {header.Value} к числовому значению");
                    }
                }
                else if (header.Key.Equals("name", StringComparison.OrdinalIgnoreCase))
                {
                    fileName = header.Value;
                }
            }

            if (string.IsNullOrEmpty(fileHash))
            {
                m_logger.LogInformation($"В метаданных отсутствует информация о хэше файла ({fileLink})");
            }

            if (fileSize == 0)
            {
                m_logger.LogInformation($"В метаданных отсутствует информация о размере файла ({fileLink})");
            }

            if (string.IsNullOrEmpty(fileName))
            {
                m_logger.LogInformation($"В метаданных отсутствует информация об имени файла ({fileLink})");

                fileName = Path.GetFileName(fileLink);
            }

            return (fileName, hashFunction, fileSize, fileHash);
        }
        #endregion //private
    }
}
