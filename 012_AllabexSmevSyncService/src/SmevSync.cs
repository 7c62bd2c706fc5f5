/*
 * Sets up the service's process-wide state and startup. Init reads the database connection and an
 * optional application-server URL from the config file, then builds the platform
 * ApplicationContext and settings. It then wires the Unity container, presenters, data access and
 * tasks. InitLogger creates the Main log file and stores it into the platform Loggers class by
 * reflection; after that, LogInfo and LogError serialize writes coming from worker threads.
 * RunThreads reads the polling interval and hands it to SmevSyncThreads before enabling and
 * starting the workers, and DisposeThreads tears them down.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Exceptions;
using Allabex.Core.Identifiers;
using Allabex.Core.Images;
using Allabex.Core.Logging;
using Allabex.Core.Logging.NLogLogging;
using Allabex.Core.Tasks;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Meta.DomainControllers.Images;
using Allabex.Meta.DomainControllers.Models;
using Allabex.Meta.DomainModels;
using Allabex.SMU.DomainModels.Models;
using Allabex.SMU.Utils.Extensions;
using Unity;
using Unity.Extension;
using Unity.Resolution;
using ILogger = Allabex.Core.Logging.ILogger;

namespace Allabex.Smev.Sync.Service
{
    /// <summary>
    /// Static members are shared by every instance and thread; ApplicationContext.Current must be
    /// set by Init before FileLoader or any worker touches the database.
    /// </summary>
    public class SmevSync
    {
        /// <summary>
        /// Lower bound in milliseconds for the task interval; RunThreads raises any smaller
        /// configured value to it.
        /// </summary>
        private const int MIN_INTERVAL = 3000;

        /// <summary>
        /// Cached by the FileLoader getter; it stays null after a failed creation, so the next
        /// access tries again.
        /// </summary>
        private static FileLoader m_fileLoader;

        /// <summary>
        /// Set by InitLogger; until then LogInfo and LogError return without doing anything.
        /// </summary>
        private static ILogger _logger;

        /// <summary>
        /// Filled from Loggers.LogDirectory by InitLogger and reported to the event log when the
        /// service starts.
        /// </summary>
        public static string LogDirectory { get; private set; }

        #region logger

        /// <summary>
        /// OnStart calls this only after Init has succeeded, so database failures before this point
        /// can only reach the event log.
        /// </summary>
        public static void InitLogger()
        {
            LogDirectory = Loggers.LogDirectory;

            string logFilePath = Path.Combine(LogDirectory, string.Format("{0}.log", "AllabexSmevSyncService"));
            // Writes AllabexSmevSyncService.log in the platform log directory at Info level and
            // above.
            Loggers.CreateLogger<NLogManager>("Main", logFilePath, LogLevel.Info, 10);
            // Keeps the logger created under the name Main so LogInfo and LogError can write to it
            // directly.
            _logger = Loggers.GetLogger("Main");

            // Stores the same logger into the private main-logger state of Loggers and marks it as
            // already created.
            InitPlatformLogger(_logger);
        }

        internal static void LogInfo(string message)
        {
            // Calls made before InitLogger, and null or empty messages, are silently skipped.
            if (_logger == null || string.IsNullOrEmpty(message))
            {
                return;
            }

            // Locking on the shared logger serializes writes from several worker threads.
            lock (_logger)
            {
                _logger.Info(message);
            }
        }

        internal static void LogError(Exception exception, string message)
        {
            // Calls without an exception are dropped even when a message is given.
            if (_logger == null || exception == null)
            {
                return;
            }

            lock (_logger)
            {
                _logger.Error(message, exception);
            }
        }

        #region init platform logger

        private static void InitPlatformLogger(ILogger logger)
        {
            // Writes the logger into Loggers.m_mainLogger and sets m_loggerCreated to true; if
            // either field is missing, GetPrivateStaticField throws and startup stops.
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            Type loggersType = typeof(Loggers);

            SetPrivateStaticFieldValue(loggersType, "m_mainLogger", logger);
            SetPrivateStaticFieldValue(loggersType, "m_loggerCreated", true);
        }

        private static void SetPrivateStaticFieldValue(Type type, string fieldName, object value)
        {
            FieldInfo field = GetPrivateStaticField(type, fieldName);
            // The target is null because the field is static.
            field.SetValue(null, value);
        }

        private static FieldInfo GetPrivateStaticField(Type type, string fieldName)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ArgumentNullException(nameof(fieldName));
            }

            // Only non-public static fields are searched, so a public or instance field with the
            // same name is not found.
            FieldInfo fieldInfo = type.GetField(fieldName, BindingFlags.Static | BindingFlags.NonPublic);

            if (fieldInfo == null)
            {
                // A missing field stops startup with an exception naming the field and the type.
                throw new Exception("Поле " + fieldName + " не найдено в типе " + type.FullName);
            }

            return fieldInfo;
        }

        #endregion

        #endregion

        /// <summary>
        /// Creates a new modal context on every access, so callers never share one instance.
        /// </summary>
        public static ViewContext ViewContext => new ViewContext
        {
            ViewShowMode = ViewShowMode.Modal
        };

        public static FileLoader FileLoader
        {
            get
            {
                // Built lazily on first use from the connection settings and the UseAppServer flag
                // that Init stores.
                if (m_fileLoader == null)
                {
                    var commandArguments = new CommandArguments(ApplicationContext.Current.ConnectionSettings);
                    bool useAppServer = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer;
                    SimpleImagesListModel imagesListModel =
                        SimpleModelProvider.ResolveModel<SimpleImagesListModel>(new DataSource(ApplicationContext.Current.ConnectionSettings));

                    m_fileLoader = ImagesLoader.GetSafe(
                        commandArguments, 
                        useAppServer, 
                        null, 
                        null, 
                        imagesListModel.Adapter, 
                        out string errorMessage);

                    // On failure the reason goes to the log and null is returned, so callers must
                    // check for null.
                    if (m_fileLoader == null)
                    {
                        LogInfo(errorMessage);
                        return null;
                    }
                }

                return m_fileLoader;
            }
        }

        /// <summary>
        /// Name of the connection-strings entry that both Init and SmevThreadBase.GetDataSource
        /// look up.
        /// </summary>
        public static string DbConnectionStringName => "MsuConnectionString";

        public bool Init()
        {
            // Read before GetConnectionSettings is called; without the AppServiceUrl entry,
            // SmevSyncDb.ServiceUrl is left unchanged.
            if (ConfigurationManager.ConnectionStrings["AppServiceUrl"] != null)
                SmevSyncDb.ServiceUrl = ConfigurationManager.ConnectionStrings["AppServiceUrl"].ConnectionString;

            ConnectionSettings connectionSettings = 
                SmevSyncDb.GetConnectionSettings(DbConnectionStringName);
            // With no usable connection string, nothing else is initialized and the caller stops
            // the service.
            if (connectionSettings == null)
                return false;

            // Later database access, including FileLoader and SmevThreadBase.SendMessage, reads
            // ApplicationContext.Current, so it is set before anything else.
            ApplicationContext.Current = new DesktopApplicationContext
            {
                ConnectionSettings = connectionSettings,
                LicensingMode = default(LicensingMode)
            };

            // Инициализация настроек платформы
            CustomSettings<SystemSettings, PlatformConfigSection>.Create(null);
            // Copies the connection into the platform settings; UseAppServer is true exactly when
            // ServiceUrl is non-empty, so an empty URL gives false.
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server = connectionSettings.Server;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase = connectionSettings.DataBase;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName = connectionSettings.UserName;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.Password = connectionSettings.Password;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.AppServer = connectionSettings.ServiceUrl;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer = !string.IsNullOrEmpty(connectionSettings.ServiceUrl);

            // Runs last, once ApplicationContext and the platform settings hold the connection.
            InitPlatform();
            return true;
        }

        // Инициализация платформы
        private void InitPlatform()
        {
            // The container stays local and is reachable afterwards only through the factory
            // lambdas registered below.
            var container = new UnityContainer()
                .AddExtension(new Diagnostic());
            PresenterProvider.RegisterFactories(presenterType => ObjectFactory.CreatePresenter(presenterType, container)
                , presenter => new DesktopPresenterExtender(presenter, container.Resolve<IViewContextFactory>()));
            // Scheduler tasks are loaded and unsupported user tasks removed before the controller
            // assemblies' tasks are registered at the end.
            TaskScheduler.LoadTasks(false);
            TaskScheduler.Instance.RemoveUnsupportedUserTasks();
            Assembly smuDomainControllersAssembly = Assembly.Load("Allabex.SMU.DomainControllers");
            Assembly metaDomainControllersAssmebly = Assembly.Load("Allabex.Meta.DomainControllers");

            // DbAccess implementations are registered under the string names of their
            // DataSourceTypes values, which is the key the factory below resolves by.
            container.RegisterType<DbAccess, Allabex.Core.Data.Client.MSSQL.SqlAccess>(DataSourceTypes.MSSQL.ToString());
            container.RegisterType<DbAccess, Allabex.Core.Chips.SQLite.SqliteAccess>(DataSourceTypes.SqLite.ToString());

            // Entry assembly name, or null if there is none; it is passed as the name parameter to
            // NLogger constructors.
            string logName = Assembly.GetEntryAssembly()?.GetName().Name;

            // The first factory picks the DbAccess for a user context's data source type and
            // passes that user name; the second resolves all registered implementations with an
            // empty user name. The overrides apply only when an NLogger is constructed.
            DataProvider.RegisterDbAccessFactory(dbUserContext =>
                    container.Resolve<DbAccess>(dbUserContext.GetDataSourceType().ToString(), new ParameterOverrides
                    {
                        { "name", logName },
                        { "userName", dbUserContext.GetUserName() }
                    }.OnType<NLogger>())
                , () => container.Resolve<IEnumerable<DbAccess>>(new ParameterOverrides
                    {
                        { "name", logName },
                        { "userName", string.Empty }
                    }.OnType<NLogger>()));
            container.RegisterType<IDocumentEditSchemaModelExtender, DocumentEditSchemaModelExtender>();
            TaskProvider.RegisterTasks(metaDomainControllersAssmebly, smuDomainControllersAssembly);
        }

        public void RunThreads()
        {
            LogInfo("Сервис запущен");

            // Interval in milliseconds from appSettings: for example, 1000 is raised to 3000,
            // while 5000 is kept.
            int? interval = ConfigurationManager.AppSettings["Interval"].To<int>();
            if (interval < MIN_INTERVAL)
            {
                interval = MIN_INTERVAL;
            }

            LogInfo($"Интервал вызова задач: {interval} мсек");

            // The final interval is handed to SmevSyncThreads before the workers are enabled and
            // started.
            SmevSyncThreads.Init(interval.Value);
            SmevSyncThreads.EnabledAll();
            SmevSyncThreads.BeginInvokeAll();
        }

        public void DisposeThreads()
        {
            // Called from OnStop of the Windows service.
            SmevSyncThreads.DisposeAll();
        }
    }
}
