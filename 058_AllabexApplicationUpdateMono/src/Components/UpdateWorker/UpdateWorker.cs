/*
 * Runs the steps of an application update as blocking methods: checking that the update source is
 * reachable, finding newer versions, downloading files, running database scripts, uploading files
 * and launching an external reloader process. Each step also has an Async variant that runs it on
 * one shared BackgroundWorker. Every blocking method sets the busy flag, records CurrentOperation
 * and raises a Started event whose handlers may cancel. It then does its work, records most
 * failures in the result's Code and Error instead of throwing, and clears the busy flag. The
 * Finished event comes from the blocking method when the worker is idle, and otherwise from the
 * worker's completion handler. Events go synchronously through a main-thread synchronization
 * context, and configuration setters refuse changes while busy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.Text;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.DataServices;
using Allabex.ApplicationUpdate.Mono.Forms;
using Allabex.ApplicationUpdate.Mono.Logger;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Threading;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;

using Allabex.ApplicationUpdate.Mono.DbUpdate;
using Allabex.WCF.UpdateService.Client;


namespace Allabex.ApplicationUpdate.Mono.Components.UpdateWorker
{
    /// <summary>
    /// Обеспечивает выполнение соответствующих операций по обновлению в фоновом режиме.
    /// </summary>
    [ToolboxBitmap(typeof(UpdateWorker), "FormsControlsComponents.Components.UpdateWorker.UpdateWorker.bmp")]
    public class UpdateWorker : Component
    {
        #region Constructors
        
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public UpdateWorker()
        {            
            // The single BackgroundWorker shared by every Async method; each call attaches its own
            // DoWork and RunWorkerCompleted handlers, and those handlers detach themselves. It is
            // created before any property is assigned because the setters call CheckBusy, which
            // reads bgWorker.IsBusy through IsBusy.
            bgWorker = new BackgroundWorker();
            bgWorker.WorkerReportsProgress = true;
            // Cancellation must be supported because the IsBusy setter calls CancelAsync, which
            // throws on a worker without it. The download and upload loops poll
            // CancellationPending to stop between items and chunks.
            bgWorker.WorkerSupportsCancellation = true;

            // Нужно инициализировать минимально.
            // Для связи приложения и обновления используется файл настроек приложения.
            AppInfo                 = Allabex.ApplicationUpdate.Mono.AppInfo.GetCurrentApp();
            // Defaults are assigned through the property setters, so each passes CheckBusy;
            // nothing is running yet, so none throws. AppDatabase starts as an empty AppDbInfo and
            // DbEnabled as true, so ConnectToServer probes the database once a connection string
            // and admin procedure name are filled in.
            AppDatabase             = new AppDbInfo();
            DbEnabled               = true;
            // UpdateServer starts as an empty ConnectionParams, while DbServer and FileServer stay
            // null until set. Until then GetConnParams returns null for those source types.
            UpdateServer            = new ConnectionParams();
            // Готовим рабочие каталоги.            
            TempDir                 = GetTempDirPath();
            // TempDir was just filled by GetTempDirPath, which here still sees a null TempDir and
            // returns the system temporary path; the TempDir setter has already derived
            // DynamicTempDir and DownloadDir from it. The log file is placed there, but
            // m_LoggingOn starts false, so WriteToLog writes nothing until LoggingOn is set.
            Logger                  = new UpdateLogger(new UpdateLoggerInfo(Path.Combine(TempDir, AppUpdateConstants.DefaultUpdateLogFileName)));
            
            // ConfigFile is taken from the detected application and later handed to the reloader
            // by CreateReloaderParams; ApplyParams can replace it.
            ConfigFile              = AppInfo.AppConfigFilePath;

            // Buffered is the default transfer mode. Upload scales its total-size estimate by the
            // compression ratio only when the mode is Streamed, and both transfers log the mode
            // before their first item.
            FileDownloadMode        = TransferMode.Buffered;
            // AppVersionComparer decides which source versions count as newer in CheckUpdates and
            // sorts them; DbVersionComparer is handed to DbUpdater.ExecuteScripts in UpdateDb.
            AppVersionComparer      = new BaseAppVersionComparer();
            DbVersionComparer       = new BaseDbVersionComparer();

            // The metadata file name defaults to a library constant; ApplyParams replaces it only
            // with a non-empty name.
            UpdateDescriptionMetadataFileName = AppUpdateConstants.DefaultUpdateDescriptionMetadataFileName;
            // The default parser is the private ExtractUpdateItems; ApplyParams replaces it only
            // with a non-null callback, and the field can also be set directly.
            ParseUpdateDescriptionMetadataCallback = ExtractUpdateItems;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Protected so derived workers can reach it; it is disposed in Dispose, after which the
        /// disposed flag keeps the Async methods and the IsBusy setter from touching it.
        /// </summary>
        protected readonly BackgroundWorker bgWorker;
        /// <summary>
        /// Set at the end of Dispose under the lock; once true, the Async methods and ApplyParams
        /// do nothing and the IsBusy setter stops calling CancelAsync.
        /// </summary>
        private bool disposed = false;
        private bool m_DbEnabled;
        private AppInfo m_AppInfo;
        private AppDbInfo m_AppDatabase;
        /// <summary>
        /// True only while a blocking operation runs. Unlike IsBusy it ignores the worker, which
        /// lets a blocking method called from DoWork pass CheckInternalBusy while the worker is
        /// already busy.
        /// </summary>
        private bool m_IsBusy;
        private MonoControl m_ControlOwner;
        private UpdateSourceType m_updateSourceType;
        /// <summary>
        /// Which of m_UpdateServer, m_DbServer and m_FileServer is used depends on
        /// m_updateSourceType, resolved in GetConnParams.
        /// </summary>
        private ConnectionParams m_UpdateServer;
        private DbConnectionStringBuilder m_DbServer;
        private DirectoryInfo m_FileServer;
        /// <summary>
        /// Raw logging flag; LoggingOn reports false whenever m_Logger is null, whatever this
        /// holds.
        /// </summary>
        private bool m_LoggingOn;
        private BaseLogger m_Logger;
        private string m_WorkingDir;
        /// <summary>
        /// m_TempDir is the fixed temporary root; DynamicTempDir and m_UpdateFilesDir are derived
        /// from it each time it is assigned.
        /// </summary>
        private string m_TempDir;
        private string m_UpdateFilesDir;
        private bool m_UseOutsideAccount;

        #endregion

        #region Events

        /// <summary>
        /// Событие о начале проверки соединения с сервером.
        /// </summary>
        [Description("Событие о начале проверки соединения с сервером.")]
        public event EventHandler<ConnectToServerEventArgs> ConnectStarted;

        /// <summary>
        /// Событие об окончании проверки соединения с сервером.
        /// </summary>
        [Description("Событие об окончании проверки соединения с сервером.")]
        public event EventHandler<ConnectToServerCompletedEventArgs> ConnectFinished;

        /// <summary>
        /// Событие о начале проверки обновлений.
        /// </summary>
        [Description("Событие о начале проверки обновлений.")]
        public event EventHandler<CheckUpdatesEventArgs> CheckUpdatesStarted;

        /// <summary>
        /// Событие об окончании проверки обновлений.
        /// </summary>
        [Description("Событие об окончании проверки обновлений.")]
        public event EventHandler<CheckUpdatesCompletedEventArgs> CheckUpdatesFinished;

        /// <summary>
        /// Событие о начале загрузки обновления.
        /// </summary>
        [Description("Событие о начале загрузки обновления.")]
        public event EventHandler<DownloadEventArgs> DownloadStarted;

        /// <summary>
        /// Событие прогресса загрузки обновления.
        /// </summary>
        [Description("Событие прогресса загрузки обновления.")]
        public event EventHandler<DownloadProgressEventArgs> DownloadProgress;

        /// <summary>
        /// Событие изменения параметров загрузки.
        /// </summary>
        [Description("Событие изменения параметров загрузки.")]
        public event EventHandler<DownloadParamsChangedEventArgs> DownloadParamsChanged;

        /// <summary>
        /// Событие об окончании загрузки обновления.
        /// </summary>
        [Description("Событие об окончании загрузки обновления.")]
        public event EventHandler<DownloadCompletedEventArgs> DownloadFinished;

        /// <summary>
        /// Событие о начале обновления БД.
        /// </summary>
        [Description("Событие о начале обновления БД.")]
        public event EventHandler<UpdateDbEventArgs> UpdateDbStarted;

        /// <summary>
        /// Событие прогресса обновления БД.
        /// </summary>
        [Description("Событие прогресса обновления БД.")]
        public event EventHandler<UpdateDbProgressEventArgs> UpdateDbProgress;

        /// <summary>
        /// Событие об окончании обновления БД.
        /// </summary>
        [Description("Событие об окончании обновления БД.")]
        public event EventHandler<UpdateDbCompletedEventArgs> UpdateDbFinished;

        /// <summary>
        /// Событие о начале загрузки обновления.
        /// </summary>
        [Description("Событие о начале загрузки обновления.")]
        public event EventHandler<UploadEventArgs> UploadStarted;

        /// <summary>
        /// Событие прогресса загрузки обновления.
        /// </summary>
        [Description("Событие прогресса загрузки обновления.")]
        public event EventHandler<UploadProgressEventArgs> UploadProgress;

        /// <summary>
        /// Событие об окончании загрузки обновления.
        /// </summary>
        [Description("Событие об окончании загрузки обновления.")]
        public event EventHandler<UploadCompletedEventArgs> UploadFinished;

        /// <summary>
        /// Событие о начале обновления.
        /// </summary>
        [Description("Событие о начале обновления.")]
        public event EventHandler<UpdateEventArgs> UpdateStarted;

        /// <summary>
        /// Событие об окончании обновления.
        /// </summary>
        [Description("Событие об окончании обновления.")]
        public event EventHandler<UpdateCompletedEventArgs> UpdateFinished;

        /// <summary>
        /// Событие запуска модуля обновления.
        /// </summary>
        [Description("Событие запуска модуля обновления.")]
        public event EventHandler RunReloader;

        #endregion

        #region Properties


        /// <summary>
        /// Администратор обновлений.
        /// </summary>
        [Browsable(true)]
        [Description("Администратор обновлений.")]
        public bool IsAdmin { get; set; }

        /// <summary>
        /// Разрешение на работу с БД (по-умолчанию: true).
        /// </summary>
        [Browsable(true)]
        [Description("Разрешение на работу с БД (по-умолчанию: true).")]
        public bool DbEnabled
        {
            get { return m_DbEnabled; }
            set
            {
                // Every setter that calls CheckBusy cannot change its setting between the Started
                // and Finished events of an operation; an attempt throws a plain Exception.
                CheckBusy();
                m_DbEnabled = value;
            }
        }

        /// <summary>
        /// Сведения о приложении.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AppInfo AppInfo
        {
            get { return m_AppInfo; }
            set 
            {
                CheckBusy();    
                // Null is rejected because every operation reads AppInfo members such as Name or
                // AppPath, and ToString delegates to it.
                if (value != null)
                    m_AppInfo = value;
                else
                    throw new ArgumentNullException("AppInfo", "Недопустимое значение.");
            }
        }

        /// <summary>
        /// Сведения о БД приложения.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AppDbInfo AppDatabase
        {
            get { return m_AppDatabase; }
            set
            {
                CheckBusy();    
                // Null is rejected because ConnectToServer, Download, UpdateDb and
                // RemoveDbUpdateItems read AppDatabase members without a null check.
                if (value != null)
                    m_AppDatabase = value;
                else
                    throw new ArgumentNullException("AppDatabase", "Недопустимое значение.");
            }
        }

        /// <summary>
        /// Признак занятости процесса.
        /// </summary>
        [Browsable(false)]
        public bool IsBusy
        {
            // Busy while either a blocking operation or the worker runs. In an async call, DoWork
            // runs the blocking method, so both parts are true. The method clears m_IsBusy near
            // its end, but IsBusy stays true until DoWork returns and the worker finishes.
            get { return m_IsBusy || bgWorker.IsBusy; }
            protected set
            {
                // Clearing the flag also asks the worker to cancel. Every operation clears it at
                // its end, so CancelAsync runs on normal completion too, when the loops that poll
                // CancellationPending have already finished. After disposal the worker is left
                // alone.
                m_IsBusy = value;
                if (!m_IsBusy && !this.disposed)
                    bgWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Текущая операция.
        /// </summary>
        [Browsable(false)]
        public UpdateOperation CurrentOperation { get; protected set; }

        /// <summary>
        /// Форма (элемент управления), которая содержит данный компонент (из которой вызывается выполнение фоновой операции).
        /// </summary>
        [Browsable(true)]
        [Description("Форма (элемент управления), которая содержит данный компонент (из которой вызывается выполнение фоновой операции).")]
        public MonoControl ControlOwner
        {
            get { return m_ControlOwner; }
            set
            {
                // ControlOwner, not the component itself, is passed as the sender of every event
                // raised here; it may be null.
                CheckBusy();
                m_ControlOwner = value;
            }
        }

        /// <summary>
        /// Тип источника обновлений.
        /// </summary>
        [Browsable(true)]
        [Description("Тип источника обновлений.")]
        public UpdateSourceType UpdateSourceType
        {
            get { return m_updateSourceType; }
            set
            {
                CheckBusy();    
                // The source type decides what GetConnParams returns, how GetConnParamsName and
                // the source and destination names describe it, and whether Upload is refused
                // while DbEnabled is off.
                m_updateSourceType = value;
            }
        }

        /// <summary>
        /// Параметры подключения к серверу обновлений.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConnectionParams UpdateServer 
        { 
            get { return m_UpdateServer; }
            set
            {
                CheckBusy();    
                m_UpdateServer = value;
            }
        }

        /// <summary>
        /// Параметры подключения к серверу БД с обновлениями.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DbConnectionStringBuilder DbServer
        {
            get { return m_DbServer; }
            set
            {
                CheckBusy();
                m_DbServer = value;
            }
        }

        /// <summary>
        /// Параметры подключения к файл-серверу с обновлениями.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DirectoryInfo FileServer
        {
            get { return m_FileServer; }
            set
            {
                CheckBusy();    
                m_FileServer = value;
            }
        }

        /// <summary>
        /// Вести логгирование.
        /// </summary>
        [Browsable(true)]
        [Description("Вести логгирование.")]
        public bool LoggingOn
        {
            get
            {
                // Without a logger the flag reads false even if it was set true, so UpdateDb and
                // CreateReloaderParams see logging as off.
                if (Logger == null)
                    return false;
                return m_LoggingOn;
            }
            set
            {
                // No CheckBusy here: logging can be switched while an operation runs, because
                // WriteToLog reads the flag at each call.
                m_LoggingOn = value;
            }
        }

        /// <summary>
        /// Логгер обновления.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseLogger Logger
        {
            get { return m_Logger; }
            set
            {
                CheckBusy();
                m_Logger = value;
                // Removing the logger also drops the flag, so LoggingOn must be set again after a
                // new logger is assigned.
                if (m_Logger == null)
                    LoggingOn = false;
            }
        }

        /// <summary>
        /// Рабочая директория.
        /// </summary>
        [Browsable(false)]
        [Description("Рабочая директория.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]        
        public string WorkingDir
        {
            get
            {
                return m_WorkingDir;
            }
            set
            {
                // Empty or null is rejected. A valid value also resets TempDir to a fixed
                // subfolder: WorkingDir '/opt/app' gives TempDir Path.Combine('/opt/app',
                // AppUpdateConstants.TempFolderName). Through the TempDir setter it also produces
                // a new DynamicTempDir and DownloadDir, and that setter's CheckBusy applies here.
                if (!string.IsNullOrEmpty(value))
                {
                    m_WorkingDir = value;
                    TempDir = Path.Combine(value, AppUpdateConstants.TempFolderName);
                }
                else
                {
                    throw new ArgumentException("Недопустимое значение.", "WorkingDir");
                }
            }
        }

        /// <summary>
        /// Путь к временному рабочему каталогу.
        /// </summary>
        [Browsable(false)]
        [Description("Путь к временному рабочему каталогу.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]        
        public string TempDir
        {
            get { return m_TempDir; }
            set
            {
                CheckBusy();                
                // Every assignment, even of the same path, draws a new random DynamicTempDir, so
                // folders named by an earlier assignment are no longer referenced by this
                // instance.
                m_TempDir = value;
                DynamicTempDir = GenerateDynamicTempDir();
                // DownloadDir is a sibling of DynamicTempDir, not a child. TempDir '/tmp' and
                // random name 'k3x9q' give DynamicTempDir '/tmp/k3x9q' and DownloadDir
                // '/tmp/k3x9q_' plus DownloadFolderName. GetDownloadedItems finds earlier download
                // folders by that '*_' plus DownloadFolderName suffix.
                DownloadDir = DynamicTempDir + "_" + AppUpdateConstants.DownloadFolderName;
            }
        }

        /// <summary>
        /// Путь к меняющемуся временному рабочему каталогу.
        /// </summary>
        [Browsable(false)]
        [Description("Путь к меняющемуся временному рабочему каталогу.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DynamicTempDir { get; private set; }

        /// <summary>
        /// Путь к каталогу с файлами обновления.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DownloadDir
        {
            get { return m_UpdateFilesDir; }
            set
            {
                CheckBusy();
                // ApplyParams assigns this directly after WorkingDir and TempDir, overriding the
                // value the TempDir setter derived.
                m_UpdateFilesDir = value;
            }
        }

        /// <summary>
        /// Использовать внешние аккаунты.
        /// При обновлении не создается файл "Account.xml", если нет такого в обновлении,
        /// а используется существующий.
        /// </summary>
        [Browsable(true)]
        [Description("Использовать внешние аккаунты.")]
        public bool UseOutsideAccount
        {
            get { return m_UseOutsideAccount; }
            set
            {
                CheckBusy();    
                // Read only by ControlFileUserAccount, which drops the user account file from an
                // update list when this is on and the application folder already has that file.
                m_UseOutsideAccount = value;
            }
        }

        /// <summary>
        /// Конфигурационный файл обновляемого приложения.
        /// </summary>
        [Browsable(false)]
        public string ConfigFile { get; internal set; }

        /// <summary>
        /// Сжимать файлы при загрузке с сервера обновлений.
        /// </summary>
        [Browsable(true)]
        [Description("Сжимать файлы при загрузке с сервера обновлений.")]
        public bool ZipDownload { get; set; }

        /// <summary>
        /// Режим загрузки файлов обновления.
        /// </summary>
        [Browsable(true)]
        [Description("Режим загрузки файлов обновления.")]
        public TransferMode FileDownloadMode { get; set; }

        /// <summary>
        /// Метаданные обновления.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string UpdateDescriptionMetadata { get; set; }

        /// <summary>
        /// Имя файла метаданных описания обновления.
        /// </summary>
        [Browsable(true)]
        [Description("Имя файла метаданных описания обновления.")]
        public string UpdateDescriptionMetadataFileName { get; set; }

        /// <summary>
        /// Компаратор версий приложения.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IComparer<string> AppVersionComparer;

        /// <summary>
        /// Компаратор версий БД.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IComparer<string> DbVersionComparer;

        /// <summary>
        /// Функция фильтрации версий в списке.
        /// </summary>
        public Action<List<string>> FilterUpdateVersionsCallback;

        /// <summary>
        /// Функция обработки метаданных описания обновления.
        /// </summary>
        public Func<string, List<IDictionary>> ParseUpdateDescriptionMetadataCallback;

        /// <summary>
        /// Параметры доступа пользователей к серверу обновлений.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UpdateCredentials Credentials { get; set; }

        #endregion

        #region Methods&&EventsHandlers

        #region Disposing
                
        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Locking on the instance keeps two concurrent Dispose calls from both passing the
            // disposed check.
            lock (this)
            {
                if (disposed)
                    return;

                // Only on explicit disposal are subscribers and callbacks released and the worker
                // disposed; the raisers then find null delegates and raise nothing.
                if (disposing)
                {
                    // Отписываемся от всех событий
                    ConnectStarted              = null;                    
                    ConnectFinished             = null;
                    CheckUpdatesStarted         = null;
                    CheckUpdatesFinished        = null;
                    DownloadStarted             = null;
                    DownloadProgress            = null;
                    DownloadParamsChanged       = null;
                    DownloadFinished            = null;
                    UpdateDbStarted             = null;
                    UpdateDbProgress            = null;
                    UpdateDbFinished            = null;
                    UploadStarted               = null;
                    UploadProgress              = null;
                    UploadFinished              = null;
                    UpdateStarted               = null;
                    UpdateFinished              = null;
                    // Comparers and callbacks are released together with the event subscribers.
                    AppVersionComparer          = null;
                    DbVersionComparer           = null;
                    FilterUpdateVersionsCallback   = null;
                    ParseUpdateDescriptionMetadataCallback = null;
                    RunReloader                 = null;
                    
                    if (bgWorker != null)
                        bgWorker.Dispose();
                }
                base.Dispose(disposing);
                // Set after base.Dispose and still inside the lock, so a caller waiting on the
                // lock returns at the disposed check.
                disposed = true;
            }
        }

        #endregion        
        #region FireEvent

        /// <summary>
        /// Инициирует событие <see cref="ConnectStarted"/>.
        /// </summary>
        protected void OnConnectToServerStarted(ConnectToServerEventArgs args)
        {
            try
            {
                // Send is the synchronous SynchronizationContext call, so a handler's Cancel on
                // args is visible once this method returns to ConnectToServer. The null check sits
                // inside the lambda, so subscribers are read at dispatch time on the target
                // context.
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (ConnectStarted == null)
                        return;
                    ConnectStarted(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                // Exceptions from a handler or from the dispatch are logged and swallowed, and the
                // operation continues. A handler that throws before setting Cancel therefore does
                // not cancel.
                HandleEventError("ConnectStarted", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="ConnectFinished"/>.
        /// </summary>
        protected void OnConnectToServerFinished(ConnectToServerCompletedEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (ConnectFinished == null)
                        return;
                    ConnectFinished(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("ConnectFinished", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="CheckUpdatesStarted"/>.
        /// </summary>
        protected void OnCheckUpdatesStarted(CheckUpdatesEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (CheckUpdatesStarted == null)
                        return;
                    // CheckUpdatesStarted handlers get args built from AppInfo only; setting
                    // Cancel makes CheckUpdates return Cancelled without contacting the source.
                    CheckUpdatesStarted(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("CheckUpdatesStarted", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="CheckUpdatesFinished"/>.
        /// </summary>
        protected void OnCheckUpdatesFinished(CheckUpdatesCompletedEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (CheckUpdatesFinished == null)
                        return;
                    CheckUpdatesFinished(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("CheckUpdatesFinished", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="DownloadStarted"/>.
        /// </summary>
        protected void OnDownloadStarted(DownloadEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (DownloadStarted == null)
                        return;
                    // Handlers get the version and target directory; Cancel makes Download return
                    // Cancelled before any item is listed or moved.
                    DownloadStarted(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("DownloadStarted", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="DownloadProgress"/>.
        /// </summary>
        protected void OnDownloadProgress(DownloadProgressEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (DownloadProgress == null)
                        return;
                    // Called once per chunk from the download progress handler on the transferring
                    // thread. Each call waits until the handlers have run, so slow handlers slow
                    // the transfer.
                    DownloadProgress(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                // Unlike the other raisers, progress errors go only to debug output, not to
                // WriteToLog, with the file and size figures of the failing chunk; the transfer
                // continues.
                var msg = string.Format("Ошибка при обработке события '{0}'.", "DownloadProgress") + Environment.NewLine;
                msg += string.Format("Имя файла: \"{0}\"", args.FileProgressInfo.FileName) + Environment.NewLine;
                msg += string.Format("Размер данных: {0}", args.FileProgressInfo.DownloadingSize) + Environment.NewLine;
                msg += string.Format("Размер буфера: {0}", args.FileProgressInfo.ChunkReadedBytes) + Environment.NewLine;
                msg += string.Format("Загруженная часть файла: {0}", args.FileProgressInfo.CurrentDownloaded) + Environment.NewLine;
                msg += string.Format("Всего загружено: {0}", args.DownloadedSize) + Environment.NewLine;
                msg += string.Format("Размер всех файлов: \"{0}\"", args.FullSize) + Environment.NewLine;
                msg += err.ToString();
                System.Diagnostics.Debug.WriteLine(msg);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="DownloadParamsChanged"/>.
        /// </summary>
        private void OnDownloadParamsChanged(DownloadParamsChangedEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (DownloadParamsChanged == null)
                        return;
                    DownloadParamsChanged(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("DownloadParamsChanged", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="DownloadFinished"/>.
        /// </summary>
        protected void OnDownloadFinished(DownloadCompletedEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (DownloadFinished == null)
                        return;
                    DownloadFinished(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("DownloadFinished", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="UpdateDbStarted"/>.
        /// </summary>
        protected void OnUpdateDbStarted(UpdateDbEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (UpdateDbStarted == null)
                    return;
                // UpdateDbStarted handlers get the scripts container; Cancel leaves the scripts
                // unexecuted and the code Cancelled.
                UpdateDbStarted(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("UpdateDbStarted", err);
            }         
        }

        /// <summary>
        /// Инициирует событие <see cref="UpdateDbProgress"/>.
        /// </summary>
        protected void OnUpdateDbProgress(UpdateDbProgressEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (UpdateDbProgress == null)
                        return;
                    // Raised once for each executed script from DbUpdater's ScriptExecuted event,
                    // before AppDatabase.ScriptExecutedCallback runs.
                    UpdateDbProgress(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("UpdateDbProgress", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="UpdateDbFinished"/>.
        /// </summary>
        protected void OnUpdateDbFinished(UpdateDbCompletedEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (UpdateDbFinished == null)
                    return;
                UpdateDbFinished(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("UpdateDbFinished", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="UploadStarted"/>.
        /// </summary>
        protected void OnUploadStarted(UploadEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (UploadStarted == null)
                        return;
                    // Cancel from an UploadStarted handler stops Upload before the DbEnabled check
                    // and before any connection is opened.
                    UploadStarted(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("UploadStarted", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="UploadProgress"/>.
        /// </summary>
        protected void OnUploadProgress(UploadProgressEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (UploadProgress == null)
                        return;
                    UploadProgress(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                // Mirrors the download progress error path: details of the failing chunk go to
                // debug output only, and the upload goes on.
                var msg = "Ошибка при обработке события 'UploadProgress'." + Environment.NewLine;
                msg += string.Format("Имя файла: \"{0}\"", args.FileProgressInfo.FileName) + Environment.NewLine;
                msg += string.Format("Размер данных: {0}", args.FileProgressInfo.UploadingSize) + Environment.NewLine;
                msg += string.Format("Размер буфера: {0}", args.FileProgressInfo.ChunkReadedBytes) + Environment.NewLine;
                msg += string.Format("Загруженная часть файла: {0}", args.FileProgressInfo.CurrentUploaded) + Environment.NewLine;
                msg += string.Format("Всего загружено: {0}", args.UploadedSize) + Environment.NewLine;
                msg += string.Format("Размер всех файлов: \"{0}\"", args.FullSize) + Environment.NewLine;
                msg += err.ToString();
                System.Diagnostics.Debug.WriteLine(msg);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="UploadFinished"/>.
        /// </summary>
        protected void OnUploadFinished(UploadCompletedEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (UploadFinished == null)
                    return;
                UploadFinished(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("UploadFinished", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="UpdateStarted"/>.
        /// </summary>
        private void OnUpdateStarted(UpdateEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (UpdateStarted == null)
                        return;
                    // UpdateStarted handlers get the source directory and version; Cancel keeps
                    // the reloader files from being copied and the process from starting.
                    UpdateStarted(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("UpdateStarted", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="UpdateFinished"/>.
        /// </summary>
        private void OnUpdateFinished(UpdateCompletedEventArgs args)
        {
            try
            {
                // A Cancelled result is logged before dispatch, whether a Started handler
                // cancelled or the reloader exited with code zero; other result codes are not
                // logged here.
                if (args.Result != null)
                {
                    switch (args.Result.Code)
                    {
                        case UpdateResultCode.Cancelled:
                            WriteToLog("Обновление отменено.");
                            break;
                        default:
                            break;
                    }
                }
                
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (UpdateFinished == null)
                        return;
                    UpdateFinished(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("UpdateFinished", err);
            }
        }

        /// <summary>
        /// Инициирует событие <see cref="RunReloader"/>.
        /// </summary>
        private void OnRunReloader()
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c =>
                {
                    if (RunReloader == null)
                        return;
                    // RunReloader carries no data. UpdateFrom raises it after the reloader files
                    // are copied and its parameters built, just before the process is created and
                    // started.
                    RunReloader(ControlOwner, EventArgs.Empty);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("RunReloader", err);
            }
        }

        private void HandleEventError(string eventName, Exception err)
        {
            // Writes the event name and full exception text to debug output and to the update log;
            // the log part does nothing while logging is off.
            var msg = string.Format("Ошибка при обработке события '{0}'.", eventName) + Environment.NewLine + err;
            System.Diagnostics.Debug.WriteLine(msg);
            WriteToLog(msg);
        }

        #endregion        
        #region Operations

        /// <summary>
        /// Доступность сервера обновлений в синхронном режиме.
        /// </summary>
        public virtual ConnectResult ConnectToServer()
        {
            // CheckInternalBusy is used rather than CheckBusy because, when this runs from
            // ConnectToServer_DoWork, the worker is already busy and CheckBusy would always throw.
            // Only a second blocking operation is refused.
            CheckInternalBusy();

            // From here until IsBusy is cleared, every setter that calls CheckBusy throws;
            // CurrentOperation tells subscribers which step is running.
            IsBusy                      = true;
            CurrentOperation            = UpdateOperation.Connect;            
            var result                  = new ConnectResult();
            var started                 = new ConnectToServerEventArgs(AppInfo);            
            // The event is sent synchronously, so started.Cancel on the next line already holds
            // the handlers' choice.
            OnConnectToServerStarted(started);
            if (!started.Cancel)
            {
                try
                {
                    // Открываем соединение
                    var connParams = GetConnParams();
                    // GetConnParams throws NotImplementedException for an unknown source type;
                    // that lands in the outer catch and gives code Unknown.
                    WriteToLog(string.Format("Подключение к источнику (серверу) обновлений: \"{0}\".", GetConnParamsName(connParams)));
                    // The connection test is only the construction and disposal of the service
                    // client for the chosen source type and parameters. If neither throws, the
                    // code is OK; no service call is made on the client.
                    using (var svcClient = new UpdateDataService(UpdateSourceType, connParams))
                    {
                        WriteToLog("Подключение установлено.");
                        result.Code = ConnectResultCode.OK;
                    }
                    // Если разрешено обновлять БД, проверим её наличие.
                    // !!!Должны быть права доступа к БД и БДешные роли.!!!
                    // Соединение с БД выполняется 
                    // от лица пользователя, указанного в её строке подключения.
                    if (DbEnabled && !IsAdmin)
                    {
                        // The database check runs only when DB work is allowed and the user is not
                        // yet known to be an admin. Its errors are logged and swallowed, so
                        // result.Code stays OK even when the database cannot be reached.
                        try
                        {
                            WriteToLog(string.Format("Проверка подключения к БД приложения: \"{0}\".", AppDatabase));
                            // A missing connection string or procedure name is reported by
                            // throwing into the inner catch, which only logs it.
                            if (string.IsNullOrEmpty(AppDatabase.ConnectionString))
                                throw new Exception("Не задана строка подключения к БД приложения.");
                            if (string.IsNullOrEmpty(AppDatabase.AdminSPName))
                                throw new Exception("Не задано имя административной хранимой процедуры.");
                            
                            using (var dbWorker = new DbUpdater(AppDatabase.ConnectionString))
                            {
                                WriteToLog("Подключение установлено.");
                                WriteToLog(string.Format("Определение прав пользователя \"{0}\", выполняющего обновление.", AppDatabase.UserName));
                                // An explicit AppDatabase.UserName wins; otherwise the 'User ID'
                                // value of the connection string names the user whose rights are
                                // checked.
                                string userName = AppDatabase.UserName;
                                if (string.IsNullOrEmpty(userName))
                                    userName = (string)dbWorker.ConnectionString["User ID"];
                                bool isAdmin;
                                string dbVersion;
                                // The admin procedure reports whether the user is an update admin
                                // and the database version. A false return is turned into a
                                // 'procedure not found' exception for the inner catch.
                                if (dbWorker.ExecuteAdminSP(AppDatabase.AdminSPName, userName, out isAdmin, out dbVersion))
                                {
                                    // IsAdmin has no busy check, so it is updated during the
                                    // operation. Download and RemoveDbUpdateItems read it later to
                                    // decide whether database scripts are kept or stripped.
                                    IsAdmin = isAdmin;
                                    if (isAdmin)
                                        WriteToLog(string.Format("Пользователь \"{0}\" - администратор обновлений.", userName));
                                    else
                                        WriteToLog(string.Format("Пользователь \"{0}\" - не является администратором обновлений.", userName));

                                    // A version already set by the application takes precedence;
                                    // the reported version fills AppDatabase.Version only when it
                                    // was empty.
                                    if (string.IsNullOrEmpty(AppDatabase.Version))
                                    {
                                        if (!string.IsNullOrEmpty(dbVersion))
                                        {
                                            AppDatabase.Version = dbVersion;
                                            WriteToLog(string.Format("Версия БД - {{{0}}}.", AppDatabase.Version));
                                        }
                                        else
                                        {
                                            WriteToLog("Не удалось определить версию БД.");
                                        }
                                    }
                                    else
                                    {
                                        WriteToLog(string.Format("Версия БД задана приложением - {{{0}}}.", AppDatabase.Version));
                                    }
                                } 
                                else
                                {
                                    var msg = string.Format("Хранимая процедура \"{0}\" в БД \"{1}\" не найдена.", AppDatabase.AdminSPName, AppDatabase);
                                    throw new Exception(msg);
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            if (err.IsConnectionException())                            
                                WriteToLog("Подключение не установлено." + Environment.NewLine + err);                            
                            else                            
                                WriteToLog(err.ToString());
                        }
    
                    }
                }
                catch (Exception err)
                {
                    // Failures of the source connection end here: connection errors and
                    // WebException give code NO, anything else Unknown, and the exception is kept
                    // in result.Error.
                    result.Error = err;
                    if (err.IsConnectionException() || err is System.Net.WebException)
                    {
                        result.Code = ConnectResultCode.NO;
                        WriteToLog("Источник (сервер) обновлений не доступен." + Environment.NewLine + err);
                    }
                    else
                    {
                        result.Code = ConnectResultCode.Unknown;
                        WriteToLog("Подключение не установлено." + Environment.NewLine + err);
                    }
                }
            }
            else
            {
                // Cancelled by a ConnectStarted handler, so no connection is attempted.
                result.Code = ConnectResultCode.Cancelled;
            }

            IsBusy = false;
            // Under the worker, the worker is still busy here, so Finished is left to
            // ConnectToServer_WorkCompleted. When run directly with the worker idle, Finished is
            // raised here and CurrentOperation is reset. Every operation in this class closes by
            // the same rule.
            if (!bgWorker.IsBusy)
            {
                var finished = new ConnectToServerCompletedEventArgs(AppInfo);
                finished.Result = result;
                OnConnectToServerFinished(finished);
                CurrentOperation        = UpdateOperation.None;
            }
            return result;
        }

        /// <summary>
        /// Доступность сервера обновлений в асинхронном режиме.
        /// </summary>
        public virtual void ConnectToServerAsync()
        {
            if (!this.disposed)
            {
                // CheckBusy, unlike the blocking method's guard, also refuses a start while the
                // worker runs, so only one async operation runs on the shared worker at a time.
                CheckBusy();
                // Обеспечиваем обработку запроса только одним экземпляром обработчика.
                bgWorker.DoWork -= ConnectToServer_DoWork;
                bgWorker.DoWork += ConnectToServer_DoWork;
                bgWorker.RunWorkerCompleted -= ConnectToServer_WorkCompleted;
                bgWorker.RunWorkerCompleted += ConnectToServer_WorkCompleted;
                // RunWorkerAsync returns at once; callers receive the ConnectResult only through
                // ConnectFinished.
                bgWorker.RunWorkerAsync();
            }
        }

        private void ConnectToServer_DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork handlers of every operation kind share one worker, so each detaches itself
            // first. Otherwise a later CheckUpdatesAsync or DownloadAsync would also run this
            // connection check.
            bgWorker.DoWork -= ConnectToServer_DoWork;
            e.Result  = ConnectToServer();            
        }

        private void ConnectToServer_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bgWorker.RunWorkerCompleted -= ConnectToServer_WorkCompleted;
            var args = new ConnectToServerCompletedEventArgs(AppInfo);
            // e.Result carries the ConnectResult from DoWork. Finished is raised here and
            // CurrentOperation reset, because the blocking method skipped both while the worker
            // was busy.
            args.Result =(ConnectResult)e.Result;
            OnConnectToServerFinished(args);
            CurrentOperation        = UpdateOperation.None;
        }

        /// <summary>
        /// Проверка обновлений в синхронном режиме.
        /// </summary>
        public virtual CheckUpdatesResult CheckUpdates()
        {
            CheckInternalBusy();

            IsBusy                      = true;
            CurrentOperation            = UpdateOperation.CheckUpdates;
            var result                  = new CheckUpdatesResult();
            var started                 = new CheckUpdatesEventArgs(AppInfo);
            OnCheckUpdatesStarted(started);
            if (!started.Cancel)
            {
                try
                {
                    WriteToLog("Поиск новых версий.");
                    List<string> allVersions;
                    using (var svcClient = new UpdateDataService(UpdateSourceType, GetConnParams()))
                    {
                        // The source returns every published version of the application by name;
                        // an empty list ends with UpdatesNotFound.
                        allVersions = svcClient.GetAvailableUpdateVersions(AppInfo.Name);
                    }
                    
                    if (allVersions.Count > 0)
                    {
                        // Only versions the comparer ranks above the current one are kept. With a
                        // numeric comparer and current '1.1.0', the list ['1.0.2', '1.1.0',
                        // '1.2.0', '2.0.0'] leaves ['1.2.0', '2.0.0'].
                        List<string> versions = allVersions.Where(ver => AppVersionComparer.Compare(ver, AppInfo.Version) > 0).ToList();
                        // A custom callback replaces the default filter, and either one edits the
                        // list in place. The default compares neighbours in the list's current
                        // order, since sorting happens only afterwards.
                        if (FilterUpdateVersionsCallback != null)
                            FilterUpdateVersionsCallback(versions);
                        else
                            FilterUpdateVersions(versions);
                        if (versions.Count > 0)
                        {
                            // Sorted ascending by the same comparer, so versions.Last() below is
                            // the newest candidate and the one whose history is fetched.
                            versions.Sort(AppVersionComparer);
                            result.Versions = versions;
                            result.Code     = CheckUpdatesResultCode.NewVersionRelease;
                            // Builds a single log line with each version in braces after the
                            // prefix, e.g. ' {1.2.0} {2.0.0}'.
                            var versionsFound = "Найдены новые версии:";
                            foreach (var ver in versions)
                            {
                                versionsFound += " {" + ver + "}";
                            }
                            WriteToLog(versionsFound);
                            // Смотрим есть ли история изменений (начиная с текущей версии)
                            using (var svcClient = new UpdateDataService(UpdateSourceType, GetConnParams()))
                            {
                                WriteToLog("Поиск истории изменений.");
                                // History is requested only for the newest version. The source may
                                // return an empty record, so the following check counts it as
                                // found only when it has a file or non-empty text.
                                result.History = svcClient.GetVersionHistory(AppInfo.Name, versions.Last());
                            }
                            // Могла вернуться ссылка на пустую историю
                            if (result.History != null && (result.History.HasFile || !string.IsNullOrEmpty(result.History.Text)))
                                WriteToLog("История изменений найдена.");
                            else
                                WriteToLog("История изменений отсутствует.");
                        }
                        else
                        {
                            // With no newer version, the entry equal to the current version, if
                            // any, is used to compare files. SingleOrDefault throws when two
                            // entries compare equal, and the catch reports that as Error.
                            var currentVersion = allVersions.SingleOrDefault(ver => AppVersionComparer.Compare(ver, AppInfo.Version) == 0);
                            if (currentVersion != null)
                            {
                                result.Versions.Add(currentVersion);

                                // Получение информации об обновлении
                                List<UpdateItemInfo> updateItems;
                                using (var svcClient = new UpdateDataService(UpdateSourceType, GetConnParams()))
                                {
                                    // Metadata takes precedence. Non-empty metadata is parsed by
                                    // the callback into dictionaries, while empty metadata falls
                                    // back to the source's own item list; a null callback is an
                                    // error.
                                    UpdateDescriptionMetadata = svcClient.GetUpdateDescriptionMetadata(AppInfo.Name, currentVersion, UpdateDescriptionMetadataFileName);
                                    if (string.IsNullOrEmpty(UpdateDescriptionMetadata))
                                    {
                                        updateItems = svcClient.GetUpdateItems(AppInfo.Name, currentVersion);
                                    }
                                    else
                                    {
                                        if (ParseUpdateDescriptionMetadataCallback != null)
                                        {
                                            var metadataFiles = ParseUpdateDescriptionMetadataCallback(UpdateDescriptionMetadata);
                                            updateItems = CreateUpdateItemsFromMetadata(metadataFiles);
                                        }
                                        else
                                            throw new Exception("Не задана функция обработки метаданных описания обновления.");
                                    }
                                }
                                // Удаляем обновления БД
                                RemoveDbUpdateItems(updateItems);
                                // Проверку на различие выполняем для файлов приложения. Сравнивать с обновлениями БД не имеет смысла.
                                var appItems = GetAppFiles();
                                // Except relies on UpdateItemInfo equality: entries equal to a
                                // file already in the application folder drop out, leaving files
                                // that are new or differ. Database items were removed just before,
                                // so they never count as changes.
                                var diffItems = updateItems.Except(appItems).ToList();
                                if (diffItems.Count > 0)
                                {
                                    // Same version with differing files: the caller gets the
                                    // differing entries in ChangedFiles.
                                    result.Code         = CheckUpdatesResultCode.FilesChanged;
                                    result.ChangedFiles = diffItems;
                                    WriteToLog("Найдены новые и/или измененные файлы.");
                                }
                                else
                                {
                                    result.Code         = CheckUpdatesResultCode.FilesNotChanged;
                                    WriteToLog("Обновление не требуется.");
                                }
                            }
                            else
                            {
                                result.Code         = CheckUpdatesResultCode.UpdatesNotFound;
                                WriteToLog("Обновления не найдены.");
                            }                            
                        }
                    }
                    else
                    {
                        result.Code             = CheckUpdatesResultCode.UpdatesNotFound;
                        WriteToLog("Обновления не найдены.");
                    }                    
                }
                catch (Exception err)
                {
                    // Any failure, including one from a callback or comparer, is stored in
                    // result.Error; connection failures give NotConnection, all others Error.
                    result.Error            = err;
                    if (err.IsConnectionException())
                    {
                        result.Code         = CheckUpdatesResultCode.NotConnection;
                        WriteToLog("Сервер обновления не доступен." + Environment.NewLine + err);
                    }
                    else
                    {
                        result.Code         = CheckUpdatesResultCode.Error;
                        WriteToLog("Ошибка при поиске новых версий." + Environment.NewLine + err);
                    }
                }
            }
            else
            {
                result.Code         = CheckUpdatesResultCode.Cancelled;
            }
            IsBusy = false;
            if (!bgWorker.IsBusy)
            {
                var finished        = new CheckUpdatesCompletedEventArgs(AppInfo);
                finished.Result     = result;
                OnCheckUpdatesFinished(finished);
                CurrentOperation    = UpdateOperation.None;
            }
            return result;
        }

        /// <summary>
        /// Проверка обновлений в асинхронном режиме.
        /// </summary>
        public virtual void CheckUpdatesAsync()
        {
            if (!this.disposed)
            {
                CheckBusy();
                // Обеспечиваем обработку запроса только одним экземпляром обработчика.
                bgWorker.DoWork             -= CheckUpdates_DoWork;
                bgWorker.DoWork             += CheckUpdates_DoWork;
                bgWorker.RunWorkerCompleted -= CheckUpdates_WorkCompleted;
                bgWorker.RunWorkerCompleted += CheckUpdates_WorkCompleted;
                // The check result reaches callers only through CheckUpdatesFinished, raised by
                // CheckUpdates_WorkCompleted.
                bgWorker.RunWorkerAsync();
            }
        }

        private void CheckUpdates_DoWork(object sender, DoWorkEventArgs e)
        {
            // Detaches itself before the work starts, for the same shared-worker reason as
            // ConnectToServer_DoWork.
            bgWorker.DoWork -= CheckUpdates_DoWork;
            e.Result = CheckUpdates();
        }

        private void CheckUpdates_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bgWorker.RunWorkerCompleted -= CheckUpdates_WorkCompleted;
            var args = new CheckUpdatesCompletedEventArgs(AppInfo);
            // The cast matches the CheckUpdatesResult that CheckUpdates_DoWork stored in e.Result.
            args.Result = (CheckUpdatesResult)e.Result;
            OnCheckUpdatesFinished(args);
            CurrentOperation = UpdateOperation.None;
        }

        /// <summary>
        /// Загрузка обновлений в синхронном режиме.
        /// </summary>
        public virtual DownloadResult Download(string version, string downloadDir)
        {
            // Same guard as the other blocking methods: a second blocking call while one runs
            // throws before any event is raised.
            CheckInternalBusy();

            IsBusy                      = true;
            CurrentOperation            = UpdateOperation.Download;
            var result                  = new DownloadResult();
            result.Version              = version;
            // downloadDir receives newly fetched items; the DownloadDir property receives files
            // kept from earlier downloads.
            var started                 = new DownloadEventArgs(AppInfo, version, downloadDir);
            OnDownloadStarted(started);
            if (!started.Cancel)
            {
                try
                {
                    // GetSourceDataSourceName(false) names the kind of source without its address.
                    WriteToLog(string.Format("Загрузка файлов обновления версии {{{0}}} {1} в каталог \"{2}\".", version, GetSourceDataSourceName(false), downloadDir));
                    // Если разрешена работа с БД, 
                    // сначала получим информацию о файлах обновления, есть ли в них скрипты для БД.
                    using (var svcClient = new UpdateDataService(UpdateSourceType, GetConnParams()))
                    {
                        // Получение информации об обновлении
                        UpdateDescriptionMetadata = svcClient.GetUpdateDescriptionMetadata(AppInfo.Name, version, UpdateDescriptionMetadataFileName);
                        List<UpdateItemInfo> updateItems;
                        if (string.IsNullOrEmpty(UpdateDescriptionMetadata))
                        {
                            updateItems = svcClient.GetUpdateItems(AppInfo.Name, version);
                        }
                        else
                        {
                            if (ParseUpdateDescriptionMetadataCallback != null)
                            {
                                var metadataFiles = ParseUpdateDescriptionMetadataCallback(UpdateDescriptionMetadata);
                                updateItems = CreateUpdateItemsFromMetadata(metadataFiles);
                            }
                            else
                            {
                                throw new Exception("Не задана функция обработки метаданных описания обновления.");
                            }
                        }

                        // Удаляем обновления БД
                        var appItems = GetAppFiles();
                        // Starts from the version's item list and drops entries equal to files
                        // already in the application folder, leaving new or changed items.
                        var updatingItems = updateItems.Except(appItems).ToList();
                        // Then removes database items according to DbEnabled, IsAdmin and the
                        // script container settings.
                        RemoveDbUpdateItems(updatingItems);
                        // Items found in any earlier '*_' plus DownloadFolderName folder under
                        // TempDir, including folders left by other instances.
                        var downloadedItems = GetDownloadedItems();
                        // Для загрузки берем только отсутствующие в источнике
                        var downloadingItems = updatingItems.Except(downloadedItems).ToList();
                        // Пересечение - объекты уже загруженные
                        var alreadyDownloadedItems = downloadedItems.Intersect(updatingItems).ToList();
                        
                        // As each file completes it moves from downloadingFiles to
                        // downloadedFiles; their summed sizes drive the time-left estimate.
                        var downloadedFiles = new List<UpdateItemInfo>();
                        var downloadingFiles = new List<UpdateItemInfo>(downloadingItems);
                        // Перемещаем уже загруженные файлы в текущую папку обновлений
                        if (!Directory.Exists(DownloadDir))
                            Directory.CreateDirectory(DownloadDir);
                        // Reuses earlier downloads: each matched file is moved out of its old
                        // folder into the current DownloadDir under the same relative path, unless
                        // a file already exists there. Directory entries are not moved.
                        foreach (var updateItem in alreadyDownloadedItems.Where(updateItem => updateItem.IsFile))
                        {
                            // GetUpdateItemPath throws when the relative name would leave
                            // DownloadDir, for example one starting with '../'.
                            var itemName = GetUpdateItemPath(DownloadDir, updateItem.RelativeName);
                            var itemDir = Path.GetDirectoryName(itemName);
                            if (!Directory.Exists(itemDir))
                                Directory.CreateDirectory(itemDir);
                            if (!File.Exists(itemName))
                                File.Move(updateItem.Path, itemName);
                        }

                        // Загрузка в синхронном режиме
                        var startTime = DateTime.Now;
                        // downloadedSize counts raw chunk bytes over all files; downloadCancel is
                        // shared by the item loop and the progress handler.
                        long downloadedSize = 0;
                        var downloadCancel = false;
                        // Объем загружаемых файлов (с учетом и без учета сжатия)
                        long allDownloadingFilesSize = 0;
                        // zip starts as ZipDownload and is passed by ref to each item download, so
                        // the client can change it, and later size scaling follows the new value.
                        var zip = ZipDownload;
                        // Скорость загрузки
                        var timer = new Stopwatch();
                        // elapsedBytes counts bytes since the last speed sample; speed is the
                        // smoothed rate reported to handlers and starts at 0.
                        long elapsedBytes = 0;
                        float speed = 0;
                        // Local handler for the client's per-chunk progress. It measures speed,
                        // builds DownloadProgressEventArgs, raises DownloadProgress and turns
                        // handler or worker cancellation into e.Cancel on the next chunk.
                        void OnSvcClientDownloadFileProgress(object sender, DownloadFileProgressEventArgs e)
                        {
                            // Start does nothing on a running Stopwatch, so the timer starts on
                            // the first chunk and again on the first chunk after each Reset.
                            timer.Start();
                            if (downloadCancel)
                            {
                                // Once cancelled, every further chunk is answered with Cancel, so
                                // the client stops the current file.
                                e.Cancel = true;
                            }
                            else
                            {
                                var elapsed = timer.ElapsedMilliseconds / 1000f;
                                var newSpeed = elapsedBytes / elapsed;
                                // Speed is resampled only after half a second. Example: speed 1000
                                // B/s and 800 bytes in 0.5 s give newSpeed 1600; the 60%
                                // difference exceeds 10%, so speed rises by 160 to 1160. A drop
                                // lowers speed by a tenth of itself. While speed is 0, any
                                // positive newSpeed gives an infinite float ratio, so the first
                                // sample sets speed to a tenth of newSpeed.
                                if (elapsed >= 0.5f)
                                {
                                    if ((Math.Abs(speed - newSpeed) * 100) / speed >= 10)
                                    {
                                        if (newSpeed > speed)
                                            speed += newSpeed / 10;
                                        else
                                            speed -= speed / 10;
                                    }
                                    // The sample window restarts; the current chunk is added to
                                    // elapsedBytes further down, so it counts toward the next
                                    // window.
                                    elapsedBytes = 0;
                                    timer.Reset();
                                }

                                var eventArgs = new DownloadProgressEventArgs(e);
                                // The total is computed on the first chunk that finds it zero: the
                                // sum of file sizes to download, divided by CompressionRatio when
                                // zip is set, the same scaling DownloadedSize gets below.
                                if (allDownloadingFilesSize == 0)
                                {
                                    allDownloadingFilesSize = downloadingItems.Where(updateItem => updateItem.IsFile).Sum(updateItem => updateItem.Size);
                                    if (zip)
                                            allDownloadingFilesSize = (long)(allDownloadingFilesSize / CommonConstants.CompressionRatio);
                                }
                                eventArgs.FullSize = allDownloadingFilesSize;
                                eventArgs.AllFilesCount = downloadingItems.Count;
                                // Index of the current file by case-insensitive relative name; -1
                                // when the chunk's file name matches no entry.
                                eventArgs.DownloadingFileIndex = downloadingItems.FindIndex(updateItem => updateItem.RelativeName.Equals(e.FileName, StringComparison.CurrentCultureIgnoreCase));
                                eventArgs.TimeLeave = DateTime.Now - startTime;
                                // Time left extrapolates the pace of finished files: 30 s elapsed,
                                // 20 MB finished and 40 MB still listed give 30 × 40 / 20 = 60 s.
                                // Until a file has finished, TimeLeft is not set.
                                var currentFullSize = downloadedFiles.Where(updateItem => updateItem.IsFile).Sum(updateItem => updateItem.Size);
                                var currentLeft = downloadingFiles.Where(updateItem => updateItem.IsFile).Sum(updateItem => updateItem.Size);
                                if (currentFullSize > 0)
                                    eventArgs.TimeLeft = TimeSpan.FromSeconds((((float)(currentLeft * eventArgs.TimeLeave.TotalSeconds)) / ((float)currentFullSize)));
                                // Chunk bytes are added only after the time estimate, so the
                                // estimate reflects the state before this chunk.
                                downloadedSize += e.ChunkReadedBytes;
                                elapsedBytes += e.ChunkReadedBytes;
                                if (zip)
                                    eventArgs.DownloadedSize = (long)(downloadedSize / CommonConstants.CompressionRatio);
                                else
                                    eventArgs.DownloadedSize = downloadedSize;
                                eventArgs.Speed = speed;
                                OnDownloadProgress(eventArgs);
                                // A handler may set Cancel, and a pending worker cancellation,
                                // e.g. from StopWork, is folded in. The flag takes effect on the
                                // next chunk and before the next item.
                                eventArgs.Cancel = eventArgs.Cancel || bgWorker.CancellationPending;
                                downloadCancel = eventArgs.Cancel;
                            }
                        }

                        // Subscribed for the life of svcClient; the using block disposes the
                        // client with the handler still attached.
                        svcClient.DownloadFileProgress += OnSvcClientDownloadFileProgress;
                        if (downloadingItems.Count > 0)
                        {
                            // Begin and End bracket the item loop; once Begin has succeeded, the
                            // finally calls End even when an item fails or the loop is cancelled.
                            svcClient.UpdateDownloadingBegin(AppInfo.Name, version);
                            try
                            {
                                WriteToLog(string.Format("Режим загрузки {0}.", FileDownloadMode));
                                foreach (var updateItem in downloadingItems)
                                {
                                    // Cancellation is checked before each item; an item in
                                    // progress is stopped only through the chunk handler.
                                    downloadCancel = bgWorker.CancellationPending;
                                    if (downloadCancel)
                                    {
                                        result.Code = DownloadResultCode.Cancelled;
                                        break;
                                    }
                                    if (updateItem.IsDirectory)
                                        WriteToLog(string.Format("Создание каталога: \"{0}\"", updateItem.RelativeName));
                                    else if (updateItem.IsFile)
                                        WriteToLog(string.Format("Загрузка файла: \"{0}\"", updateItem.RelativeName));
                                    // The returned path is discarded; the call only checks that
                                    // the item's name stays inside downloadDir and otherwise
                                    // throws into the outer catch.
                                    GetUpdateItemPath(downloadDir, updateItem.RelativeName);
                                    // Fetches one file or creates one directory under downloadDir;
                                    // zip is passed by ref and may be changed by the client.
                                    svcClient.DownloadUpdateItem(AppInfo.Name, version, updateItem, downloadDir, ref zip);
                                    // Only files update the lists and the result. A directory
                                    // entry changes neither Files nor Code, and result.Size holds
                                    // the bytes received so far, scaled when zip is on.
                                    if (updateItem.IsFile)
                                    {
                                        downloadedFiles.Add(updateItem);
                                        downloadingFiles.Remove(updateItem);
                                        result.Files.Add(updateItem.RelativeName);
                                        if (zip)
                                            result.Size = (long)(downloadedSize / CommonConstants.CompressionRatio);
                                        else
                                            result.Size = downloadedSize;
                                        result.Code = DownloadResultCode.OK;
                                    }
                                }
                            }
                            finally
                            {
                                svcClient.UpdateDownloadingEnd(AppInfo.Name, version);
                            }
                            if (downloadCancel)
                                WriteToLog("Загрузка файлов прекращена.");
                            else
                                WriteToLog("Файлы загружены.");
                        }
                        else
                        {
                            // Nothing new to fetch: if earlier downloads cover the version, they
                            // are reported as this download's files with their summed size.
                            // Otherwise the code is NoNewerOrChangedFiles.
                            if (alreadyDownloadedItems.Count > 0)
                            {
                                result.Files.AddRange(alreadyDownloadedItems.Select(updateItem => updateItem.RelativeName));
                                downloadedSize = alreadyDownloadedItems.Where(updateItem => updateItem.IsFile).Sum(updateItem => updateItem.Size);
                                if (zip)
                                    result.Size = (long)(downloadedSize / CommonConstants.CompressionRatio);
                                else
                                    result.Size = downloadedSize;
                                result.Code = DownloadResultCode.OK;
                                WriteToLog("Файлы загружены.");
                            }
                            else
                            {
                                result.Code = DownloadResultCode.NoNewerOrChangedFiles;
                                WriteToLog("Нет новых или измененных файлов.");
                            }
                        }
                        // Когда все файлы загружены, готовим обновление для БД, если оно есть
                        if (DbEnabled && IsAdmin)
                        {
                            // Only an update admin with DB work allowed prepares a database
                            // update. downloadDir is rescanned and the script container is looked
                            // up case-insensitively by AppDatabase.UpdateSourceName: as a file for
                            // Assembly and ZipFile containers, as a directory for Directory and
                            // PartialZip.
                            WriteToLog(string.Format("Поиск обновлений для БД \"{0}\". Текущая версия БД: {1}", AppDatabase.Database(), AppDatabase.Version));
                            var updateSourceItems = UpdateUtils.ScanUpdateDir(downloadDir);
                            UpdateItemInfo updateSourceItem = null;
                            switch (AppDatabase.UpdateSourceType)
                            {
                                case SqlScriptsContainerType.Assembly:
                                case SqlScriptsContainerType.ZipFile:
                                    updateSourceItem = updateSourceItems.FirstOrDefault(uii => uii.IsFile && uii.RelativeName.Equals(AppDatabase.UpdateSourceName, StringComparison.CurrentCultureIgnoreCase));
                                    break;
                                case SqlScriptsContainerType.Directory:
                                case SqlScriptsContainerType.PartialZip:
                                    updateSourceItem = updateSourceItems.FirstOrDefault(uii => uii.IsDirectory && uii.RelativeName.Equals(AppDatabase.UpdateSourceName, StringComparison.CurrentCultureIgnoreCase));
                                    break;
                            }
                            
                            if (updateSourceItem != null)
                            {
                                // The container is opened at the found path with the configured
                                // password and text encoding. All scripts are loaded here so an
                                // empty container can be told apart.
                                var scripts = new SqlScriptsContainer(AppDatabase.UpdateSourceName, AppDatabase.UpdateSourceType, updateSourceItem.Path);
                                scripts.Password = AppDatabase.UpdateSourcePassword;
                                scripts.ScriptTextEncoding = AppDatabase.UpdateScriptTextEncoding;
                                scripts.LoadAllScripts();
                                // With no scripts, result.DbUpdate stays unset; otherwise it holds
                                // an AppDbUpdate whose ScriptsContainer the caller can pass to
                                // UpdateDb.
                                if (scripts.Scripts.Count == 0)
                                {
                                    WriteToLog("Обновления для БД не найдены.");
                                }
                                else
                                {
                                    var updateDb = new AppDbUpdate(AppDatabase);
                                    updateDb.ScriptsContainer = scripts;
                                    result.DbUpdate = updateDb;
                                    WriteToLog("Найдены обновления для БД.");
                                }
                            }
                            else
                            {
                                WriteToLog("Обновления для БД не найдены.");
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    // Any failure, including a name rejected by GetUpdateItemPath, lands here, and
                    // the result keeps the Files and Size already recorded.
                    result.Error = err;
                    if (err.IsConnectionException())
                    {
                        result.Code = DownloadResultCode.NoConnection;
                        WriteToLog("Источник обновления не доступен." + Environment.NewLine + err);
                    }
                    else
                    {
                        result.Code = DownloadResultCode.Error;
                        WriteToLog("Ошибка при загрузке файлов." + Environment.NewLine + err);
                    }
                }
            }
            else
            {
                result.Code = DownloadResultCode.Cancelled;
            }
            IsBusy = false;
            if (!bgWorker.IsBusy)
            {
                var finished = new DownloadCompletedEventArgs(AppInfo);
                finished.Result = result;
                OnDownloadFinished(finished);
                CurrentOperation = UpdateOperation.None;
            }
            return result;
        }

        /// <summary>
        /// Загрузка обновлений в асинхронном режиме.
        /// </summary>
        public virtual void DownloadAsync(string version, string downloadDir)
        {
            if (!this.disposed)
            {
                CheckBusy();
                // Обеспечиваем обработку запроса только одним экземпляром обработчика.
                bgWorker.DoWork -= Download_DoWork;
                bgWorker.DoWork += Download_DoWork;
                bgWorker.RunWorkerCompleted -= Download_WorkCompleted;
                bgWorker.RunWorkerCompleted += Download_WorkCompleted;
                // Arguments travel as an object array, version at index 0 and downloadDir at index
                // 1; Download_DoWork reads them back by the same indexes.
                bgWorker.RunWorkerAsync(new object[]{version, downloadDir});
            }
        }

        private void Download_DoWork(object sender, DoWorkEventArgs e)
        {
            bgWorker.DoWork -= Download_DoWork;
            string version = (string)((object[])e.Argument)[0];
            string downloadDir = (string)((object[])e.Argument)[1];
            e.Result = Download(version, downloadDir);
        }

        private void Download_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bgWorker.RunWorkerCompleted -= Download_WorkCompleted;
            var args = new DownloadCompletedEventArgs(AppInfo);
            args.Result = (DownloadResult)e.Result;
            OnDownloadFinished(args);
            CurrentOperation = UpdateOperation.None;
        }

        /// <summary>
        /// Обновление БД в синхронном режиме.
        /// </summary>
        public virtual UpdateDbResult UpdateDb(SqlScriptsContainer scriptsContainer)
        {
            CheckInternalBusy();
            
            IsBusy                      = true;
            CurrentOperation            = UpdateOperation.UpdateDb;
            var result                  = new UpdateDbResult();
            // With DbEnabled off no Started event is raised; the result is Disabled and Finished
            // still follows.
            if (DbEnabled)
            {
                // The container is put on the result before the Started event, so even a cancelled
                // result names its scripts.
                result.Scripts              = scriptsContainer;
                var started                 = new UpdateDbEventArgs(AppInfo, scriptsContainer);
                OnUpdateDbStarted(started);
                if (!started.Cancel)
                {
                    try
                    {
                        // An empty container gives NoScripts without opening the database.
                        if (scriptsContainer.Scripts.Count > 0)
                        {
                            // Выполняем скрипты БД.
                            using (var dbWorker         = new DbUpdater(AppDatabase.ConnectionString))
                            {
                                // The DbUpdater writes to this worker's logger only when logging
                                // is on and a logger exists.
                                if (LoggingOn)
                                    dbWorker.Logger     = Logger;
                                // Параметры тразакций по умолчанию
                                dbWorker.UseTransaction = AppDatabase.UseTransaction;
                                // Обработчики событий
                                dbWorker.ScriptExecuting += (s, e) =>
                                {
                                    // Before each script, the application's
                                    // ScriptExecutingCallback, if set, gets the event args on the
                                    // thread running the scripts.
                                    if (AppDatabase.ScriptExecutingCallback != null)
                                        AppDatabase.ScriptExecutingCallback(e);
                                };
                                // After each script, UpdateDbProgress is sent first, then the
                                // application's ScriptExecutedCallback runs.
                                dbWorker.ScriptExecuted += (s, e) =>
                                {
                                    OnUpdateDbProgress(new UpdateDbProgressEventArgs(e.Script));
                                    if (AppDatabase.ScriptExecutedCallback != null)
                                        AppDatabase.ScriptExecutedCallback(e);
                                };
                                // The user name follows the same rule as in ConnectToServer:
                                // AppDatabase.UserName, otherwise the connection string's 'User
                                // ID'.
                                string userName = AppDatabase.UserName;
                                if (string.IsNullOrEmpty(userName))
                                    userName = (string)dbWorker.ConnectionString["User ID"];
                                // ExecuteScripts receives the scripts, the admin procedure name,
                                // that user and DbVersionComparer; any failure propagates to the
                                // catch below.
                                dbWorker.ExecuteScripts(scriptsContainer.Scripts, AppDatabase.AdminSPName, userName, DbVersionComparer);
                                WriteToLog("Скрипты обновления БД выполнены.");
                            }
                            // Code is OK once the scripts ran, and it stays OK if deleting the
                            // script folder fails. Only Directory containers are deleted,
                            // recursively.
                            result.Code     = UpdateDbResultCode.OK;
                            // Удаляем временные файлы
                            if (scriptsContainer.ContainerType == SqlScriptsContainerType.Directory)
                            {
                                try
                                {
                                    WriteToLog("Удаляем файлы скриптов после обновления БД.");
                                    Directory.Delete(scriptsContainer.Path, true);
                                }
                                catch (Exception err)
                                {
                                    WriteToLog("Ошибка при удалении файлов скриптов." + Environment.NewLine + err);
                                }
                            }
                        }
                        else
                        {
                            // NoScripts still lets the application's DbUpdatedCallback below run.
                            // That callback gets every file under DownloadDir, and an exception
                            // from it or from listing DownloadDir sets the code to Error even
                            // after the scripts ran.
                            result.Code     = UpdateDbResultCode.NoScripts;
                        }
                        // Вызываем пользовательскую функцию после обновления БД
                        if (AppDatabase.DbUpdatedCallback != null)
                            AppDatabase.DbUpdatedCallback(Directory.GetFiles(DownloadDir, "*.*", SearchOption.AllDirectories));
                    }
                    catch (Exception err)
                    {
                        // A connection failure gives NoConnection, anything else Error;
                        // result.Error keeps the exception.
                        result.Error    = err;
                        if (err.IsConnectionException())
                        {
                            result.Code = UpdateDbResultCode.NoConnection;
                            WriteToLog("БД не доступна." + Environment.NewLine + err);
                        }
                        else
                        {
                            result.Code = UpdateDbResultCode.Error;
                            WriteToLog("Ошибка при обновлении БД." + Environment.NewLine + err);
                        }
                    }
                }
                else
                {
                    result.Code = UpdateDbResultCode.Cancelled;
                }
            }
            else
            {
                result.Code = UpdateDbResultCode.Disabled;
            }
            IsBusy = false;

            // Сразу же вызываем событие
            if (!bgWorker.IsBusy)
            {
                var finished                    = new UpdateDbCompletedEventArgs(AppInfo);
                finished.Result                 = result;
                OnUpdateDbFinished(finished);
                CurrentOperation                = UpdateOperation.None;
            }
            return result;
        }

        /// <summary>
        /// Обновление БД в асинхронном режиме.
        /// </summary>
        public virtual void UpdateDbAsync(SqlScriptsContainer scripts)
        {
            if (!this.disposed)
            {
                CheckBusy();
                // Обеспечиваем обработку запроса только одним экземпляром обработчика.
                bgWorker.DoWork -= UpdateDb_DoWork;
                bgWorker.DoWork += UpdateDb_DoWork;
                bgWorker.RunWorkerCompleted -= UpdateDb_WorkCompleted;
                bgWorker.RunWorkerCompleted += UpdateDb_WorkCompleted;
                // The container is the worker argument, and UpdateDb_DoWork casts it back.
                bgWorker.RunWorkerAsync(scripts);
            }
        }

        private void UpdateDb_DoWork(object sender, DoWorkEventArgs e)
        {
            bgWorker.DoWork -= UpdateDb_DoWork;
            var scripts = (SqlScriptsContainer)e.Argument;
            e.Result = UpdateDb(scripts);
        }

        private void UpdateDb_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bgWorker.RunWorkerCompleted -= UpdateDb_WorkCompleted;
            var args = new UpdateDbCompletedEventArgs(AppInfo);
            args.Result = (UpdateDbResult)e.Result;
            OnUpdateDbFinished(args);
            CurrentOperation = UpdateOperation.None;
        }

        /// <summary>
        /// Загрузка обновлений в синхронном режиме.
        /// </summary>
        public virtual UploadResult Upload(string version, string uploadDir)
        {
            CheckInternalBusy();
            
            IsBusy                      = true;
            CurrentOperation            = UpdateOperation.Upload;
            var result                  = new UploadResult();
            result.Version              = version;
            // Handlers get the version and the directory whose files are added to the upload.
            var started                 = new UploadEventArgs(AppInfo, version, uploadDir);
            OnUploadStarted(started);
            if (!started.Cancel)
            {
                // Если источник (приемник) обновления - БД, и выгрузка в БД запрещена.
                if ((UpdateSourceType == UpdateSourceType.DbServer) 
                    && (!DbEnabled))
                {
                    // A database source cannot be written while DB work is disabled; other source
                    // types upload regardless of DbEnabled.
                    result.Code             = UploadResultCode.Disabled;
                }
                else
                {
                    try
                    {
                        // GetDestinationDataSourceName(true) names the target together with its
                        // address.
                        WriteToLog(string.Format("Загрузка файлов {0}.", GetDestinationDataSourceName(true)));
                        // Открываем соединение
                        using (var svcClient = new UpdateDataService(UpdateSourceType, GetConnParams()))
                        {
                            // The version must exist before items are uploaded: an existing one
                            // has its info refreshed, and a missing one is created.
                            Object id;
                            // Перед загрузкой - проверяем наличие указанной версии приложения.
                            if (svcClient.FindAppVersion(AppInfo.Name, UpdateUtils.ConvertToVersion(version), out id))
                                svcClient.UpdateAppVersionInfo(AppInfo.Name, version);                            
                            else
                                svcClient.CreateAppVersion(AppInfo.Name, version);
                                                        
                            // Вызываем сканирование и формируем список объектов обновлений на выгрузку
                            // Получаем:
                            // - все файлы папки приложения,
                            var appItems = GetAppFiles();
                            // - перечень файлов обновления, загруженных ранее,
                            var downloadedItems = svcClient.GetUpdateItems(AppInfo.Name, version);
                            // из файлов приложения берем те, которых нет среди загруженных ранее
                            var uploadingItems = appItems.Except(downloadedItems).ToList();
                            // The upload list starts as application files not yet on the source,
                            // by UpdateItemInfo equality, with database items removed by
                            // RemoveDbUpdateItems.
                            RemoveDbUpdateItems(uploadingItems);
                            // - новые файлы обновления, которые добавляются в уже созданные ранее (при загрузке) папки.
                            var updateFiles = UpdateUtils.ScanUpdateDir(uploadDir);
                            // Только те файлы, которых нет среди файлов обновления
                            uploadingItems = uploadingItems.Where(uii => !updateFiles.Any(ui => ui.RelativeName.Equals(uii.RelativeName, StringComparison.CurrentCultureIgnoreCase))).ToList();
                            // Files from uploadDir replace application entries with the same
                            // case-insensitive relative name, and all of them are appended. If
                            // neither file is on the source, app 'a.dll' and 'b.dll' plus
                            // uploadDir 'b.dll' and 'c.txt' give app 'a.dll' with uploadDir
                            // 'b.dll' and 'c.txt'.
                            uploadingItems.AddRange(updateFiles);
                            // Sorting by relative name puts each directory before its contents,
                            // since a name sorts before any longer name it prefixes. Afterwards
                            // each entry's Exists flag records whether an entry of that name is
                            // already on the source.
                            uploadingItems = uploadingItems.OrderBy(uii => uii.RelativeName).ToList();
                            // inherit Exists flag form downloaded items
                            foreach (var uii in uploadingItems)
                                uii.Exists = downloadedItems.Any(ui => ui.RelativeName.Equals(uii.RelativeName, StringComparison.CurrentCultureIgnoreCase));
                            // Загрузка в синхронном режиме
                            var uploadedFiles = new List<UpdateItemInfo>();
                            // uploadedFiles and uploadingFiles track completion for the time-left
                            // estimate, as in Download.
                            var uploadingFiles = new List<UpdateItemInfo>(uploadingItems);
                            var startTime = DateTime.Now;
                            long uploadedSize = 0;
                            var uploadCancel = false;
                            // Объем загружаемых файлов (с учетом и без учета сжатия)
                            long allUploadingFilesSize = 0;
                            // The upload reads ZipDownload only to scale its total-size estimate;
                            // zip is not passed to UploadUpdateItem.
                            var zip = ZipDownload;
                            // Скорость загрузки
                            var timer = new Stopwatch();
                            long elapsedBytes = 0;
                            float speed = 0;
                            // Per-chunk handler with the same speed smoothing and time-left
                            // formula as in Download; only the size units differ.
                            svcClient.UploadFileProgress += (sender, e) =>
                            {
                                timer.Start();
                                if (!uploadCancel)
                                {
                                    var elapsed = timer.ElapsedMilliseconds / 1000f;
                                    var newSpeed = elapsedBytes / elapsed;
                                    if (elapsed >= 0.5f)
                                    {
                                        if ((Math.Abs(speed - newSpeed) * 100) / speed >= 10)
                                        {
                                            if (newSpeed > speed)
                                                speed += newSpeed / 10;
                                            else
                                                speed -= speed / 10;
                                        }
                                        elapsedBytes = 0;
                                        timer.Reset();
                                    }

                                    var eventArgs = new UploadProgressEventArgs(e);
                                    if (allUploadingFilesSize == 0)
                                    {
                                        allUploadingFilesSize = uploadingItems.Where(updateItem => updateItem.IsFile).Sum(updateItem => updateItem.Size);
                                        // The total is scaled by CompressionRatio only for
                                        // Streamed transfers with zip on, while UploadedSize below
                                        // is always the raw byte count.
                                        if ((FileDownloadMode == TransferMode.Streamed) && zip)
                                            allUploadingFilesSize = (long)(allUploadingFilesSize / CommonConstants.CompressionRatio);
                                    }
                                    eventArgs.AllFilesCount = uploadingItems.Count;
                                    eventArgs.UploadingFileIndex = uploadingItems.FindIndex(ui => ui.RelativeName.Equals(e.FileName, StringComparison.CurrentCultureIgnoreCase));
                                    eventArgs.TimeLeave = DateTime.Now - startTime;
                                    var currentFullSize = uploadedFiles.Where(updateItem => updateItem.IsFile).Sum(updateItem => updateItem.Size);
                                    var currentLeft = uploadingFiles.Where(updateItem => updateItem.IsFile).Sum(updateItem => updateItem.Size);
                                    if (currentFullSize > 0)
                                        eventArgs.TimeLeft = TimeSpan.FromSeconds((((float)(currentLeft * eventArgs.TimeLeave.TotalSeconds)) / ((float)currentFullSize)));
                                    eventArgs.FullSize = allUploadingFilesSize;
                                    uploadedSize += e.ChunkReadedBytes;
                                    elapsedBytes += e.ChunkReadedBytes;
                                    eventArgs.UploadedSize = uploadedSize;
                                    eventArgs.Speed = speed;
                                    OnUploadProgress(eventArgs);
                                    eventArgs.Cancel = eventArgs.Cancel || bgWorker.CancellationPending;
                                    uploadCancel = eventArgs.Cancel;
                                }
                                else
                                {
                                    // Once cancelled, later chunks are answered with Cancel.
                                    e.Cancel = true;
                                }
                            };
                            if (uploadingItems.Count > 0)
                            {
                                // Begin and End take the version converted by
                                // UpdateUtils.ConvertToVersion, while item uploads take the
                                // version string; End runs in the finally.
                                svcClient.UpdateUploadingBegin(AppInfo.Name, UpdateUtils.ConvertToVersion(version));
                                try
                                {
                                    WriteToLog(string.Format("Режим загрузки {0}.", FileDownloadMode));
                                    foreach (var uii in uploadingItems)
                                    {
                                        // Worker cancellation is read before each item; when set,
                                        // the code becomes Cancelled and the loop stops, leaving
                                        // files already uploaded on the source.
                                        uploadCancel = bgWorker.CancellationPending;
                                        if (!uploadCancel)
                                        {
                                            if (uii.IsDirectory)
                                                WriteToLog(string.Format("Создание каталога: \"{0}\"", uii.RelativeName));
                                            else if (uii.IsFile)
                                                WriteToLog(string.Format("Загрузка файла: \"{0}\"", uii.RelativeName));
                                            svcClient.UploadUpdateItem(AppInfo.Name, version, uii, false, true);
                                            if (uii.IsFile)
                                            {
                                                uploadedFiles.Add(uii);
                                                uploadingFiles.Remove(uii);
                                                result.Files.Add(uii.RelativeName);
                                                // result.Size is the raw byte count so far, and Code
                                                // becomes OK as soon as one file is uploaded.
                                                result.Size = uploadedSize;
                                                result.Code = UploadResultCode.OK;
                                            }
                                        }
                                        else
                                        {
                                            result.Code = UploadResultCode.Cancelled;
                                            break;
                                        }
                                    }
                                }
                                finally
                                {
                                    svcClient.UpdateUploadingEnd(AppInfo.Name, UpdateUtils.ConvertToVersion(version));
                                }
                                if (uploadCancel)
                                    WriteToLog("Загрузка файлов прекращена.");
                                else
                                    WriteToLog("Файлы загружены.");
                            }
                            else
                            {
                                // An empty upload list is reported as NoFiles rather than OK.
                                result.Code = UploadResultCode.NoFiles;
                                WriteToLog("Нет файлов для загрузки.");
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        result.Error = err;
                        if (err.IsConnectionException())
                        {
                            result.Code = UploadResultCode.NoConnection;
                            WriteToLog("Источник обновления не доступен." + Environment.NewLine + err);
                        }
                        else
                        {
                            result.Code = UploadResultCode.Error;
                            WriteToLog("Ошибка при загрузке файлов." + Environment.NewLine + err);
                        }
                    }
                }
            }
            else
            {
                result.Code = UploadResultCode.Cancelled;
            }
            IsBusy = false;
            if (!bgWorker.IsBusy)
            {
                var finished = new UploadCompletedEventArgs(AppInfo);
                finished.Result = result;
                OnUploadFinished(finished);
                CurrentOperation = UpdateOperation.None;
            }
            return result;
        }

        /// <summary>
        /// Загрузка обновлений в асинхронном режиме.
        /// </summary>
        public virtual void UploadAsync(string version, string uploadDir)
        {
            if (!this.disposed)
            {
                CheckBusy();
                // Обеспечиваем обработку запроса только одним экземпляром обработчика.
                bgWorker.DoWork -= Upload_DoWork;
                bgWorker.DoWork += Upload_DoWork;
                bgWorker.RunWorkerCompleted -= Upload_WorkCompleted;
                bgWorker.RunWorkerCompleted += Upload_WorkCompleted;
                // Worker argument order is version, then uploadDir; Upload_DoWork reads them back
                // by index.
                bgWorker.RunWorkerAsync(new object[] { version, uploadDir });
            }
        }

        private void Upload_DoWork(object sender, DoWorkEventArgs e)
        {
            bgWorker.DoWork -= Upload_DoWork;
            string version = (string)((object[])e.Argument)[0];
            string uploadDir = (string)((object[])e.Argument)[1];
            e.Result = Upload(version, uploadDir);
        }

        private void Upload_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bgWorker.RunWorkerCompleted -= Upload_WorkCompleted;
            var args = new UploadCompletedEventArgs(AppInfo);
            args.Result = (UploadResult)e.Result;
            OnUploadFinished(args);
            CurrentOperation = UpdateOperation.None;
        }

        /// <summary>
        /// Запуск модуля обновления в синхронном режиме.
        /// Для проверки обновлений используются пользовательские данные.
        /// </summary>
        public virtual UpdateResult UpdateFrom(string dir, string version)
        {
            // The public form gives the reloader an empty form location and no progress protocol.
            return UpdateFrom(dir, version, new Point(), null);
        }

        internal UpdateResult UpdateFrom(string dir, string version, Point progressFormLocation, List<RichTextBoxItem> progressFormProtocol)
        {
            CheckInternalBusy();
            
            IsBusy                      = true;
            CurrentOperation            = UpdateOperation.Update;
            var result                  = new UpdateResult();
            var started                 = new UpdateEventArgs(AppInfo, dir, version);
            OnUpdateStarted(started);
            if (!started.Cancel)
            {
                Process reload = null;
                try
                {
                    WriteToLog(string.Format("Запуск модуля обновления \"{0}\".", AppUpdateConstants.ReloaderFileName));
                    // DynamicTempDir is created here when missing; GenerateDynamicTempDir only
                    // picks an unused name.
                    if (!Directory.Exists(DynamicTempDir))
                        Directory.CreateDirectory(DynamicTempDir);
                    // Reloader files are copied first from the application folder, then from dir
                    // with overwrite, so copies present in dir win. Files missing from either
                    // folder are skipped.
                    CopyReloaderAssemblyes(AppInfo.AppPath, DynamicTempDir);
                    CopyReloaderAssemblyes(dir, DynamicTempDir);

                    // Parameters are built before RunReloader is raised, so they hold the settings
                    // from before the handlers ran.
                    var param = CreateReloaderParams(version, progressFormLocation, progressFormProtocol);
                    OnRunReloader();
                    // The process runs the copy in DynamicTempDir with that folder as working
                    // directory. UseShellExecute is off, which Process needs for a start under
                    // another user's credentials.
                    reload = new Process
                    {
                      StartInfo =
                      {
                        FileName = Path.Combine(DynamicTempDir, AppUpdateConstants.ReloaderFileName),
                        WorkingDirectory = DynamicTempDir,
                        UseShellExecute = false,
                        WindowStyle = ProcessWindowStyle.Normal
                      }
                    };
                    // Starts the reloader, possibly under another account, and sends it the
                    // parameters over a named pipe. Throws if every start fails or the reloader
                    // does not connect within 30 s.
                    RunReload(param, reload);
                    WriteToLog(string.Format("Id процесса модуля обновления: [{0}].", reload.Id));
                    // Blocks until the reloader exits; under UpdateFromAsync this is the worker
                    // thread.
                    reload.WaitForExit();
                    // Exit code rule: negative is a failure described in reloaderexception.bin,
                    // zero is a cancel, positive is success. A Unix exit code is one byte (-1 arrives
                    // as 255), so its low byte is read as signed.
                    if ((sbyte)reload.ExitCode < 0)
                        ThrowReloaderException();
                    else if (reload.ExitCode == 0)
                        result.Code = UpdateResultCode.Cancelled;
                    else
                        result.Code = UpdateResultCode.OK;
                }
                catch (Exception err)
                {
                    // Any failure, including one rebuilt by ThrowReloaderException from the
                    // reloader's exception file, is stored in the result. A reloader that may
                    // still be running is then killed.
                    result.Code     = UpdateResultCode.Error;
                    result.Error    = err;
                    WriteToLog("Ошибка при запуске модуля обновления." + Environment.NewLine + err);
                    KillReload(reload);
                }
                finally
                {
                    if (reload != null)
                        reload.Dispose();
                }
            }
            else
            {
                result.Code = UpdateResultCode.Cancelled;
            }
            IsBusy = false;
            if (!bgWorker.IsBusy)
            {
                var finished = new UpdateCompletedEventArgs(AppInfo);
                finished.Result = result;
                OnUpdateFinished(finished);
                CurrentOperation = UpdateOperation.None;
            }
            return result;
        }

        private void KillReload(Process reloader)
        {
            if (reloader != null)
            {
                try
                {
                    // The process is looked up again by Id and killed. Reading Id of a Process
                    // that never started throws, and the catch only logs it, so the caller's
                    // original error stays the one reported.
                    using (Process tempProceess = Process.GetProcessById(reloader.Id))
                    {
                        tempProceess.Kill();
                        tempProceess.WaitForExit();
                    }
                }
                catch (Exception err)
                {
                    WriteToLog("Ошибка при убийстве модуля обновления." + Environment.NewLine + err);
                }
            }
        }

        /// <summary>
        /// Запуск модуля обновления в асинхронном режиме.
        /// Для проверки обновлений используются пользовательские данные.
        /// </summary>
        public virtual void UpdateFromAsync(string dir, string version)
        {
            UpdateFromAsync(dir, version, new Point(), null);
        }

        /// <summary>
        /// The async form with location and protocol follows the same disposal and busy rules as
        /// the other Async methods.
        /// </summary>
        public virtual void UpdateFromAsync(string dir, string version, Point progressFormLocation, List<RichTextBoxItem> progressFormProtocol)
        {
            if (!this.disposed)
            {
                CheckBusy();
                bgWorker.DoWork -= UpdateFrom_DoWork;
                bgWorker.DoWork += UpdateFrom_DoWork;
                bgWorker.RunWorkerCompleted -= UpdateFrom_WorkCompleted;
                bgWorker.RunWorkerCompleted += UpdateFrom_WorkCompleted;
                // Argument order is dir, version, form location and protocol; UpdateFrom_DoWork
                // unboxes the Point and casts the list by the same indexes.
                bgWorker.RunWorkerAsync(new object[] { dir, version, progressFormLocation, progressFormProtocol });
            }
        }

        private void UpdateFrom_DoWork(object sender, DoWorkEventArgs e)
        {
            bgWorker.DoWork -= UpdateFrom_DoWork;
            string dir = (string)((object[])e.Argument)[0];
            string version = (string)((object[])e.Argument)[1];
            Point progressFormLocation = (Point)((object[])e.Argument)[2];
            List<RichTextBoxItem> progressFormProtocol = (List<RichTextBoxItem>)((object[])e.Argument)[3];
            e.Result = UpdateFrom(dir, version, progressFormLocation, progressFormProtocol);
        }

        private void UpdateFrom_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bgWorker.RunWorkerCompleted -= UpdateFrom_WorkCompleted;
            var args = new UpdateCompletedEventArgs(AppInfo);
            args.Result = (UpdateResult)e.Result;
            OnUpdateFinished(args);
            CurrentOperation = UpdateOperation.None;
        }

        /// <summary>
        /// Применяет параметры обновления.
        /// </summary>
        public void ApplyParams(UpdateParams updateParams)
        {
            // Does nothing after disposal. While busy, CheckBusy throws before the try, so that
            // exception is not wrapped.
            if (!this.disposed)
            {
                CheckBusy();
                try
                {
                    // IsAdmin, DbEnabled, ConfigFile and the later plain properties take their
                    // values as given, null included. AppInfo, AppDatabase, connection settings,
                    // logger info and credentials are applied only when non-null.
                    IsAdmin = updateParams.IsAdmin;
                    DbEnabled = updateParams.DbEnabled;
                    ConfigFile = updateParams.ConfigFile;
                    // The Clone results are assigned, not the objects held by updateParams.
                    if (updateParams.AppInfo != null)
                        AppInfo = (AppInfo)updateParams.AppInfo.Clone();
                    if (updateParams.AppDatabase != null)
                        AppDatabase = (AppDbInfo)updateParams.AppDatabase.Clone();
                    UpdateSourceType = updateParams.UpdateSourceType;
                    // The connection parameters are cloned through the BaseConnectionParams type
                    // and then cast to ConnectionParams.
                    if (updateParams.ConnectionParams != null)
                        UpdateServer = (ConnectionParams)((BaseConnectionParams)updateParams.ConnectionParams).Clone();
                    if (updateParams.DbConnectionParams != null)
                    {
                        // DbServer is rebuilt key by key from the given pairs.
                        DbServer = new DbConnectionStringBuilder();
                        foreach (KeyValuePair<string, object> kvp in updateParams.DbConnectionParams)
                            DbServer.Add(kvp.Key, kvp.Value);
                    }
                    if (updateParams.DirectoryConnectionParams != null)
                        FileServer = new DirectoryInfo(updateParams.DirectoryConnectionParams.FullName);
                    // Order matters: WorkingDir derives TempDir, and TempDir derives
                    // DynamicTempDir and DownloadDir, so the next three lines overwrite each
                    // derived value with the one from updateParams. An empty WorkingDir throws,
                    // the catch wraps it, and properties set before it keep their new values.
                    WorkingDir = updateParams.WorkingDir;
                    TempDir = updateParams.TempDir;
                    DynamicTempDir = updateParams.DynamicTempDir;
                    DownloadDir = updateParams.UpdateFilesDir;
                    // LoggingOn is set before Logger. When LoggerInfo is null the existing logger
                    // is kept; otherwise the factory builds a new logger from a clone of it.
                    LoggingOn = updateParams.LoggingOn;
                    if (updateParams.LoggerInfo != null)
                        Logger = LoggerFactory.CreateLogger((BaseLoggerInfo)updateParams.LoggerInfo.Clone());
                    UseOutsideAccount = updateParams.UseOutsideAccount;
                    ZipDownload = updateParams.ZipDownload;
                    FileDownloadMode = updateParams.FileDownloadMode;
                    // Comparers are assigned even when null, unlike the callbacks below, which
                    // keep their current values when the parameters hold none.
                    AppVersionComparer = updateParams.AppVersionComparer;
                    DbVersionComparer = updateParams.DbVersionComparer;
                    if (!string.IsNullOrEmpty(updateParams.UpdateDescriptionMetadataFileName))
                        UpdateDescriptionMetadataFileName = updateParams.UpdateDescriptionMetadataFileName;
                    if (updateParams.FilterUpdateVersionsCallback != null)
                        FilterUpdateVersionsCallback = updateParams.FilterUpdateVersionsCallback;
                    if (updateParams.ParseUpdateDescriptionMetadataCallback != null)
                        ParseUpdateDescriptionMetadataCallback = updateParams.ParseUpdateDescriptionMetadataCallback;
                    if (updateParams.Credentials != null)
                        Credentials = (UpdateCredentials)updateParams.Credentials.Clone();
                }
                catch (Exception err)
                {
                    // Any failure inside the block is rethrown wrapped, with the original as inner
                    // exception.
                    throw new Exception("Ошибка при назначении параметров обновления." ,err);
                }
            }
        }

        /// <summary>
        /// Прервать выполнение процесса обновления
        /// </summary>
        public virtual void StopWork()
        {
            // Only clears the busy flag, which asks the worker to cancel. CancellationPending is
            // polled only by the download and upload loops and their progress handlers, so
            // connecting, checking, running DB scripts and waiting for the reloader continue to
            // their end.
            IsBusy = false;
        }

        /// <summary>
        /// Возвращает параметры подключения.
        /// </summary>
        public object GetConnParams()
        {
            // Returns UpdateServer, DbServer or FileServer as an object for the UpdateDataService
            // constructor; an unknown type throws NotImplementedException.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    return UpdateServer;
                case UpdateSourceType.DbServer:
                    return DbServer;
                case UpdateSourceType.FileServer:
                    return FileServer;
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        protected string GetConnParamsName(object connParams)
        {            
            // Display name for the connect log line: ToString for ConnectionParams or
            // DirectoryInfo, 'data source, initial catalog' for a connection string builder, and
            // an empty string for anything else, null included.
            if (connParams is ConnectionParams)
            {
                return connParams.ToString();
            }
            else if (connParams is DbConnectionStringBuilder)
            {
                var csb = (DbConnectionStringBuilder)connParams;
                return string.Format("{0}, {1}", csb["data source"], csb["initial catalog"]);
            }
            else if (connParams is DirectoryInfo)
            {
                return connParams.ToString();
            }
            else
            {
                return "";
            }
        }

        protected string GetSourceDataSourceName(bool withAddress)
        {
            // Source phrase for the download log line; withAddress appends the server, 'data
            // source, initial catalog' or directory.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (withAddress)
                        return string.Format("с сервера обновлений \"{0}\"", UpdateServer);
                    return "с сервера обновлений";
                case UpdateSourceType.DbServer:
                    string ds = string.Format("{0}, {1}", DbServer["data source"], DbServer["initial catalog"]); 
                    if (withAddress)
                        return string.Format("из БД \"{0}\"", ds);
                    return "из БД";
                case UpdateSourceType.FileServer:
                    if (withAddress)
                        return string.Format("из каталога \"{0}\"", FileServer);
                    return "из каталога";
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        protected string GetDestinationDataSourceName(bool withAddress)
        {
            // Destination counterpart used in the upload log line, with the same per-type address
            // parts.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (withAddress)
                        return string.Format("на сервер обновлений \"{0}\"", UpdateServer);
                    return "на сервер обновлений";
                case UpdateSourceType.DbServer:
                    var ds = string.Format("{0}, {1}", DbServer["data source"], DbServer["initial catalog"]);
                    if (withAddress)
                        return string.Format("в БД \"{0}\"", ds);
                    return "в БД";
                case UpdateSourceType.FileServer:
                    if (withAddress)
                        return string.Format("в каталог \"{0}\"", FileServer);
                    return "в каталог";
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Выбросить исключение, если процесс занят.
        /// </summary>
        private void CheckBusy()
        {
            // CheckBusy also counts the worker, so it guards setters and async starts;
            // CheckInternalBusy counts only blocking operations.
            if (IsBusy)
                throw new Exception("Процесс занят. Идет выполнение операции.");
        }

        /// <summary>
        /// Выбросить исключение, если процесс занят.
        /// </summary>
        protected void CheckInternalBusy()
        {
            if (m_IsBusy)
                throw new Exception("Процесс занят. Идет выполнение операции.");
        }

        /// <summary>
        /// Возвращает сведения о файлах приложения.
        /// </summary>
        protected List<UpdateItemInfo> GetAppFiles()
        {
            // Scans the installed application folder into update items, which CheckUpdates,
            // Download and Upload compare against source items with Except.
            return UpdateUtils.ScanUpdateDir(AppInfo.AppPath);
        }

        /// <summary>
        /// Удаляет сведения об обновлении БД из переданного списка объектов обновления
        /// в зависимости от текущих настроек источника обновлений.
        /// </summary>
        protected void RemoveDbUpdateItems(List<UpdateItemInfo> items)
        {
            // Database items are recognised by relative name: the container entry named
            // AppDatabase.UpdateSourceName and anything below it, with a backslash as separator.
            // With the name 'Scripts', both 'Scripts' and 'Scripts\001.sql' match, but
            // 'ScriptsOld\a.sql' does not.
            var baseDir = AppDatabase.UpdateSourceName;
            var baseDirSlash = baseDir + '\\';
            
            // Если обновление БД разрешено И текущий пользователь - администратор обновлений.
            if (DbEnabled && IsAdmin)
            {
                // Обновление целиком - это может быть множество каталогов не задействованных при обновлении БД, не удаляем их вообще.
                // Обновление из каталога - могут быть файлы из списка обновлений из обновления БД, их удаляем из списка обновлений.
                if (AppDatabase.UpdateSourceType == SqlScriptsContainerType.Directory)
                {
                    // Admin with a Directory container: directory entries of the container are
                    // dropped, but its files stay unless already executed. Other container types
                    // are left untouched in this branch.
                    items.RemoveAll(uii => uii.IsDirectory && uii.RelativeName.Equals(baseDir, StringComparison.CurrentCultureIgnoreCase));
                    items.RemoveAll(uii => uii.IsDirectory && uii.RelativeName.StartsWith(baseDirSlash, StringComparison.CurrentCultureIgnoreCase));

                    // Убираем файлы с именами, соответствующими именам выполненных ранее скриптов.
                    using (DbUpdater dbWorker = new DbUpdater(AppDatabase.ConnectionString))
                    {
                        // Opens the application database to get executed scripts. A file
                        // 'Scripts\001.sql' is removed when an executed script's FullName equals
                        // '001.sql', case-insensitively.
                        var scripts = dbWorker.GetExecutedScripts();
                        items.RemoveAll(uii => scripts.Any(script =>
                        {
                            if (!uii.RelativeName.StartsWith(baseDirSlash, StringComparison.CurrentCultureIgnoreCase))
                                return false;
                            var scriptName = uii.RelativeName.Substring(baseDirSlash.Length);
                            return scriptName.Equals(script.FullName, StringComparison.CurrentCultureIgnoreCase);
                        }));
                    }
                }
            }
            else
            {
                // Нужно удалить все объекты для обновления БД
                items.RemoveAll(uii => uii.IsDirectory && uii.RelativeName.Equals(baseDir, StringComparison.CurrentCultureIgnoreCase));
                // Not an admin or DB work off: every entry below the container is removed, files
                // and directories alike, plus the container itself when it is a directory. A
                // container stored as one file with exactly that name stays.
                items.RemoveAll(uii => uii.RelativeName.StartsWith(baseDirSlash, StringComparison.CurrentCultureIgnoreCase));
            }
        }

        /// <summary>
        /// Возвращает сведения о загруженных файлах.
        /// </summary>
        /// <returns>Список объектов обновления.</returns>
        protected List<UpdateItemInfo> GetDownloadedItems()
        {
            var result = new List<UpdateItemInfo>();
            // A missing TempDir means no earlier downloads and gives an empty list.
            if (Directory.Exists(TempDir))
            {
                // При загрузке обновления осуществляется 
                // проверка на наличие промежуточной папки загрузки обновления,
                // в том числе проверяется наличие уже загруженной ранее версии обновления. 
                // При этом загрузка осуществляется только отсутствующих файлов.
                var dirs = Directory.GetDirectories(TempDir, string.Format("*_{0}", AppUpdateConstants.DownloadFolderName));
                // Each folder matching '*_' plus DownloadFolderName, the current DownloadDir
                // included if it exists, is scanned and concatenated. The same relative name in
                // two folders appears twice.
                foreach (var dir in dirs)
                {
                    var items = UpdateUtils.ScanUpdateDir(dir);
                    result.AddRange(items);
                }
            }
            return result;
        }

        private static string GetUpdateItemPath(string baseDir, string relativeName)
        {
            // The base is made absolute with exactly one trailing separator; an empty base means
            // the current directory.
            var root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(Path.Combine(root, relativeName ?? string.Empty));
            // The combined path, also given one trailing separator, must start with the base. With
            // base '/data/dl', 'a/b.dll' passes, while '../x' resolves to '/data/x/' and throws.
            // The separator keeps '/data/dl2' from passing as a child, an absolute name fails, and
            // an empty name resolves to the base itself and passes.
            if (!(fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new Exception(string.Format("Недопустимое имя объекта обновления: \"{0}\".", relativeName));
            return fullPath;
        }

        private string GetTempDirPath()
        {                        
            // Falls back to the system temporary path while TempDir is unset, as in the
            // constructor.
            if (string.IsNullOrEmpty(TempDir))
                return Path.GetTempPath();
            return TempDir;
              
        }

        private string GenerateDynamicTempDir()
        {            
            // Names come from Path.GetRandomFileName without the extension and are redrawn while a
            // directory of that name exists; the directory is not created here.
            string rndDir = Path.Combine(TempDir, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            while (Directory.Exists(rndDir))
            {
              rndDir = Path.Combine(TempDir, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            }
            return rndDir;
        }

        private void RunReload(ReloaderParams parameter, Process reloader)
        {
            var users = new List<UserAccount>();
            
            // Explicit credentials count only when enabled and with a user name; they then give a
            // single account and no profile lookup.
            bool isCredentials = Credentials != null && Credentials.Enabled && !string.IsNullOrEmpty(Credentials.UserName);
            if (isCredentials)
            {
                var uc = new UserAccount();

                var un = Credentials.UserName.Split(new string[3] {"@", "/", "\\"}, StringSplitOptions.RemoveEmptyEntries);
                if (un.Length > 1)
                {
                    if (Credentials.UserName.Contains("@"))
                    {
                        uc.UserName = un[0];
                        uc.Domain = un[1];
                    }
                    else
                    {
                        uc.Domain = un[0];
                        uc.UserName = un[1];
                    }
                }
                else
                {
                    uc.UserName = un[0];
                }
                
                // The password is kept as given; the start below uses it without decryption
                // because userCredentials is true.
                uc.Password = Credentials.UserPassword;
                users.Add(uc);
            }
            else
            {
                try
                {
                    // Without credentials, the accounts come from AppUpdateUtils.GetUserProfiles
                    // for AppInfo and DownloadDir. A failure is logged and leaves the list empty,
                    // so the reloader starts under the current user.
                    users = AppUpdateUtils.GetUserProfiles(AppInfo, DownloadDir);
                }
                catch (Exception ex)
                {
                    WriteToLog("Не удалось прочесть список пользовательских профилей безопасности." + Environment.NewLine + ex);
                }
            }

            // The pipe server exists before the reloader starts, so the reloader can connect as
            // soon as it runs. It is outbound only with one instance, and asynchronous so the
            // connection wait can time out.
            using (NamedPipeServerStream pipeServer = new NamedPipeServerStream(AppUpdateConstants.NamedPipe, PipeDirection.Out, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
            {                
                // The reloader's only command-line argument is the logger description, encoded
                // with Encoding.Default and then base64; Logger must be set at this point.
                reloader.StartInfo.Arguments = Convert.ToBase64String(Encoding.Default.GetBytes(Logger.Info.ToString()));
                RunReload(reloader, users, isCredentials);
                IAsyncResult pipeServerConnectionResult;
                try
                {
                    // The wait that follows lasts 30000 ms. On timeout an exception is thrown with
                    // the reloader already running, and UpdateFrom's catch kills it.
                    pipeServerConnectionResult = pipeServer.BeginWaitForConnection(null, null);
                }
                catch (Exception err)
                {
                    throw new Exception("Ошибка подключения к модулю обновления.", err);
                }
                // 30 секунд ждем подключения "клиента".
                if (pipeServerConnectionResult.AsyncWaitHandle.WaitOne(30000))
                {
                    try
                    {
                        pipeServer.EndWaitForConnection(pipeServerConnectionResult);

                        // Передаем параметры модулю обновления через именованный канал.
                        BinaryFormatter bf = new BinaryFormatter();
                        // The whole parameter object is written with BinaryFormatter, so the
                        // reloader must read it with the same type definitions; the using block
                        // then closes the pipe.
                        bf.Serialize(pipeServer, parameter);
                    }
                    catch (Exception err)
                    {
                        throw new Exception("Ошибка передачи данных модулю обновления.", err);
                    }
                }
                else
                {
                    throw new Exception("Превышено время ожидания запуска модуля обновления.");
                }
            }
        }

        private void RunReload(Process reloader, List<UserAccount> userProfiles, bool userCredentials)
        {
            var errReload = new StringBuilder();
            try
            {
                // Profiles are tried in turn until one start succeeds. The messages of failed
                // attempts are reported only when every profile fails.
                if (userProfiles.Count > 0)
                {
                    foreach (UserAccount userProfile in userProfiles)
                    {
                        try
                        {
                            RunReload(reloader, userProfile, userCredentials);
                            errReload.Clear();
                            break;
                        }
                        catch (Exception err)
                        {
                            errReload.AppendLine(err.Message);
                        }
                    }
                }
                else
                {
                    // An empty list gives one start under the current user; its failure message
                    // reaches the outer catch.
                    RunReload(reloader, (UserAccount)null, userCredentials);
                }
            }
            catch (Exception err)
            {
                errReload.AppendLine(err.Message);
            }
            string errTxt = errReload.ToString();
            // All collected messages, one per line, become a single exception with no inner
            // exception. After a successful start the text is empty and nothing is thrown.
            if (!string.IsNullOrEmpty(errTxt))
                throw new Exception(errTxt);
        }

        private void RunReload(Process reloader, UserAccount userAccount, bool userCredentials)
        {
            var actionName = string.Empty;
            Exception ex    = null;
            try
            {
                if (userAccount != null)
                {
                    // Domain, user name and password stay on StartInfo until the next attempt
                    // overwrites them. The password is decrypted with AdminTools only for accounts
                    // from the profile list, and both kinds pass through
                    // AppUpdateUtils.SecurityPasswordString.
                    reloader.StartInfo.Domain		= userAccount.Domain;
                    reloader.StartInfo.UserName		= userAccount.UserName;
                    reloader.StartInfo.Password		= AppUpdateUtils.SecurityPasswordString(userCredentials ? userAccount.Password : AdminTools.Decrypt(userAccount.Password));
                }
                reloader.Start();
            }
            catch (Exception err)
            {
                // The message names the account when there is one. The full exception is logged in
                // the finally, but the exception thrown upward carries only the message.
                if (userAccount != null)
                    actionName = string.Format("Не удалось запустить модуль обновления от имени пользователя '{0}': {1}", userAccount.UserName, err.Message);
                else
                    actionName = string.Format("Не удалось запустить модуль обновления: {0}", err.Message);
                ex = err;
            }
            finally
            {
                if (!string.IsNullOrEmpty(actionName) && ex != null)
                {
                    WriteToLog(actionName + Environment.NewLine + ex);
                    throw new Exception(actionName);
                }
            }
        }

        private void CopyReloaderAssemblyes(string fromDir, string toDir)
        {
            // The reloader executable, its config and the libraries it loads are copied by name
            // from a fixed list.
            var files = new List<string>
                {
                    AppUpdateConstants.ReloaderFileName,
                    AppUpdateConstants.ReloaderConfigFileName,
                    "ICSharpCode.SharpZipLib.dll",
                    "Allabex.ApplicationUpdate.Mono.dll",
                    "Allabex.WCF.Common.dll",
                    "Allabex.WCF.UpdateService.Client.dll",
                    "Allabex.WCF.UpdateService.Common.dll",
                    "NLog.dll",
                    "Allabex.Core.MonoControls.dll"
                };
            foreach (var sourceName in files)
            {
                var sourceFile = Path.Combine(fromDir, sourceName);
                var destFile = Path.Combine(toDir, sourceName);
                // Missing sources are skipped and existing targets overwritten.
                if (File.Exists(sourceFile))
                    File.Copy(sourceFile, destFile, true);
            }
        }

        private ReloaderParams CreateReloaderParams(string version, Point progressFormLocation, List<RichTextBoxItem> progressFormProtocol)
        {
            // Collects what the reloader needs: application info, server settings, version, the
            // folder with downloaded files, config file, logging flag and the progress form's
            // position and protocol.
            var reloaderParams          = new ReloaderParams(AppInfo);
            reloaderParams.UpdateServer = UpdateServer;
            reloaderParams.UpdateVersion = version;
            reloaderParams.UpdateFilesDir = DownloadDir;
            reloaderParams.UpdateConfigFile = ConfigFile;
            reloaderParams.LoggingOn = LoggingOn;
            reloaderParams.ProgressFormLocation = progressFormLocation;
            reloaderParams.ProgressFormProtocol = progressFormProtocol;
            // Прокидываем сюда аргументы коммандной строки            
            string[] args = Environment.GetCommandLineArgs();
            // Passes on this process's own arguments with the program path stripped. Command line
            // '"/opt/app/app.exe" -x 1' with args[0] '/opt/app/app.exe' loses the opening quote,
            // then the path, then the closing quote, leaving ' -x 1' with its leading space.
            if (args.Length > 1)
            {
                string cl = Environment.CommandLine;
                if (cl.StartsWith("\""))
                        cl = cl.Substring(1);
                if (cl.StartsWith(args[0]))
                {
                    cl = cl.Remove(0, args[0].Length);
                    if (cl.StartsWith("\""))
                        cl = cl.Substring(1);
                    reloaderParams.AppInfo.CommandLineArgs = cl;
                }
                else
                {
                    // When the command line does not begin with args[0], it is passed whole. With
                    // no arguments, CommandLineArgs is not set here.
                    reloaderParams.AppInfo.CommandLineArgs = Environment.CommandLine;
                }
            }
            
            return reloaderParams;
        }

        private void ThrowReloaderException()
        {
          // The reloader's failure is read from 'reloaderexception.bin' in DynamicTempDir and
          // becomes the inner exception when the file exists; otherwise a plain exception is
          // thrown.
          string reloaderExceptionFile = Path.Combine(DynamicTempDir, "reloaderexception.bin");
          if (File.Exists(reloaderExceptionFile))
          {
            Exception exception = new Exception("Ошибка в работе модуля обновления.", ExceptionExtensions.LoadExceptionFrom(reloaderExceptionFile));
            throw exception;
          }
          throw new Exception("Ошибка в работе модуля обновления.");
        }

        protected void WriteToLog(string message)
        {
            try
            {
                // Writes only when logging is on and a logger exists; an exception from the logger
                // reaches the caller.
                if (LoggingOn && (Logger != null))
                    Logger.WriteEntry(message);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal void ControlFileUserAccount(List<UpdateItemInfo> updateFileInfo)
        {
            foreach (UpdateItemInfo updateItem in updateFileInfo)
            {
                // Only the entry named AppUpdateConstants.UserAccountFileName is considered; with
                // UseOutsideAccount off it stays in the list.
                if (!updateItem.RelativeName.Equals(AppUpdateConstants.UserAccountFileName, StringComparison.CurrentCultureIgnoreCase))
                    continue;
                if (UseOutsideAccount)
                {
                    var appFileInfo = UpdateUtils.ScanUpdateDir(AppInfo.AppPath);
                    foreach (UpdateItemInfo updateAppItem in appFileInfo)
                    {
                        if (!updateAppItem.RelativeName.Equals(AppUpdateConstants.UserAccountFileName, StringComparison.CurrentCultureIgnoreCase))
                            continue;
                        // The update entry is removed when the application folder already has the
                        // account file, and the method returns at once, so enumeration never
                        // continues over the changed list.
                        updateFileInfo.Remove(updateItem);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Выполняет фильтрацию списка номеров версий. 
        /// Позволяет оставить только одну главную версию приложения
        /// из тех, что есть в списке.
        /// Главная версия - это старший (2-й справа) член номера версии.
        /// Например: Version list = [(1.0.2), (1.1.0), (1.1.1), (1.2.0), (2.0.0), (3.0.0)].
        /// Результат: 
        /// Все версии начиная со "старшей текущей невключительно": [(2.0.0), (3.0.0)].
        /// </summary>
        /// <param name="list">Список номеров версий приложения.</param>
        protected void FilterUpdateVersions(List<string> list)
        {
            // Lists with fewer than two versions are left as they are.
            if (list.Count >= 2)
            {                
                // How many leading version parts form the base depends on whether the application
                // is an archive.
                var baseIndex = AppInfo.IsArchive ? AppInfo.BaseArchiveVersionParts : AppInfo.BaseAppVersionParts;
                for (int i = 1; i < list.Count; i++)
			    {
                    // Neighbours with the same base version collapse to the later one, and i steps
                    // back so the new pair is compared too. With 2 base parts, ['1.2.0', '1.2.3',
                    // '1.2.5', '2.0.1'] becomes ['1.2.5', '2.0.1']. Each entry must parse as a
                    // Version with two to four numeric parts.
                    if (GetBaseVersion(new Version(list[i]), baseIndex) == GetBaseVersion(new Version(list[i - 1]), baseIndex))                
                    {
                        list.Remove(list[i - 1]);
                        i--;
                    }
			    }
            }
        }

        private Version GetBaseVersion(Version currentVersion, int baseIndex)
        {
            switch (baseIndex)
            {
                case 1:
                    return new Version(string.Format("{0}.0.0.0", currentVersion.Major));
                case 2:
                    return new Version(string.Format("{0}.{1}.0.0", currentVersion.Major, currentVersion.Minor));
                case 3:
                    return new Version(string.Format("{0}.{1}.{2}.0", currentVersion.Major, currentVersion.Minor, currentVersion.Build));
                default:
                    return currentVersion;
            }            
        }

        private List<IDictionary> ExtractUpdateItems(string updateDescriptionMetadata)
        {
            return null;
        }

        protected List<UpdateItemInfo> CreateUpdateItemsFromMetadata(List<IDictionary> metadataFiles)
        {
            var result = new List<UpdateItemInfo>();
            // Each dictionary must hold 'RelativeName' as a string, 'Size' as a boxed long
            // (unboxing another numeric type throws InvalidCastException) and 'Checksum'. Every
            // item becomes an existing external file, never a directory.
            foreach (var metadataFile in metadataFiles)
            {
                var uii = new UpdateItemInfo();
                uii.IsFile = true;
                uii.Exists = true;
                uii.IsExternal = true;
                uii.RelativeName = (string)metadataFile["RelativeName"];
                uii.Size = (long)metadataFile["Size"];
                uii.Checksum = (string)metadataFile["Checksum"];
                result.Add(uii);
            }
            return result;
        }

        #endregion
        #region Overriden functions

        public override string ToString()
        {
            // Describes the worker by its application; AppInfo cannot be null here because its
            // setter rejects null and ApplyParams assigns only non-null values.
            return AppInfo.ToString();
        }
        #endregion
        
        #endregion

    }

}
