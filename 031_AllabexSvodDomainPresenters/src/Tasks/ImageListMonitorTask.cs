/*
 * Runs as a server job that measures the document storage service with a throwaway file and mails
 * a report when the round trip is slow. Three options are read, and the run ends with an Error
 * result if no email list is set. A temp file of the configured size is created, its upload is
 * timed, and then the download of the stored copy is timed separately. After a successful
 * transfer, the route to the storage host is traced. Mail is sent only when upload plus download
 * seconds exceed the limit. The run is then marked Success and one row of measurements is saved,
 * with a save failure only logged.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.Adapters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures.Options;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler(
        "ImageListMonitor",
        "Мониторинг работы сервиса документов",
        "Мониторинг работы сервиса документов",
        new[] { typeof(ScheduledTrigger) },
        typeof(ServerJobSettings),
        true)]
    public class ImageListMonitorTask : SvodSchedulerTask<ServerJobSettings>
    {
        private LoadDataProxy m_loadDataProxy;
        private OptionsLoader m_optionsLoader;
        private SvodImagesLoaderInitializer m_imagesLoaderInitializer;

        public ImageListMonitorTask(SvodSchedulerTaskDeps<ServerJobSettings> deps
            , LoadDataProxy loadDataProxy
            , OptionsLoader optionsLoader
            , SvodImagesLoaderInitializer imagesLoaderInitializer) : base(deps)
        {
            m_loadDataProxy = loadDataProxy;
            m_optionsLoader = optionsLoader;
            m_imagesLoaderInitializer = imagesLoaderInitializer;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            var optionsKeys = new [] {"IMAGE_LIST_TEST_EMAIL", "IMAGE_LIST_TEST_FILESIZE", "IMAGE_LIST_TEST_TIMELIMIT"};
            var options = await m_optionsLoader.GetOptionsAsync(DataSource, optionsKeys).ConfigureAwait(false);

            string emails = options.GetString("IMAGE_LIST_TEST_EMAIL");
            if (string.IsNullOrEmpty(emails))
            {
                TaskState.ResultText = $"Не указано значение настройки 'Список email для отправки сообщений'";
                TaskState.ResultType = TaskSchedulerService.Common.Tasks.TaskResultType.Error;
                return;
            }

            // Missing options fall back to a 100-second combined limit and a 102400-byte (100 *
            // 1024) file.
            double maxTimeLimit = options.GetValue("IMAGE_LIST_TEST_TIMELIMIT", 100d);
            int fileSize = options.GetValue("IMAGE_LIST_TEST_FILESIZE", 100 * 1024);

            var fileLoader = await m_imagesLoaderInitializer.ResolveFileLoaderAsync(cancellationToken).ConfigureAwait(false);
            // Test uploads get the user prefix "test". After that change, Initialize is run again
            // with the loader's own settings object.
            fileLoader.Settings.UserPrefix = Utilities.PathHelper.ReplaceInvalidPathChars("test");
            fileLoader.Initialize(fileLoader.Settings);

            string archivePath = System.IO.Path.GetTempPath();   
            // A GUID name keeps this file from colliding with other files in the shared temp
            // folder.
            string localFile = System.IO.Path.Combine(archivePath, $"{Guid.NewGuid()}.test_upload"); 
            using (System.IO.FileStream fs = System.IO.File.Create(localFile))
            {
                // SetLength gives the file its size without writing data. With the defaults, the
                // file is 102400 bytes.
                fs.SetLength(fileSize);
            }

            // This stopwatch covers only the upload call.
            var timer = System.Diagnostics.Stopwatch.StartNew();
            string serverFile;
            try
            {
                serverFile = await fileLoader.UploadAsync(localFile, cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                // On an upload exception, the local file is removed before rethrowing, so the task
                // fails with the original error and leaves no temp file.
                Utilities.PathHelper.DeleteFile(localFile);
                throw;
            }
            timer.Stop();
            double uploadTime = timer.Elapsed.TotalSeconds;

            // An empty server path counts as a failed upload. The local file is removed and the
            // run ends with Error before any download is timed.
            if (string.IsNullOrEmpty(serverFile))
            {
                TaskState.ResultText = $"Ошибка при загрузке файла на сервис первичных документов";
                TaskState.ResultType = TaskSchedulerService.Common.Tasks.TaskResultType.Error;
                Utilities.PathHelper.DeleteFile(localFile);
                return;
            }

            // A fresh stopwatch times only the download, keeping the two durations separate.
            timer = System.Diagnostics.Stopwatch.StartNew();
            string downloadedFile;
            try
            {
                (downloadedFile, _, _) = await fileLoader.DownloadAsync(serverFile, null, null, false, cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                Utilities.PathHelper.DeleteFile(localFile);
                throw;
            }
            timer.Stop();
            double downloadTime = timer.Elapsed.TotalSeconds;

            // A download that returns no path, or a path to a missing file, is an Error.
            // DeleteFile is called with both the local path and the server path.
            if (string.IsNullOrEmpty(downloadedFile) || !System.IO.File.Exists(downloadedFile))
            {
                TaskState.ResultText = $"Ошибка при загрузке файла c сервиса первичных документов";
                TaskState.ResultType = TaskSchedulerService.Common.Tasks.TaskResultType.Error;
                Utilities.PathHelper.DeleteFile(localFile);
                Utilities.PathHelper.DeleteFile(serverFile);
                return;
            }

            timer.Stop();

            // On success, both local copies are removed. The server path stays in the mail and in
            // the saved row.
            Utilities.PathHelper.DeleteFile(localFile);
            Utilities.PathHelper.DeleteFile(downloadedFile);

            var uri = new Uri(fileLoader.Settings.StorageAddress);
            // The trace runs for every successful transfer, not only slow ones, because its result
            // is also stored in the measurement row.
            var (ip, traceResult) = await NetUtils.TracertAsync(uri.DnsSafeHost).ConfigureAwait(false);

            // The reported user falls back to the data-source connection user when there is no
            // application context or it has no user name.
            string user = Core.Views.AmbientApplicationContext.Current != null && Core.Views.AmbientApplicationContext.Current.UserName != null
                ? Core.Views.AmbientApplicationContext.Current.UserName
                : DataSource.Connection.UserName;

            // The machine identity has the form domain.machine@osuser.
            string userName = $"{Environment.UserDomainName}.{Environment.MachineName}@{Environment.UserName}";

            // For example, a 60 s upload plus a 50 s download is 110 s, which is above the default
            // 100, so mail is sent. A total of exactly 100 s sends nothing.
            if (uploadTime + downloadTime > maxTimeLimit)
            {
                string msg = $"Внимание, обнаружена медленная работа сервиса документов.\r\nИмя компьютера - {userName}\r\nИмя пользователя - {user}\r\n\r\n" +
                              $"Время сохранения на сервис - {uploadTime} c.\r\nВремя загрузки с сервиса - {downloadTime} c.\r\n\r\n" +
                              $"{(!string.IsNullOrEmpty(ip) ? "IP-адрес - " + ip + "\r\n" + traceResult : string.Empty)}" +
                              $"\r\n\r\nТестовый файл  - {serverFile}\r\nРазмер - {fileSize:F0} байт";

                // Mail goes through the RO_MAIL_SEND stored procedure, with the email option
                // passed unchanged as cEmail.
                var ids = new LoadDataIdentifier() { EntityID = "MAIL_SEND", StoredProcedure = "dbo.RO_MAIL_SEND", StoredProcedureStringParams = new Utilities.Serialization.SerializableDictionary<string, string>() {
                        { "cEmail", emails}, { "cSubject", "Результат задачи мониторинга работы сервиса документов"}, { "cBody", msg} } };
                await m_loadDataProxy.GetDataSetAsync(DataSource, ids, cancellationToken).ConfigureAwait(false);
            }

            // Success is set before the save below, so a failed save does not change the task
            // result.
            TaskState.ResultType = TaskSchedulerService.Common.Tasks.TaskResultType.Success;

            try
            {
                // The single-row table's columns are the values the save procedure receives. The
                // times are converted to decimal to fit the column types.
                var table = new DataTable("tabImageServiceTest");
                table.Columns.Add("ADMIN", typeof(string));
                table.Columns.Add("UPLOAD_TIME", typeof(decimal));
                table.Columns.Add("DOWNLOAD_TIME", typeof(decimal));
                table.Columns.Add("SIZE", typeof(int));
                table.Columns.Add("FILENAME", typeof(string));
                table.Columns.Add("IP", typeof(string));
                table.Columns.Add("TRACE", typeof(string));
                var set = new DataSet();
                set.Tables.Add(table);
                
                var dataRow = DataSetUtils.AddNewRow(table);
                dataRow["ADMIN"] = userName;
                dataRow["UPLOAD_TIME"] = Utilities.Utils.ConvertToDecimal(uploadTime);
                dataRow["DOWNLOAD_TIME"] = Utilities.Utils.ConvertToDecimal(downloadTime);
                dataRow["SIZE"] = fileSize;
                dataRow["FILENAME"] = serverFile;
                dataRow["IP"] = ip;
                dataRow["TRACE"] = traceResult;

                var ids = new SaveDataIdentifier2(){EntityID = "SAVE_IMAGE_SERVICE_TEST", StoredProcedure = "dbo.RV_SAVE_IMAGE_SERVICE_TEST", SaveData = set};
                await Allabex.Svod.DomainModels.Abstract.SaveDataModel2.SaveDataAsync(DataSource, ids, cancellationToken).ConfigureAwait(false);
            } catch(Exception ex)
            {
                // Save errors are only logged here and never fail the task.
                Core.Logging.Loggers.Main.Error("Ошибка сохранения результатов работы задачи мониторинга сервиса первичных документов", ex);
            }
        }
    }
}
