using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Allabex.DbClient;
using Allabex.SetupSrv.DbUpdate.Lib.Models;

namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
{
    /// <summary>
    /// Класс, описывающий задачу на обновление базы
    /// </summary>
    public class UpdateTask
    {
        /// <summary>
        /// Тип помещения в очередь задачу на обновление
        /// </summary>
        public enum TaskOperationEnum
        {
            /// <summary>
            /// без действия
            /// </summary>
            NoOperationMode = 0,
            // обновление базы 
            UpdateMode = 1,
            // установка в базу
            InstallMode = 2,
            // загрузка в файл 
            DownloadMode = 3,
            // миграция базы данных
            MigrationMode = 4
        }

        /// <summary>
        /// Что делать с резервной копией базы
        /// </summary>
        public enum BackupModeEnum
        {
            /// <summary>не выполнять</summary>
            NotToDo = 0,
            /// <summary>создать только один раз
            ///  при первом запуске пакета обновлений</summary>
            OneTimeBeforeUpdate = 1,
            /// <summary>создавать перед каждым
            ///  запуском скриптов</summary>
            BeforeEachUpdate = 2
        }

        /// <summary>
        /// Делегат для записи в строку статуса
        /// </summary>
        /// <param name="message"></param>
        public delegate void SendMessage(string message);

        /// <summary>
        /// Делегат события "Нужен ответ пользователя"
        /// </summary>
        /// <param name="query">запрос к пользователю</param>
        public delegate void UserQueryDelegate(UserQuery query);

        private AsyncLogger _logger;

        public ConnectionSettings ConnectionSettings;

        public ConnectionSettings MigrationConnectionSettings;

        // синхронный контекст задачи
        public SynchronizationContext SyncContext;

        // Объект синхронизации операций обновления
        public AutoResetEvent WaitHandle;

        public DateTimeOffset? Delay { get; set; }

        public string UniqueName { get; set; }

        public BackupSettings BackupSettings { get; set; }

        public TaskOperationEnum Operation { get; set; }

        public string LastError { get; set; }

        public List<DatabaseFile> DatabaseFiles { get; set; }

        public string DbComment { get; set; }
        
        /// <summary>
        /// Only a getter is exposed, so the list instance set in the constructor is fixed, though
        /// its contents can change.
        /// </summary>
        public List<BackupItem> BackupList { get; }

        public string DbmsTypeName
        {
            get
            {

                // Dereferences ConnectionSettings, so the getter throws if that field was set to
                // null. Unlisted source types give an empty string.
                switch (ConnectionSettings.DataSourceType)
                {
                    case DataSourceTypes.MsSql:
                        return "mssql";
                    case DataSourceTypes.Oracle:
                        return "oracle";
                    case DataSourceTypes.PostgreSql:
                        return "postgre";
                    case DataSourceTypes.Sqlite:
                        return "sqlite";
                    default:
                        return "";
                }
            }
        }
        
        /// <summary>
        /// Тип сборки базы
        /// </summary>
        public int DbType { get; set; }

        // Тип пакета
        public UpdatePackage.PackageTypeEnum PackageType
        {
            get;
            set;
        }
        
        // Версия базы
        public string DbVersion { get; set; }

        // Номер сборки базы
        public string DbBuild { get; set; }
        
        public string ComplexName { get; set; }

        public string LogFileName
        {
            get
            {
                // Null until the first LogWrite with WriteToLog on, because the logger is created
                // lazily.
                return _logger?.LogFileName;
            }
        }

        // хеши пакетов
        public string[] PackGuids { get; set; }

        // Мастер-код on-line
        public bool Online { get; set; } = true;

        // Вести лог обновления
        public bool WriteToLog { get; set; }

        /// <summary>
        /// Устанавливать xpk пакеты
        /// </summary>
        public bool InstallXpks { get; set; } = true;

        // Мониторинг состояния сборки
        public bool StatusMonitoring { get; set; }

        public TaskCompleteState CompleteState { get; set; }

        public UserQuery UserQuery { get; set; }

        #region События

        public event SendMessage OnWrite;
        
        public event UserQueryDelegate OnUserQuery;
        
        #endregion
        
        /// <summary>
        /// Метод распределения пакета обновлений в зависимости от зависимостей
        /// </summary>
        public static UpdatePackage InstallPack(UpdatePackage[] packs)
        {
            // Returns the first Update-type package that has no dependency pairs, or null if none
            // qualifies. Array order decides ties, and a null array or element throws.
            for (int i = 0; i < packs.Length; i++)
            {
                if (packs[i].DependencePairList.Count == 0  && packs[i].PackageType == UpdatePackage.PackageTypeEnum.Update)
                {
                    return packs[i];
                }
            }

            return null;
        }

        public void LogWrite(string message, bool status = false)
        {
            if (WriteToLog)
            {
                // Created on first use and named by UniqueName, so changing UniqueName after the
                // first log write does not rename the log.
                if (_logger == null)
                    _logger = new AsyncLogger(UniqueName);
                _logger.Write($"[{DateTime.Now}] {message}");
            }

            // The status line is raised even when file logging is off.
            if (status)
                SetStatus(message);
        }

        public void SetStatus(string message)
        {
            OnWrite?.Invoke(message);
        }

        /// <summary>
        /// Blocks the calling thread until WaitHandle is signalled or the timeout ends. The wait's
        /// result is ignored, so on timeout UserQuery keeps its initial answer of -1. Being an
        /// AutoResetEvent, one Set releases one wait.
        /// </summary>
        public void AskQuery(UserQuery query)
        {
            UserQuery = query;
            // The handler runs before the wait. It should signal from another thread or after
            // storing the answer; a signal given inside the handler still counts because the event
            // stays set until the wait consumes it.
            OnUserQuery?.Invoke(UserQuery);

            WaitHandle.WaitOne(query.Timeout);
        }

        public string LogRead()
        {
            // Returns an empty string if WriteToLog is true but nothing has been logged yet,
            // because _logger is still null.
            return WriteToLog ? (_logger?.Text() ?? "") : "Логирование задачи отключено!";
        }

        public UpdateTask()
        {
            LastError = "";
            CompleteState = TaskCompleteState.exNotExecuted;

            ConnectionSettings = new ConnectionSettings()
            {
                IsNtlm = false,
            };

            Operation = TaskOperationEnum.UpdateMode;
            
            // These repeat the property initializers, so the defaults stay on even if the
            // initializers are edited.
            Online = true;
            InstallXpks = true;
            
            Guid guid = Guid.NewGuid();
            // A fresh GUID keeps each task's log name distinct.
            UniqueName = guid.ToString();
            
            WriteToLog = false;
            PackGuids = new string[] { };
            BackupList = new List<BackupItem>();

            // MinValue marks that no delay is set; a time in the past means the task can run at
            // once.
            Delay = DateTimeOffset.MinValue;

            BackupSettings = new BackupSettings();

            // Starts unsignalled so that the first AskQuery actually waits.
            WaitHandle = new AutoResetEvent(false);
        }
        
        /// <summary>
        /// Информация о задаче и параметрах для записи в лог
        /// </summary>
        public void WriteInfo()
        {
            var execAssembly = Assembly.GetExecutingAssembly().Location;
            var verLib = FileVersionInfo.GetVersionInfo(execAssembly).FileVersion;

            // GetEntryAssembly can be null when the code is hosted from unmanaged code, so the
            // calling assembly is used instead.
            var entryAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            var verFile = FileVersionInfo.GetVersionInfo(entryAssembly.Location).FileVersion;

            LogWrite($"**************** ЦЕНТР АДМИНИСТРИРОВАНИЯ WEB {verFile} *****************");
            LogWrite($"**************** БИБЛИОТЕКА ОБНОВЛЕНИЯ       {verLib} *****************");
            LogWrite($"Операция:      {Operation}");
            LogWrite($"Тип СУБД:      {ConnectionSettings.DataSourceType}");
            LogWrite($"Сервер:        {ConnectionSettings.Server}");
            LogWrite($"База данных:   {ConnectionSettings.DataBase} ({DbVersion}:{DbBuild})");
            LogWrite($"Пользователь:  {ConnectionSettings.UserName}");
            LogWrite($"Тип БД:        {DbType}");
            // Any package type other than Update, Patch or Addon is printed as migration.
            LogWrite($"Тип пакета:    {(PackageType == UpdatePackage.PackageTypeEnum.Update ? "обновление" : PackageType == UpdatePackage.PackageTypeEnum.Patch ? "патч" : PackageType == UpdatePackage.PackageTypeEnum.Addon ? "дополнение":"миграция")}");
            LogWrite($"Сервис online: {Online}\r\n");
        }
    }
}
