using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Images.FileLoader.Settings;
using Allabex.WCF.UploadService.Common;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.WebNext.Reports.Dto;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders;
/// <summary>
/// File and image list operations: upload in whole or in chunks, download, hashing and batch save.
/// </summary>
public interface IImagesListProvider
{
    /// <summary>
    /// Сохранение пакета файлов (пакетная загрузка файлов (drag n drop)).
    /// </summary>
    /// <param name="relFilePaths"></param>
    /// <param name="cancellationToken"></param>
    Task<IActionResult> BatchSaveAsync(List<string> relFilePaths, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Получение настроек моудля ImageList
    /// </summary>
    /// <param name="cancellationToken"></param>
    Task<ImagesSettings> GetSettingsAsync(CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Получение информации и контрольной суммы файла
    /// </summary>
    /// <param name="relFilePath">Относительный путь</param>
    /// <param name="hashAlgOid"></param>
    /// <param name="cancellationToken"></param>
    Task<Tuple<string, TransferFileInfo>> GetFileHashAsync(string relFilePath, string hashAlgOid, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Метод предназначен для создания элемента изображения в базе данных c дальнейшей обработкой и выгрузкой файла.
    /// </summary>
    /// <param name="filePath"></param>
    Task<string> UploadFileAsync(string filePath, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Метод предназначен для создания элемента изображения в базе данных c дальнейшей обработкой и выгрузкой файла.
    /// </summary>
    /// <param name="fileInfo">Информация о файле для загрузки</param>
    /// <param name="fileStream">Чанк файла. Используется для загрузки по WCF.</param>
    /// <param name="isAutoConversion">Автоматическое преобразование</param>
    Task<UploadFileDto> UploadFileAsync(TransferFileInfo fileInfo, Stream fileStream, bool isAutoConversion, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Метод предназначен для загрузки части файла
    /// </summary>
    /// <param name="fileInfo">Параметры загружаемого файла.</param>
    /// <param name="filePart">Чанк файла.</param>
    /// <param name="checkExtension">флаг проверки на мусорные расширения</param>
    /// <param name="cancellationToken"></param>
    Task<FileLink> UploadFilePartAsync(TransferFileInfo fileInfo, FilePartContent filePart, bool checkExtension, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Загрузка файла
    /// </summary>
    /// <param name="fileInfo">Параметры загружаемого файла.</param>
    /// <param name="fileStream">Поток файла.</param>
    /// <param name="checkExtension">флаг проверки на мусорные расширения</param>
    /// <param name="cancellationToken"></param>
    Task<string> UploadStreamAsync(TransferFileInfo fileInfo, Stream fileStream, bool checkExtension, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Загрузка файлов.
    /// Используется для: сохранения эктрактов COD(подписи, сертификаты без файлов), только для чтения файлов (подписи, сертификаты, обмен сообщениями).
    /// </summary>
    /// <param name="relFilePaths"></param>
    /// <param name="isCalcCheckSum">Флаг рассчета контрольной суммы</param>
    /// <param name="onlyInfo">Только информация, используется для обмена сообщениями</param>
    /// <param name="getHash"></param>
    /// <param name="hashAlgOid"></param>
    /// <param name="relFolder"></param>
    /// <param name="cancellationToken"></param>
    Task<List<UploadFileInfo>> DownloadFilesAsync(
        string[] relFilePaths,
        bool isCalcCheckSum = false,
        bool onlyInfo = false,
        bool getHash = false,
        string hashAlgOid = "",
        string relFolder = "",
        CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Метод предназначен для выгрузки файла.
    /// </summary>
    /// <param name="relFilePath"> Относительный путь файла (папка/имя файла). </param>
    /// <param name="isCalcCheckSum">Флаг рассчета контрольной суммы</param>
    /// <param name="supressError">откл. отлова ошибок</param>
    /// <param name="cancellationToken"></param>
    Task<Tuple<Stream, TransferFileInfo>> DownloadFileAsync(
        string relFilePath,
        bool isCalcCheckSum = false,
        bool supressError = false,
        CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Получение схемы таблицы, используется для иконок типов файлов.
    /// </summary>
    /// <param name="identifier"></param>
    /// <param name="cancellationToken"></param>
    Task<DocumentEditOutcome> GetOutcome(ImagesListIdentifier identifier, CancellationToken cancellationToken);

    /// <summary>
    /// Метод для получения полного файла.
    /// </summary>
    /// <param name="fileModelRequestDto"></param>
    /// <param name="cancellationToken"></param>
    Task<IActionResult> DownloadFullAsync(ImageListModelRequestDto fileModelRequestDto, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Overload for a single file. documentNames is a set shared across calls, so the caller should
    /// pass the same set for a whole batch.
    /// </summary>
    Task<Tuple<string, string>> DownloadFilesAsync(
        UploadFileInfo file,
        string guid,
        string documentName,
        string fileName,
        string physicalPath,
        ISet<string> documentNames,
        CancellationToken cancellationToken = default(CancellationToken));
}
