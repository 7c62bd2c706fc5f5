/*
 * Brings a database up to the newest published version by applying packages one at a time. Load
 * reads the current version from history and the service's version list, then loops. Depending on
 * LoadMode, each pass takes a full or delta package from a local folder, from the service, or
 * tries both in that order. The chosen version is written into HistoryInfo before LoadingData
 * unpacks the zip, loads its XML and adds a history row. HistoryInfo, LastInfoFile and
 * AllInfoFiles are shared state set by Load, so the public loading methods need Load to have run
 * first.
 */
using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Data.Interface;
using Allabex.ServiceFias.Extensions;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.ServiceFias
{
    public class LoadData
    {
        /// <summary>
        /// Supplies the connection string, load mode, local folder, archive path, package file
        /// names and download URLs.
        /// </summary>
        private IDataFormat DataFormat { get; }
        private NalogFiasService FiasService { get; } = new NalogFiasService();

        /// <summary>
        /// Объект для загрузки данных с ФИАС в выбранную БД
        /// </summary>
        /// <param name="dataFormat"></param>
        public LoadData(IDataFormat dataFormat)
        {
            DataFormat = dataFormat;
        }

        /// <summary>
        /// Информация по последней загрузки в БД
        /// </summary>
        private HistoryInfo HistoryInfo { get; set; }
        /// <summary>
        /// The newest version the service publishes. Load stops once HistoryInfo.VersionID equals
        /// its VersionId.
        /// </summary>
        private NalogFiasService.DownloadFileInfo LastInfoFile { get; set; }
        /// <summary>
        /// All published versions. The delta code takes the entry just before the current version's
        /// index as the next version. LoadingData looks up the history text and URL here.
        /// </summary>
        private List<NalogFiasService.DownloadFileInfo> AllInfoFiles { get; set; }

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            // Start runs on the thread pool. The token only matters before Start begins, because
            // Start never checks it.
            await Task.Run(Start, cancellationToken);
        }

        /// <summary>
        /// Запуск процесса выгрузки
        /// </summary>
        public void Start()
        {
            LogFiles.Logger.Info($"Запуск задачи по обновлению БД {DataFormat.FormatName}");

            try
            {
                // One connection serves the whole run and is disposed before the catch block runs.
                using (DbClient dbClient = DataProvider.GetDbClient(DataFormat.ConnectionString))
                {
                    Load(dbClient);
                }

            }
            catch (Exception e)
            {
                string message = e.GetExtendedExceptionDetails();
                LogFiles.Logger.Error($"Ошибка при обновлении: {message}");

                // Because that connection is already closed, the error is logged through the
                // connection string. If the failure came before history was read, HistoryInfo is
                // null and version 0 is logged.
                LogDB.Add(DataFormat.ConnectionString, TypeAction.Error, HistoryInfo?.VersionID ?? 0, message);
            }
        }

        /// <summary>
        /// Загрузчик данных
        /// </summary>
        private void Load(DbClient dbClient)
        {
            // An empty history gives VersionID 0, which later makes LoadFromService choose a full
            // load.
            HistoryInfo = History.GetHistoryInfo(dbClient);
            LogDB.Add(dbClient, TypeAction.AccessToFias, 0);
            LastInfoFile = FiasService.GetLastDownloadFileInfo();
            AllInfoFiles = FiasService.GetAllDownloadFileInfo();

            bool result = false;

            // Each successful pass moves VersionID forward by one delta or jumps to a full
            // package. For example, at 100 with 101 and 102 published, two delta passes run before
            // the condition fails.
            while (HistoryInfo.VersionID != LastInfoFile.VersionId)
            {
                switch (DataFormat.LoadMode)
                {
                    case LoadMode.DownloadFromService:
                        result = LoadFromService(dbClient);
                        break;

                    case LoadMode.OfflineMode:
                        result = LoadFromLocalDirectory(dbClient);
                        break;

                    // Local files are preferred. The service is tried only when no usable local
                    // package was found.
                    case LoadMode.Mix:
                        result = LoadFromLocalDirectory(dbClient);
                        if (!result)
                        {
                            result = LoadFromService(dbClient);
                        }

                        break;
                }

                // A failed step leaves VersionID unchanged. Without the break, the loop would
                // retry the same step indefinitely.
                if (!result)
                {
                    LogDB.Add(dbClient, TypeAction.Error, HistoryInfo.VersionID);
                    break;
                }
                else
                {
                    LogDB.Add(dbClient, TypeAction.StatusVersion, HistoryInfo.VersionID);
                }
            }

            // This is also reached after a break, so the up-to-date status is logged only when the
            // versions actually match.
            if (HistoryInfo.VersionID == LastInfoFile.VersionId)
            {
                LogFiles.Logger.Info($"База данных в актуальном состоянии");
                LogDB.Add(dbClient, TypeAction.ActualStatus, HistoryInfo.VersionID);
            }
        }

        /// <summary>
        /// Загрузка файла с локальной папки
        /// </summary>
        public bool LoadFromLocalDirectory(DbClient dbClient)
        {
            LogFiles.Logger.Info("Загрузка файла с локальной папки");

            // Stays null until a package is chosen. Both the load call and the return value depend
            // on it.
            string source = null!;
            bool complete = false;
            bool isDelete = false;

            DirectoryInfo dir = new DirectoryInfo(DataFormat.TossedFiles);

            if (dir.Exists)
            {
                // Получить все файлы папки
                FileInfo[] files = dir.GetFiles();

                // Удалить неактуальные файлы
                List<FileInfo> badFiles = files.AsEnumerable().Where(f =>
                    (Regex.IsMatch(f.Name, @"^\d{8}_" + DataFormat.CompleteName) ||
                    Regex.IsMatch(f.Name, @"^\d{8}_" + DataFormat.DeltaName)) &&
                    int.Parse(f.Name.Substring(0, f.Name.IndexOf('_'))) <= HistoryInfo.VersionID).ToList();

                // Local files are named with an eight-digit version, then "_", then the full or
                // delta name. With VersionID 105, a file starting "00000105_" is deleted as
                // already applied, while "00000106_" is kept. Files not matching the pattern are
                // left alone.
                if (badFiles.Count > 0)
                {
                    LogFiles.Logger.Info("Удаление неактуальных файлов с локальной папки");
                    foreach (FileInfo badFile in badFiles)
                    {
                        LogFiles.Logger.Info($"Удаление файла {badFile.Name}");
                        File.Delete(badFile.FullName);
                    }

                    // Обновить список актуальных файлов
                    files = dir.GetFiles();
                }

                // Искать последний полный пакет
                FileInfo fileFull = files.AsEnumerable().Where(r => Regex.IsMatch(r.Name, @"^\d{8}_" + DataFormat.CompleteName))
                    .OrderByDescending(r => int.Parse(r.Name.Substring(0, r.Name.IndexOf('_')))).FirstOrDefault();

                // The highest-numbered full package takes priority over any delta. After the
                // deletion above, every remaining package is newer than the current version.
                if (fileFull != null)
                {
                    int versionId = int.Parse(fileFull.Name.Substring(0, fileFull.Name.IndexOf('_')));
                    LogFiles.Logger.Info($"Загрузка полной БД версии {versionId}");
                    // isDelete is set only when existing data (VersionID above 0) is replaced by a
                    // newer full package. On an empty database it stays false.
                    if (versionId > HistoryInfo.VersionID && HistoryInfo.VersionID > 0)
                    {
                        isDelete = true;
                    }

                    // VersionID is advanced before loading because LoadingData, UnPack and the log
                    // calls read the new number from HistoryInfo.
                    HistoryInfo.VersionID = versionId;
                    source = fileFull.FullName;
                    complete = true;
                }
                // Обновить до полного пакета через дельту
                else if (HistoryInfo.VersionID > 0)
                {
                    int numberIndex = AllInfoFiles.FindIndex(r => r.VersionId == HistoryInfo.VersionID);

                    // The entry just before the current version's index is taken as the next
                    // version. For example, if the current version is at index 3, the delta for
                    // the entry at index 2 is wanted.
                    NalogFiasService.DownloadFileInfo nextRecord = AllInfoFiles[numberIndex - 1];
                    FileInfo file = files.AsEnumerable().Where(r => Regex.IsMatch(r.Name, @"^\d{8}_" + DataFormat.DeltaName)).
                    FirstOrDefault(r => int.Parse(r.Name.Substring(0, r.Name.IndexOf('_'))) == nextRecord.VersionId);

                    // Only the exact next delta is accepted. If it is absent, source stays null,
                    // VersionID is unchanged and the method returns false.
                    if (file != null)
                    {
                        source = file.FullName;
                        HistoryInfo.VersionID = nextRecord.VersionId;
                        LogFiles.Logger.Info($"Загрузка дельта версии {nextRecord.VersionId}");
                    }
                    else
                    {
                        LogFiles.Logger.Info($"Дельта версия {nextRecord.VersionId} не найдена");
                    }
                }
            }
            else
            {

                // A missing folder also returns false, so in Mix mode the service is tried next.
                LogFiles.Logger.Info("Каталог [" + dir.Name + "] не найден");
            }

            if (source != null)
            {
                LoadingData(dbClient, source, complete, isDelete);
            }

            return (source != null);
        }

        /// <summary>
        /// Загрузка файла с сервиса 
        /// </summary>
        public bool LoadFromService(DbClient dbClient)
        {
            bool result = false;
            bool isComlete = false;

            // Saved so that a failed download can restore the version actually present in the
            // database.
            int idOld = HistoryInfo.VersionID;

            LogFiles.Logger.Info("Загрузка файла с сервиса");

            // Если данных ещё нет, делаем полную загрузку
            if (idOld == 0)
            {
                // Version 0 means there is no history, so the newest full package is downloaded
                // instead of a chain of deltas.
                LogFiles.Logger.Info($"Загрузка полной БД версии {LastInfoFile.VersionId}");
                HistoryInfo.VersionID = LastInfoFile.VersionId;
                result = Download(dbClient, DataFormat.GetUrlCompleteFile(LastInfoFile), DataFormat.FileArchive);
                isComlete = true;

            }
            else // Делаем дельту номер следующей версии
            {
                int numberIndex = AllInfoFiles.FindIndex(r => r.VersionId == HistoryInfo.VersionID);

                // Uses the same next-version rule as the local delta branch: the entry at index
                // minus one.
                NalogFiasService.DownloadFileInfo nextRecord = AllInfoFiles[numberIndex - 1];

                LogFiles.Logger.Info($"Загрузка дельта версии {nextRecord.VersionId}");
                HistoryInfo.VersionID = nextRecord.VersionId;
                // Every download goes to the same DataFormat.FileArchive path, which Download
                // clears first.
                result = Download(dbClient, DataFormat.GetUrlDeltaFile(nextRecord), DataFormat.FileArchive);
            }

            if (result)
            {
                // Packages from the service never request deletion. Only the local full-package
                // branch can pass isDelete as true.
                LoadingData(dbClient, DataFormat.FileArchive, isComlete, false);
            }
            else
            {
                // Restoring the version makes the loop's error record and the next run start from
                // the version that was really loaded.
                HistoryInfo.VersionID = idOld;
            }

            return result;
        }


        /// <summary>
        /// Распаковка архива
        /// </summary>
        /// <param name="source">Полный путь к файлу архива</param>
        /// <param name="destination">Полный путь к вложенной папке для разархивированния</param>
        public void UnPack(DbClient dbClient, string source, string destination)
        {
            LogFiles.Logger.Info("Распаковка архива");
            // The begin and end entries are logged even when the archive is not extracted.
            LogDB.Add(dbClient, TypeAction.BeginUnpackArchive, HistoryInfo.VersionID);

            string extension = Path.GetExtension(source);

            // The comparison is exact and case-sensitive, so a ".ZIP" file is not extracted.
            if (extension == ".zip")
            {
                ExtractZipFile(source, destination, ParametersConfig.CodeRegions);
            }
            else
            {
                LogFiles.Logger.Info("Выбран не поддерживаемый архив, ожидается только *.zip");
            }

            LogDB.Add(dbClient, TypeAction.EndUnpackArchive, HistoryInfo.VersionID);
        }

        /// <summary>
        /// Распаковать данные из архива zip
        /// </summary>
        /// <param name="archiveFilenameIn">Путь к архиву</param>
        /// <param name="outFolder">Выбранная папка для разархивирования</param>
        /// <param name="searchFolderNames">Искомые названия папок регионов для разархивирования, при пустом значении, будут разархивированы все файлы</param>
        public void ExtractZipFile(string archiveFilenameIn, string outFolder, List<string> searchFolderNames)
        {
            // The trailing separator makes the prefix test below exact. With base "out", a path
            // inside a sibling "out2" would pass a plain StartsWith on "out" but fails against
            // "out" plus the separator.
            string baseFolder = Path.TrimEndingDirectorySeparator(Path.GetFullPath(outFolder)) + Path.DirectorySeparatorChar;

            using (FileStream fs = File.OpenRead(archiveFilenameIn))
            using (var zipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(fs))
            {
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zipFile)
                {
                    // Directory entries are always skipped; folders are created from file paths.
                    // With a region filter, files inside a folder not in the list are skipped.
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }

                    // The first path segment is treated as the region folder; for example,
                    // "77/file.xml" gives "77". Entries without a folder are always extracted, and
                    // an empty list extracts everything. The list must not be null when any entry
                    // has a folder.
                    int folderEnd = zipEntry.Name.IndexOf('/');
                    if (folderEnd > 0 && searchFolderNames.Count > 0 && !searchFolderNames.Contains(zipEntry.Name.Substring(0, folderEnd)))
                    {
                        continue;           // Игнорировать директории, если есть ограничение к области 
                    }

                    String entryFileName = zipEntry.Name;

                    // An entry such as "../x" resolves outside baseFolder and is skipped. Only
                    // paths under the extraction folder are written.
                    string fullZipToPath = Path.GetFullPath(Path.Combine(baseFolder, entryFileName));
                    if (!fullZipToPath.StartsWith(baseFolder, StringComparison.Ordinal))
                    {
                        LogFiles.Logger.Info($"Пропуск записи архива вне папки распаковки: {entryFileName}");
                        continue;
                    }

                    byte[] buffer = new byte[4096];

                    Stream zipStream = zipFile.GetInputStream(zipEntry);

                    string directoryName = Path.GetDirectoryName(fullZipToPath);

                    // Directory entries were skipped, so each file's parent folders are created
                    // here from its own path.
                    if (!String.IsNullOrEmpty(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    // File.Create overwrites a file of the same name left by an earlier entry.
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }

                // Setting IsStreamOwner makes Close also close the underlying file stream.
                zipFile.IsStreamOwner = true;
                zipFile.Close();
            }
        }

        /// <summary>
        /// Загрузка файла с сервиса
        /// </summary>
        /// <param name="source">Адрес загрузки</param>
        /// <param name="destination">Путь, куда будет сохранен файл</param>
        public bool Download(DbClient dbClient, string source, string destination)
        {
            LogFiles.Logger.Info($"Загрузка файла [{source}] в [{destination}]");

            FileInfo fileInfo = new FileInfo(destination);

            if (!Directory.Exists(fileInfo.DirectoryName))
            {
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }

            // Any old archive at the same path is removed first, so the file present afterwards
            // comes only from this download.
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }

            bool result = true;
            LogFiles.Logger.Info("Скачивание архива");
            LogDB.Add(dbClient, TypeAction.BeginDownloadArchive, HistoryInfo.VersionID);

            try
            {
                // Any exception is caught, logged at Info level and turned into false. The end
                // entry is still logged.
                FiasService.DownloadFile(source, destination);
            }
            catch (Exception e)
            {
                string message = e.GetExtendedExceptionDetails();
                LogFiles.Logger.Info($"Ошибка при скачивании файла с сервиса: {message}");
                result = false;
            }

            LogDB.Add(dbClient, TypeAction.EndDownloadArchive, HistoryInfo.VersionID);

            return result;
        }


        /// <summary>
        /// Загрузить данные на сервер
        /// </summary>
        /// <param name="complete">Указывает, является ли пакет полным</param>
        /// <param name="isDelete">Указывает, что для пакета станет необходимо удалить данные</param>
        public void LoadingData(DbClient dbClient, string source, bool complete, bool isDelete)
        {
            // For example, archive "data\fias.zip" is extracted into "data\fias". The folder is
            // wiped first so files from an earlier version are not loaded again.
            string destination = Path.ChangeExtension(source, null);

            if (Directory.Exists(destination))
            {
                Directory.Delete(destination, true);
            }

            Directory.CreateDirectory(destination);

            UnPack(dbClient, source, destination);

            // Found through the VersionID the caller has just set. Its id and text become the new
            // history row.
            NalogFiasService.DownloadFileInfo info = AllInfoFiles.FirstOrDefault(r => r.VersionId == this.HistoryInfo.VersionID);

            LogDB.Add(dbClient, TypeAction.BeginLoadToServer, HistoryInfo.VersionID);

            LoadXml loadXml = new LoadXml();

            if (complete)
            {
                // Full loads pass isDelete through; delta loads always pass false.
                loadXml.LoadingServer(DataFormat, destination, true, isDelete);

                LogFiles.Logger.Info($"Конец загрузки полной БД версии {this.HistoryInfo.VersionID}");
                // The history row is written only after LoadingServer returns. If loading throws,
                // no row is added and the next history read still shows the old version.
                History.AddHistory(dbClient, info.VersionId, info.TextVersion, DataFormat.GetUrlCompleteFile(info));
            }
            else
            {
                loadXml.LoadingServer(DataFormat, destination, false, false);

                LogFiles.Logger.Info($"Конец обновления версии {this.HistoryInfo.VersionID}");
                History.AddHistory(dbClient, info.VersionId, info.TextVersion, DataFormat.GetUrlDeltaFile(info));
            }
            LogDB.Add(dbClient, TypeAction.EndLoadToServer, HistoryInfo.VersionID);

            try
            {
                // The archive is removed after a successful load, which in local mode uses up the
                // file. A failure here is logged but not thrown, because the data and history are
                // already stored.
                File.Delete(source);
            }
            catch (Exception e)
            {
                LogFiles.Logger.Error("Ошибка при удаление файла " + source + ": " + e.Message);
                LogDB.Add(dbClient, TypeAction.Error, HistoryInfo.VersionID);
            }
        }
    }
}
