/*
 * Brings a FIAS database up to the newest version, from archives downloaded from the FIAS service,
 * from archives placed in a local folder, or from both. The public StartAsync resolves the format
 * and its options, opens a DbClient and runs LoadAsync, which reads the current version from
 * History and dispatches by UpdateLoadMode. Each archive then goes through LoadingDataAsync: it is
 * either unpacked to a folder or read entry by entry straight from the zip, handed to a fresh
 * LoadXml as a full or delta load, recorded in History and deleted. History is re-read after each
 * load, so later steps always compare against the version just written. Every failure that escapes
 * a load is caught in the private StartAsync and written both to the logger and to the database
 * log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Extensions;
using Allabex.ServiceFias.Formats;
using Allabex.ServiceFias.Options;
using Allabex.ServiceFias.Tools;
using Microsoft.Extensions.Logging;

namespace Allabex.ServiceFias.UpdateData
{
    public class LoadData
    {
        private readonly ILogger _logger;
        private readonly NalogFiasService _nalogFiasService;
        private readonly DataFormatFactory _dataFormatFactory;
        private readonly ServiceFiasOptions _fiasOptions;
        private readonly DbClientFactory _dbClientFactory;
        /// <summary>
        /// Called once per archive load in GetLoadXml, so each load works with its own LoadXml
        /// instance.
        /// </summary>
        private readonly Func<LoadXml> _loadXmlFactory;

        public LoadData(ILogger<LoadData> logger, NalogFiasService nalogFiasService, DataFormatFactory dataFormatFactory, ServiceFiasOptions fiasOptions, DbClientFactory dbClientFactory, Func<LoadXml> loadXmlFactory)
        {
            _logger = logger;
            _nalogFiasService = nalogFiasService;
            _fiasOptions = fiasOptions;
            _dataFormatFactory = dataFormatFactory;
            _dbClientFactory = dbClientFactory;
            _loadXmlFactory = loadXmlFactory;
        }

        /// <summary>
        /// When set, the service path loads the newest full database even if the stored version
        /// already matches; the local-folder path ignores it.
        /// </summary>
        public bool LoadLastFullDb { get; set; }
        /// <summary>
        /// Not read here; GetLoadXml copies it onto each LoadXml it creates.
        /// </summary>
        public bool ClearDataOnLoadFullDb { get; set; }

        /// <summary>
        /// The FiasType chooses both the IDataFormat (URLs, file name patterns) and the
        /// FormatOptions (connection string, paths, load mode) used for the whole run.
        /// </summary>
        public async Task StartAsync(FiasType fiasType, CancellationToken ct)
        {
            var dataFormat = _dataFormatFactory.Invoke(fiasType);
            var formatOptions = _fiasOptions.GetFormatOptions(fiasType);
            await StartAsync(dataFormat, formatOptions, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Exceptions from the run do not propagate; they end up in the logger and in the database
        /// log.
        /// </summary>
        private async Task StartAsync(IDataFormat dataFormat, FormatOptions formatOptions, CancellationToken ct)
        {
            _logger.LogInformation("Запуск задачи по обновлению БД " + dataFormat.FormatName);

            try
            {
                // The client is disposed when the try block ends, so it is already gone by the
                // time the catch block runs.
                await using var dbClient = _dbClientFactory.Get(formatOptions.ConnectionString);
                await LoadAsync(dbClient, dataFormat, formatOptions, ct).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Ошибка при обновлении БД");
                var error = e.GetExtendedExceptionDetails();
                // A second client is opened because the first one was disposed when control left
                // the try block.
                await using var dbClient = _dbClientFactory.Get(formatOptions.ConnectionString);
                await LoggerDb.AddLogDbAsync(dbClient, "Ошибка при обновлении БД", errorTex: error, ct: ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Загрузка данных в разных форматах
        /// </summary>
        /// <param name="dbClient"></param>
        /// <param name="dataFormat"></param>
        /// <param name="formatOptions"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task LoadAsync(DbClient dbClient, IDataFormat dataFormat, FormatOptions formatOptions, CancellationToken ct)
        {
            // The version read here is the starting point for every skip, delete and delta
            // decision below; VersionID 0 means no load has been recorded yet.
            var currentHistoryInfo = await History.GetHistoryInfoAsync(dbClient, ct).ConfigureAwait(false);
            _logger.LogInformation($"Начало обновления БД. Версия {currentHistoryInfo.VersionID}");
            await LoggerDb.AddLogDbAsync(dbClient, "Начало обновления БД", currentHistoryInfo.VersionID, ct: ct).ConfigureAwait(false);

            switch (formatOptions.UpdateLoadMode)
            {
                case UpdateLoadMode.DownloadFromService:
                    await LoadFromServiceAsync(dataFormat, formatOptions, dbClient, currentHistoryInfo, ct).ConfigureAwait(false);
                    break;
                case UpdateLoadMode.OfflineMode:
                    await LoadFromLocalDirectoryAsync(dataFormat, formatOptions, dbClient, currentHistoryInfo, ct).ConfigureAwait(false);
                    break;
                case UpdateLoadMode.Mix:
                    // In Mix mode, local files go first, and the service is then asked with the
                    // history as they left it.
                    await LoadFromLocalDirectoryAsync(dataFormat, formatOptions, dbClient, currentHistoryInfo, ct).ConfigureAwait(false);
                    currentHistoryInfo = await History.GetHistoryInfoAsync(dbClient, ct).ConfigureAwait(false);
                    await LoadFromServiceAsync(dataFormat, formatOptions, dbClient, currentHistoryInfo, ct).ConfigureAwait(false);
                    break;
            }

            // Re-read so the final log shows the version actually reached, not the one the run
            // started from.
            currentHistoryInfo = await History.GetHistoryInfoAsync(dbClient, ct).ConfigureAwait(false);
            _logger.LogInformation($"Обновление БД завершено. Версия {currentHistoryInfo.VersionID}");
            await LoggerDb.AddLogDbAsync(dbClient, "Обновление БД завершено", currentHistoryInfo.VersionID, ct: ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Загрузка данных с сервера nalog
        /// </summary>
        /// <returns></returns>
        private async Task LoadFromServiceAsync(IDataFormat dataFormat, FormatOptions formatOptions, DbClient dbClient, HistoryInfo currentHistoryInfo, CancellationToken ct)
        {
            _logger.LogInformation("Обновление с сервиса ФИАС");
            // Only logged here; the flag itself acts in the two checks below.
            if (LoadLastFullDb)
                _logger.LogInformation("Принудительная загрузка полной версии БД");

            var lastInfoFile = await _nalogFiasService.GetLastDownloadFileInfoAsync(ct).ConfigureAwait(false);
            _logger.LogInformation($"Крайняя версия на сервисе ФИАС {lastInfoFile.VersionId}.");
            var allInfoFiles = await _nalogFiasService.GetAllDownloadFileInfoAsync(ct).ConfigureAwait(false);

            //В случае наличия в БД последней версии - выход 
            if (!LoadLastFullDb && currentHistoryInfo.VersionID == lastInfoFile.VersionId)
            {
                _logger.LogInformation($"База данных в актуальном состоянии. Версия {currentHistoryInfo.VersionID}");
                await LoggerDb.AddLogDbAsync(dbClient, "База данных в актуальном состоянии", currentHistoryInfo.VersionID, ct: ct).ConfigureAwait(false);
                return;
            }

            //Наличие версии текущей версии БД на сервисе (М.Б. была очистка истории загрузок?)
            var indexCurrentDbVersion = allInfoFiles.FindIndex(info => info.VersionId == currentHistoryInfo.VersionID);
            // A full load is chosen when it is forced, when nothing has been loaded yet (VersionID
            // 0), or when the stored version is missing from the service's list, since deltas
            // cannot be chained from a version the service does not list.
            if (LoadLastFullDb || currentHistoryInfo.VersionID == 0 || indexCurrentDbVersion == -1)
            {
                _logger.LogInformation($"Загрузка полной БД версии {lastInfoFile.VersionId}");
                await LoadFromServiceAsync(dataFormat, formatOptions, currentHistoryInfo, dbClient, lastInfoFile, true, ct).ConfigureAwait(false);
                return;
            }

            // Only versions newer than the stored one, oldest first, so each delta starts from the
            // state the previous one left. Example: stored 5, service lists 3, 5, 6, 7 gives the
            // list 6, 7.
            var downloadList = allInfoFiles.Where(info => info.VersionId > currentHistoryInfo.VersionID).OrderBy(info => info.VersionId).ToList();
            if (downloadList.Count == 0)
            {
                _logger.LogInformation($"Нет новых версий. Текущая версия {currentHistoryInfo.VersionID}");
                return;
            }

            foreach (var fileInfo in downloadList)
            {
                _logger.LogInformation($"Загрузка дельты БД версии {fileInfo.VersionId}");
                // A delta that fails to download ends the run, so no later delta is applied
                // on top of the missing one.
                if (!await LoadFromServiceAsync(dataFormat, formatOptions, currentHistoryInfo, dbClient, fileInfo, false, ct).ConfigureAwait(false))
                    break;
                // The history is re-read after each delta so the next one logs the real starting
                // version.
                currentHistoryInfo = await History.GetHistoryInfoAsync(dbClient, ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns false only when the download fails; a load failure throws instead and goes up to
        /// StartAsync.
        /// </summary>
        private async Task<bool> LoadFromServiceAsync(IDataFormat dataFormat, FormatOptions formatOptions, HistoryInfo currentHistory, DbClient dbClient, NalogFiasService.DownloadFileInfo fileInfo, bool full, CancellationToken ct)
        {
            var (tesResult, archiveFileInfo) = await DownloadFileAsync(dataFormat, formatOptions, dbClient, fileInfo, full, ct).ConfigureAwait(false);
            if (!tesResult)
                return false;

            // currentHistory is used only for the "from -> to" log message in the delta case.
            await LoadingDataAsync(dataFormat, currentHistory, dbClient, archiveFileInfo, ct).ConfigureAwait(false);
            return true;
        }

        private async Task<(bool isDownload, ArchiveFileInfo? archiveFileInfo)> DownloadFileAsync(IDataFormat dataFormat, FormatOptions formatOptions, DbClient dbClient, NalogFiasService.DownloadFileInfo fileInfo, bool full, CancellationToken ct)
        {
            // Every service download goes to the same configured path, so one archive file is
            // reused for all versions and is deleted after each successful load.
            var fileName = Path.GetFullPath(formatOptions.UpdatePaths.FileArchive);
            var url = full ? dataFormat.GetUrlCompleteFile(fileInfo) : dataFormat.GetUrlDeltaFile(fileInfo);
            var archiveFileInfo = new ArchiveFileInfo()
            {
                Url = url,
                FileName = fileName,
                Full = full,
                VersionId = fileInfo.VersionId,
                TextVersion = fileInfo.TextVersion
            };
            var downloadResult = await DownloadFileAsync(dbClient, archiveFileInfo.Url, archiveFileInfo.FileName, ct).ConfigureAwait(full);

            return (downloadResult, archiveFileInfo);
        }

        /// <summary>
        /// Загрузка файла на локальный диск
        /// </summary>
        /// <param name="sourceUrl"></param>
        /// <param name="destinationFileName"></param>
        /// <returns></returns>
        public async Task<bool> DownloadFileAsync(DbClient dbClient, string sourceUrl, string destinationFileName, CancellationToken ct)
        {
            _logger.LogInformation($"Загрузка файла [{sourceUrl}] в [{destinationFileName}]");
            // Makes sure the destination's directory exists before the URL file beside it is
            // written.
            PathTools.CreateDirectoryFilePath(destinationFileName);

            if (File.Exists(destinationFileName))
            {
                // A file already on disk is kept only when its URL file names the same source; a
                // missing, oversized, malformed or different URL means the file belongs to another
                // download and is removed first.
                var oldUrl = await GetDownloadFileUrlAsync(destinationFileName, ct).ConfigureAwait(false);
                if (string.IsNullOrEmpty(oldUrl) || !oldUrl.EqualsOIC(sourceUrl))
                    PathTools.DeleteFile(destinationFileName);
            }

            // The URL file is written before the download starts, so a later call can tell which
            // source a file left on disk came from.
            await SaveDownloadFileUrlAsync(destinationFileName, sourceUrl, ct).ConfigureAwait(false);

            _logger.LogInformation("Скачивание архива");
            await LoggerDb.AddLogDbAsync(dbClient, "Начало скачивания архива", ct: ct).ConfigureAwait(false);

            try
            {
                // Any download failure, including cancellation, is logged and turned into false.
                // The caller then loads nothing, writes no history for it and applies no later
                // delta.
                await _nalogFiasService.DownloadFileAsync(sourceUrl, destinationFileName, ct).ConfigureAwait(false);
                return true;
            }
            catch (Exception e)
            {
                var error = e.GetExtendedExceptionDetails();
                _logger.LogInformation("Ошибка при скачивании файла с сервиса: " + error);
                return false;
            }
            finally
            {
                // Runs on success and on failure, so every "start" log entry is paired with an
                // "end" entry.
                await LoggerDb.AddLogDbAsync(dbClient, "Конец скачивания архива", ct: ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns null when the URL file is missing, longer than 1024 bytes or not an absolute
        /// well-formed URI; the caller treats null as "unknown source".
        /// </summary>
        private static async Task<string?> GetDownloadFileUrlAsync(string destinationFileName, CancellationToken ct)
        {
            var fileUrl = GetUrlFile(destinationFileName);
            var infoFile = new FileInfo(fileUrl);
            if (!infoFile.Exists)
                return null;

            //Файл ссылки на скачанный документ - не экономим на диске - 1кб огромный размер
            if (infoFile.Length > 1024)
                return null;
            var url = await File.ReadAllTextAsync(fileUrl, ct).ConfigureAwait(false);
            // The text is checked as it was read; a trailing newline or space makes the check fail
            // and gives null.
            return Uri.IsWellFormedUriString(url, UriKind.Absolute) ? url : null;
        }

        private static async Task SaveDownloadFileUrlAsync(string destinationFileName, string url, CancellationToken ct)
        {
            var fileUrl = GetUrlFile(destinationFileName);
            await File.WriteAllTextAsync(fileUrl, url, ct).ConfigureAwait(false);
        }

        private static void DeleteDownloadFileUrl(string destinationFileName)
        {
            var fileUrl = GetUrlFile(destinationFileName);
            PathTools.DeleteFile(fileUrl);
        }

        /// <summary>
        /// The URL file sits beside the archive with its extension replaced, e.g.
        /// "C:\data\fias.zip" gives "C:\data\fias.txt".
        /// </summary>
        private static string GetUrlFile(string destinationFileName)
        {
            var fileUrl = Path.ChangeExtension(destinationFileName, ".txt");
            return fileUrl;
        }

        /// <summary>
        /// Загрузка данных из локальной папки для оффлайн обновления
        /// (загрузку производить БЕЗ распаковки, сразу из архива)
        /// </summary>
        /// <param name="dbClient"></param>
        /// <param name="dataFormat"></param>
        /// <param name="formatOptions"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task LoadFromLocalDirectoryAsync(IDataFormat dataFormat, FormatOptions formatOptions, DbClient dbClient, HistoryInfo currentHistoryInfo, CancellationToken ct)
        {
            // The configured path is made absolute before the folder is scanned.
            var localDirectory = Path.GetFullPath(formatOptions.UpdatePaths.TossedFiles);
            await LoadFromLocalDirectoryAsync(dataFormat, dbClient, currentHistoryInfo, localDirectory, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Загрузка данных из локальной папки для оффлайн обновления
        /// (загрузку производить БЕЗ распаковки, сразу из архива)
        /// </summary>
        /// <param name="dbClient"></param>
        /// <param name="dataFormat"></param>
        /// <param name="localDirectory"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task LoadFromLocalDirectoryAsync(IDataFormat dataFormat, DbClient dbClient, HistoryInfo currentHistoryInfo, string localDirectory, CancellationToken ct)
        {
            _logger.LogInformation("Загрузка обновлений с локальной папки [" + localDirectory + "]");
            // A missing folder is not an error; the run goes on (in Mix mode, to the service).
            if (!Directory.Exists(localDirectory))
            {
                _logger.LogInformation("Каталог обновлений [" + localDirectory + "] не найден");
                return;
            }

            var archiveFileInfos = GetArchiveFileInfos(localDirectory, dataFormat);
            if ((archiveFileInfos == null) || (archiveFileInfos.Count == 0))
            {
                _logger.LogInformation("Нет файлов обновлений");
                return;
            }

            //Удаляемые файлы имеют вермя меньше либо равной текущей версии БД
            var dibTrashList = archiveFileInfos.Where(info => info.VersionId <= currentHistoryInfo.VersionID).ToList();
            if (dibTrashList.Count > 0)
            {
                _logger.LogInformation("Удаление неактуальных файлов с локальной папки");
                foreach (var archiveFile in dibTrashList)
                {
                    _logger.LogInformation("Удаление файла " + Path.GetFileName(archiveFile.FileName));
                    PathTools.DeleteFile(archiveFile.FileName);
                }

                // After the delete step only versions newer than the database are left. Example:
                // database 20230220 and files 20230218 (delta), 20230225 (delta) leave just
                // 20230225.
                archiveFileInfos = archiveFileInfos.Where(info => info.VersionId > currentHistoryInfo.VersionID).ToList();
            }

            if (archiveFileInfos.Count == 0)
            {
                _logger.LogInformation("Нет файлов для загрузки");
                return;
            }

            // If several full archives remain, only the newest is loaded and the method returns,
            // so no local delta is applied in this call; deltas at or below the new version are
            // removed on a later run by the step above.
            var completeInfo = archiveFileInfos.Where(info => info.Full).MaxBy(info => info.VersionId);
            if (completeInfo != null)
            {
                _logger.LogInformation($"Загрузка полной БД версии {completeInfo.VersionId}");
                await LoadingDataAsync(dataFormat, currentHistoryInfo, dbClient, completeInfo, ct).ConfigureAwait(false);
                return;
            }

            // Deltas need a base: with VersionID 0 and no full archive nothing is loaded.
            // Otherwise every remaining delta is loaded oldest first and history is re-read after
            // each one.
            if (currentHistoryInfo.VersionID > 0)
            {
                var fileList = archiveFileInfos.OrderBy(info => info.VersionId).ToList();
                foreach (var fileInfo in fileList)
                {
                    _logger.LogInformation($"Загрузка дельта версии {fileInfo.VersionId}");
                    await LoadingDataAsync(dataFormat, currentHistoryInfo, dbClient, fileInfo, ct).ConfigureAwait(false);
                    currentHistoryInfo = await History.GetHistoryInfoAsync(dbClient, ct).ConfigureAwait(false);
                }

                return;
            }

            // Reached only when there are deltas but no loaded base version.
            _logger.LogInformation("Нет файлов для загрузки");
        }


        private List<ArchiveFileInfo>? GetArchiveFileInfos(string localDirectory, IDataFormat dataFormat)
        {
            // Only *.zip files directly in the folder are considered, not subfolders.
            var files = Directory.GetFiles(localDirectory, "*.zip", SearchOption.TopDirectoryOnly);
            //Шаблон для имен вида 20230225_fias_complete.zip
            var completeRegex = new Regex(@"(?<date>^\d{8})_" + dataFormat.CompleteName, RegexOptions.IgnoreCase);
            //Шаблон для имен вида 20230225_fias_delta.zip
            var deltaRegex = new Regex(@"(?<date>^\d{8})_" + dataFormat.DeltaName, RegexOptions.IgnoreCase);

            var fileInfoList = new List<ArchiveFileInfo>();
            foreach (var file in files)
            {
                var fileName = Path.GetFileName(file);
                // The complete pattern is tried first; a name that matches it is never also
                // treated as a delta.
                var match = completeRegex.Match(fileName);
                if (match.Success)
                {
                    // The format name is passed only to build the readable version text.
                    var fileInfo = GetArchiveFileInfo(file, match, true, dataFormat.FormatName);
                    fileInfoList.Add(fileInfo);
                    _logger.LogInformation("Файл полной версии [" + file + "]");
                    continue;
                }

                match = deltaRegex.Match(fileName);
                if (match.Success)
                {
                    var fileInfo = GetArchiveFileInfo(file, match, false, dataFormat.FormatName);
                    fileInfoList.Add(fileInfo);
                    _logger.LogInformation("Файл дельта версии [" + file + "]");
                }
            }

            return fileInfoList;
        }

        private static ArchiveFileInfo GetArchiveFileInfo(string file, Match match, bool full, string formatName)
        {
            var dateStr = match.Groups["date"].Value;
            // The eight leading digits become the version number: "20230225_fias_delta.zip" gives
            // 20230225. Eight digits always fit in an int, so Parse cannot overflow here.
            var versionId = int.Parse(dateStr);

            string textVersion;
            // With a valid date the text becomes e.g. "БД ... от 25.02.2023"; digits that are not
            // a real date, such as 20231399, are shown as they stand.
            if (DateTime.TryParseExact(dateStr, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out var dateTime))
                textVersion = $"БД {formatName} от {dateTime:dd.MM.yyyy}";
            else
                textVersion = $"БД {formatName} от {dateStr}";

            var fileInfo = new ArchiveFileInfo()
            {
                Url = file,
                FileName = file,
                Full = full,
                VersionId = versionId,
                TextVersion = textVersion
            };
            return fileInfo;
        }

        /// <summary>
        /// The LoadingDataExtract option decides whether archives are unpacked to disk first or
        /// read straight from the zip; both branches write history and delete the archive the same
        /// way.
        /// </summary>
        private async Task LoadingDataAsync(IDataFormat dataFormat, HistoryInfo currentHistory, DbClient dbClient, ArchiveFileInfo archiveFileInfo, CancellationToken ct)
        {
            if (_fiasOptions.LoadingDataExtract)
            {
                _logger.LogInformation("Загрузка данных с распаковкой архива");
                await LoadingDataExtractAsync(dataFormat, currentHistory, dbClient, archiveFileInfo, ct).ConfigureAwait(false);
                return;
            }

            _logger.LogInformation("Загрузка данных напрямую из архива");
            await LoadingDataNoExtractAsync(dataFormat, currentHistory, dbClient, archiveFileInfo, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Загрузка данных из архива в базу, предварительная распаковка данных
        /// </summary>
        /// <param name="dbClient"></param>
        /// <param name="archiveFileInfo"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task LoadingDataExtractAsync(IDataFormat dataFormat, HistoryInfo currentHistory, DbClient dbClient, ArchiveFileInfo archiveFileInfo, CancellationToken ct)
        {
            // The unpack folder is the archive path without its extension, e.g. "C:\data\fias.zip"
            // unpacks to "C:\data\fias".
            string pathUnPack = Path.ChangeExtension(archiveFileInfo.FileName, null);
            bool unPackResult = await ExtractArchiveAsync(dbClient, archiveFileInfo.FileName, pathUnPack, ct).ConfigureAwait(false);
            // A failed unpack loads nothing and writes no history, so the stored version stays as
            // it was.
            if (!unPackResult)
            {
                _logger.LogInformation("Архив не распакован. Отмена загрузки");
                PathTools.DeleteDirectory(pathUnPack, true);
                return;
            }

            await LoggerDb.AddLogDbAsync(dbClient, "Начало загрузки обновления", archiveFileInfo.VersionId, ct: ct).ConfigureAwait(false);

            var loadXml = GetLoadXml();
            if (archiveFileInfo.Full)
            {
                _logger.LogInformation($"Начало загрузки полной БД версии {archiveFileInfo.VersionId}");
                await loadXml.LoadingServerAsync(dbClient, dataFormat, pathUnPack, true, ct).ConfigureAwait(false);
                _logger.LogInformation("Конец загрузки полной БД");
            }
            else
            {
                _logger.LogInformation($"Начало загрузки обновления версии {archiveFileInfo.VersionId}");
                await loadXml.LoadingServerAsync(dbClient, dataFormat, pathUnPack, false, ct).ConfigureAwait(false);
                _logger.LogInformation($"Конец обновления версии {currentHistory.VersionID} -> {archiveFileInfo.VersionId}");
            }

            // History is written only after the load returns; if LoadingServerAsync throws, the
            // version is not recorded and the archive stays on disk. Url is the download URL for
            // service archives and the file path for local ones.
            await History.AddHistoryAsync(dbClient, archiveFileInfo.VersionId, archiveFileInfo.TextVersion, archiveFileInfo.Url, ct).ConfigureAwait(false);
            await LoggerDb.AddLogDbAsync(dbClient, "Конец загрузки обновления", archiveFileInfo.VersionId, ct: ct).ConfigureAwait(false);

            // Removing the archive after a successful load is what keeps the local folder from
            // offering the same version again.
            await DeleteArchiveAsync(dbClient, archiveFileInfo, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Загрузка данных из архива в базу, без распаковки данных
        /// </summary>
        /// <param name="dbClient"></param>
        /// <param name="archiveFileInfo"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task LoadingDataNoExtractAsync(IDataFormat dataFormat, HistoryInfo currentHistory, DbClient dbClient, ArchiveFileInfo archiveFileInfo, CancellationToken ct)
        {
            await LoggerDb.AddLogDbAsync(dbClient, "Начало загрузки обновления", archiveFileInfo.VersionId, ct: ct).ConfigureAwait(false);

            var loadXml = GetLoadXml();
            if (archiveFileInfo.Full)
            {
                // A factory is passed instead of a list, so LoadXml opens the zip only when it
                // starts reading, and each call of the factory opens it again.
                await loadXml.LoadingServerAsync(dbClient, dataFormat, () => GetArchiveFiles(dbClient, archiveFileInfo.FileName, ct), true, ct).ConfigureAwait(false);
                _logger.LogInformation($"Конец загрузки полной БД версии {archiveFileInfo.VersionId}");
            }
            else
            {
                await loadXml.LoadingServerAsync(dbClient, dataFormat, () => GetArchiveFiles(dbClient, archiveFileInfo.FileName, ct), false, ct).ConfigureAwait(false);
                _logger.LogInformation($"Конец обновления версии {currentHistory.VersionID} -> {archiveFileInfo.VersionId}");
            }

            await History.AddHistoryAsync(dbClient, archiveFileInfo.VersionId, archiveFileInfo.TextVersion, archiveFileInfo.Url, ct).ConfigureAwait(false);
            await LoggerDb.AddLogDbAsync(dbClient, "Конец загрузки обновления", archiveFileInfo.VersionId, ct: ct).ConfigureAwait(false);

            await DeleteArchiveAsync(dbClient, archiveFileInfo, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Достать файлы с архива
        /// </summary>
        /// <param name="dbClient"></param>
        /// <param name="archiveFileName"></param>
        private IEnumerable<LoadXml.LoadXmlFile> GetArchiveFiles(DbClient dbClient, string archiveFileName, CancellationToken ct)
        {
            // Anything other than .zip gives an empty sequence rather than an error, so LoadXml
            // receives no files.
            var extension = Path.GetExtension(archiveFileName);
            if (!".zip".EqualsOIC(extension))
            {
                _logger.LogInformation("Выбран не поддерживаемый архив, ожидается только *.zip");
                return Enumerable.Empty<LoadXml.LoadXmlFile>();
            }

            return GetArchiveFiles(archiveFileName, _fiasOptions.CodeRegionsList, ct);
        }

        private DisposableEnumerable<LoadXml.LoadXmlFile> GetArchiveFiles(string archiveFileName, List<string> regionCodes, CancellationToken ct)
        {
            // The archive is not disposed here: entries are read lazily, and each entry's stream
            // needs the archive open, so it is handed over together with the sequence to
            // DisposableEnumerable.
            var archive = System.IO.Compression.ZipFile.OpenRead(archiveFileName);
            var enumerable = GetArchiveFiles(archive, archiveFileName, regionCodes, ct);
            return DisposableEnumerable<LoadXml.LoadXmlFile>.Create(archive, enumerable);
        }


        private IEnumerable<LoadXml.LoadXmlFile> GetArchiveFiles(System.IO.Compression.ZipArchive archive, string archiveFileName, List<string> regionCodes, CancellationToken ct)
        {
            // Entries are grouped by their directory; root-level files (empty key) are always
            // kept, and region folders are kept only if their name is in regionCodes, or all of
            // them when no codes are set. Example: codes 77 and 50 with "AS_X.xml", "77/AS_Y.xml"
            // and "01/AS_Y.xml" keep the root group and "77" and drop "01".
            var entries = archive.Entries
                .Where(entry => !entry.IsDirectory())
                .Select(entry =>
                {
                    var directory = Path.GetDirectoryName(entry.FullName) ?? string.Empty;
                    return (directory, entry);
                })
                .GroupBy(tuple => tuple.directory, tuple => tuple.entry, StringComparer.OrdinalIgnoreCase)
                .Where(grouping => string.IsNullOrEmpty(grouping.Key) || (regionCodes == null || regionCodes.Count == 0) || regionCodes.Contains(grouping.Key, StringComparer.OrdinalIgnoreCase))
                .ToList();

            // Also true when no group survives at all. Because this is an iterator, the check and
            // its log run only when enumeration begins, not when the method is called.
            if (entries.All(grouping => string.IsNullOrEmpty(grouping.Key)))
            {
                _logger.LogInformation("В архиве нет ни одного каталога с загружаемыми регионами (" + string.Join(",", regionCodes) + ")");
                yield break;
            }

            var xmlDirectories = entries.Select(grouping => grouping.Key).Where(regionCode => !string.IsNullOrEmpty(regionCode)).ToList();
            _logger.LogInformation("Распаковка файлов регионов " + string.Join(",", xmlDirectories));

            // Root files and region files are yielded together, in group order.
            var xmlFiles = entries.SelectMany(grouping => grouping).ToList();
            foreach (var entry in xmlFiles)
            {
                // Checked between entries, so cancellation stops the sequence with
                // OperationCanceledException before the next file is handed out.
                ct.ThrowIfCancellationRequested();
                // FilePath joins the archive path and the entry name, e.g.
                // "C:\data\fias.zip\77\AS_Y.xml", which names the entry but is not a file on disk;
                // the data is read only through GetFileStream.
                var loadXmlFile = new LoadXml.LoadXmlFile()
                {
                    FilePath = Path.Combine(archiveFileName, entry.FullName),
                    FileName = entry.Name,
                    GetFileStream = () =>
                    {
                        _logger.LogInformation("Открытие файла из архива [" + entry.FullName + "] " + InfoSizeTools.FormatSize(entry.Length, InfoSizeStandart.GOST, false));
                        return entry.Open();
                    }
                };

                yield return loadXmlFile;
            }
        }

        private LoadXml GetLoadXml()
        {
            // Each call returns a fresh instance with the current ClearDataOnLoadFullDb value
            // copied onto it.
            var loadXml = _loadXmlFactory.Invoke();
            loadXml.ClearDataOnLoadFullDb = ClearDataOnLoadFullDb;
            return loadXml;
        }

        private async Task DeleteArchiveAsync(DbClient dbClient, ArchiveFileInfo archiveFileInfo, CancellationToken ct)
        {
            try
            {
                // Deletes the archive and the URL file beside it; for local archives that is a
                // .txt of the same name, if one exists.
                PathTools.DeleteFile(archiveFileInfo.FileName);
                DeleteDownloadFileUrl(archiveFileInfo.FileName);
            }
            catch (Exception e)
            {
                // Deletion errors are logged and swallowed, so a load that already succeeded and
                // wrote history is not reported as failed.
                _logger.LogError(e, "Ошибка при удаление файла " + archiveFileInfo.FileName + ": " + e.Message);
                await LoggerDb.AddLogDbAsync(dbClient, "Ошибка при удаление файла " + archiveFileInfo.FileName + ": " + e.Message, ct: ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Распаковка архива
        /// </summary>
        /// <param name="dbClient"></param>
        /// <param name="archiveFileName"></param>
        /// <param name="outFolder"></param>
        /// <returns></returns>
        private async Task<bool> ExtractArchiveAsync(DbClient dbClient, string archiveFileName, string outFolder, CancellationToken ct)
        {
            _logger.LogInformation("Распаковка архива " + Path.GetFileName(archiveFileName));
            await LoggerDb.AddLogDbAsync(dbClient, "Начало распаковки архива " + Path.GetFileName(archiveFileName), ct: ct).ConfigureAwait(false);

            var extension = Path.GetExtension(archiveFileName);
            try
            {
                if (".zip".EqualsOIC(extension))
                {
                    // Only zip archives are supported; any other extension returns false, which
                    // the caller treats as a failed unpack.
                    return await ExtractZipFileAsync(archiveFileName, outFolder, _fiasOptions.CodeRegionsList, ct).ConfigureAwait(false);
                }
                else
                {
                    _logger.LogInformation("Выбран не поддерживаемый архив, ожидается только *.zip");
                    return false;
                }
            }
            finally
            {
                await LoggerDb.AddLogDbAsync(dbClient, "Конец распаковки архива " + Path.GetFileName(archiveFileName), ct: ct).ConfigureAwait(false);
            }
        }

        private async Task<bool> ExtractZipFileAsync(string archiveFileName, string outFolder, List<string> regionCodes, CancellationToken ct)
        {
            // The output folder is created before either way of unpacking.
            PathTools.CreateDirectory(outFolder, true);
            if (regionCodes == null || regionCodes.Count == 0)
            {
                _logger.LogInformation("Распаковка всего архива");
                // With no region filter the whole archive is extracted at once. The token only
                // stops the work from starting; an extraction in progress runs to its end.
                await Task.Run(() => System.IO.Compression.ZipFile.ExtractToDirectory(archiveFileName, outFolder), ct).ConfigureAwait(false);
                return true;
            }

            // With a region filter the archive is opened and only the selected entries are
            // extracted, using the same grouping rules as the direct-read path.
            using var archive = System.IO.Compression.ZipFile.OpenRead(archiveFileName);

            var entries = archive.Entries
                .Where(entry => !entry.IsDirectory())
                .Select(entry =>
                {
                    var directory = Path.GetDirectoryName(entry.FullName) ?? string.Empty;
                    return (directory, entry);
                })
                .GroupBy(tuple => tuple.directory, tuple => tuple.entry, StringComparer.OrdinalIgnoreCase)
                .Where(grouping => string.IsNullOrEmpty(grouping.Key) || regionCodes.Contains(grouping.Key, StringComparer.OrdinalIgnoreCase))
                .ToList();

            // With no matching region folder the output folder is removed and false stops the
            // load, so no history is written.
            if (entries.All(grouping => string.IsNullOrEmpty(grouping.Key)))
            {
                _logger.LogInformation("В архиве нет ни одного каталога с загружаемыми регионами (" + string.Join(",", regionCodes) + ")");
                PathTools.DeleteDirectory(outFolder, true);
                return false;
            }

            var xmlDirectories = entries.Select(grouping => grouping.Key).Where(regionCode => !string.IsNullOrEmpty(regionCode)).ToList();
            _logger.LogInformation("Распаковка файлов регионов " + string.Join(",", xmlDirectories));

            // A trailing separator is added so the prefix check below cannot match a sibling
            // folder such as "fias2" when the root is "fias".
            var destinationRoot = Path.GetFullPath(outFolder);
            if (!Path.EndsInDirectorySeparator(destinationRoot))
                destinationRoot += Path.DirectorySeparatorChar;

            var xmlFiles = entries.SelectMany(grouping => grouping).ToList();
            foreach (var entry in xmlFiles)
            {
                // The entry path is resolved against the root; an entry such as "../x.xml"
                // resolves outside it, fails the ordinal prefix check and aborts the unpack with
                // IOException.
                var fileName = Path.GetFullPath(Path.Combine(destinationRoot, entry.FullName));
                if (!fileName.StartsWith(destinationRoot, StringComparison.Ordinal))
                    throw new IOException("Файл архива [" + entry.FullName + "] выходит за пределы каталога распаковки [" + outFolder + "]");
                _logger.LogInformation("Распаковка файла [" + fileName + "] " + InfoSizeTools.FormatSize(entry.Length, InfoSizeStandart.GOST, false));
                PathTools.CreateDirectoryFilePath(fileName);

                // Existing files are overwritten, so an unpack folder left over from an earlier
                // run does not block extraction.
                await Task.Run(() => entry.ExtractToFile(fileName, true), ct).ConfigureAwait(false);
            }

            return true;
        }

        /// <summary>
        /// Describes one archive to load, either from the service or from the local folder.
        /// </summary>
        private class ArchiveFileInfo
        {
            /// <summary>
            /// Local path of the archive: the shared download path for service archives, the
            /// scanned file for local ones.
            /// </summary>
            public string FileName { get; set; }
            public bool Full { get; set; }
            /// <summary>
            /// The service's version id, or the yyyyMMdd prefix as a number for local files;
            /// compared with History's VersionID to skip, delete or order archives.
            /// </summary>
            public int VersionId { get; set; }
            public string TextVersion { get; set; }
            /// <summary>
            /// Stored in history as the source: a URL for downloads, the file path for local
            /// archives.
            /// </summary>
            public string Url { get; set; }

            public override string ToString()
            {
                return $"{nameof(VersionId)}: {VersionId}, {nameof(TextVersion)}: {TextVersion}, {nameof(Full)}: {Full}, {nameof(FileName)}: {FileName}";
            }
        }
    }
}
