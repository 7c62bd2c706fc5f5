/*
 * Brings up the platform inside a Windows service. MsuServiceApp.Initialize first creates the
 * SmartApplication singleton as MsuServiceApplication, which registers presenters and tasks. It
 * then installs MsuServiceContext, which moves the exe config into the CommonApplicationData
 * folder and makes it the active config. Next it copies connection settings into the platform
 * settings, starts file logging, registers database access and initializes the project class
 * model. Failures are collected in the caller's list instead of being thrown. PlatformLogger uses
 * reflection to set its logger into private static fields of Loggers, so platform code that uses
 * the main logger writes to the same file.
 */
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.Data.Client.MSSQL;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.ModelReference;
using Allabex.Core.Logging;
using Allabex.Core.Tasks;
using Allabex.Meta.DomainControllers.Models;
using Allabex.Meta.DomainModels;
using System;
using System.Collections.Generic;
using System.Reflection;
using Allabex.Core.Chips.SQLite;

namespace Allabex.Smev.Sync.Service.Platform
{
    public static class MsuServiceApp
    {
        /// <summary>
        /// The cast succeeds only after CreateApp has created the singleton as
        /// MsuServiceApplication; any other SmartApplication type makes it throw
        /// InvalidCastException.
        /// </summary>
        public static MsuServiceApplication Application => (MsuServiceApplication)SmartApplication.Instance;

        /// <summary>
        /// The order matters. CreateApp switches the config file before InitSettings reads
        /// connection strings from ConfigurationManager. If the settings fail, the method returns
        /// early and logging, database access and the model are never set up. The caller must pass
        /// a non-null list and check errors.Count afterwards.
        /// </summary>
        public static void Initialize(ref List<string> errors)
        {
            CreateApp();
            InitSettings(ref errors);
            if (errors.Count != 0) return;
            PlatformLogger.Initialize("AllabexSmevSyncService");
            InitDbAccess();
            InitApp(ref errors);
        }

        private static void CreateApp()
        {
            SmartApplication.Create<MsuServiceApplication>();
            Application.Init();
            Application.InitApplicationContext();
        }

        private static void InitSettings(ref List<string> errors)
        {
            // A missing or invalid connection string adds one error and skips all remaining
            // settings, including AppServiceUrl.
            var connectionSettings = ServiceDbHelper.GetConnectionSettings("MsuConnectionString");
            if (connectionSettings == null)            
            {
                errors.Add("Не указана или некорректная строка подключения к БД");
                return;
            }
            // AppServiceUrl is optional; without it, ServiceDbHelper.ServiceUrl is left unchanged.
            var serviceUrl = System.Configuration.ConfigurationManager.ConnectionStrings["AppServiceUrl"];
            if (serviceUrl != null)
            {
                ServiceDbHelper.ServiceUrl = serviceUrl.ConnectionString;
            }
            ApplicationContext.Current.ConnectionSettings = connectionSettings;
            // The platform settings object is created and then filled from the connection
            // settings. UseAppServer is true only when the connection settings carry a non-empty
            // ServiceUrl.
            CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Create();
            CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.Server = connectionSettings.Server;
            CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.DataBase = connectionSettings.DataBase;
            CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.UserName = connectionSettings.UserName;
            CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.Password = connectionSettings.Password;
            CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.AppServer = connectionSettings.ServiceUrl;
            CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.ConnectionTimeout2 = connectionSettings.ConnectionTimeout;
            CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.UseAppServer = !string.IsNullOrEmpty(connectionSettings.ServiceUrl);
            CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.CacheStorageType = Core.Configuration.CacheStorageType.InMemory;
            CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.LoadOnDemandGridRowsLimit = -1;
        }

        /// <summary>
        /// PlatformLogger is already initialized at this point, so the failure is written to the
        /// log file and also recorded in errors; it is not rethrown.
        /// </summary>
        private static void InitApp(ref List<string> errors)
        {
            try
            {
                ProjectClassModel.Initialize(false);
            }
            catch (Exception exception)
            {
                PlatformLogger.LogError(exception, "Ошибка при инициализации объекта комплекса");
                errors.Add("Ошибка при инициализации объекта комплекса");
            }
        }
        
        private static void InitDbAccess()
        {
            DataProvider.RegisterDbAccess<SqlAccess>(true);
            DataProvider.RegisterDbAccess<SqliteAccess>(false);
        }
    }

    /// <summary>
    /// Provides the application context for the Windows service. ApplicationDataPath is always
    /// recomputed from CommonApplicationData.
    /// </summary>
    public class MsuServiceContext : DesktopApplicationContext
    {
        public override ApplicationType ApplicationType => ApplicationType.WindowsService;

        public override bool IsStandardMode => false;

        protected override string DefaultApplicationDataPath => GetApplicationDataPath();

        public override string ApplicationDataPath
        {
            get => GetApplicationDataPath();
            // Assignments are discarded, so the data path cannot be moved away from the
            // CommonApplicationData location.
            set { }
        }

        /// <summary>
        /// Example: with CommonApplicationData at "C:\ProgramData", this gives
        /// "C:\ProgramData\Allabex\MsuService".
        /// </summary>
        public string GetApplicationDataPath()
        {
            var baseDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var subpath = System.IO.Path.Combine("Allabex", "MsuService");
            return System.IO.Path.Combine(baseDataPath, subpath);
        }

        /// <summary>
        /// For example, an entry assembly named "Svc" gives "Svc.exe.config".
        /// </summary>
        private string GetExeConfigurationFileName()
        {
            return EntryAssembly.GetName().Name + ".exe.config";
        }

        private string GetExeConfigurationPath()
        {
            var exeConfigurationFileName = GetExeConfigurationFileName();
            return System.IO.Path.Combine(ApplicationDataPath, exeConfigurationFileName);
        }

        /// <summary>
        /// Called from InitApplicationContext, before InitSettings reads connection strings. It
        /// first makes sure the config file is in the data directory and then passes that path to
        /// ConfigurationTools.SetAppConfigFile.
        /// </summary>
        public void ChangeExeConfiguration()
        {
            var exeConfigurationPath = GetExeConfigurationPath();
            PrepareExeConfiguration(exeConfigurationPath);
            ConfigurationTools.SetAppConfigFile(exeConfigurationPath);
        }

        private string GetStartupExeConfigurationPath()
        {
            var exeConfigurationFileName = GetExeConfigurationFileName();
            return System.IO.Path.Combine(StartupPath, exeConfigurationFileName);
        }

        /// <summary>
        /// This has an effect only on a first run. If the data-directory file already exists,
        /// nothing happens. If the startup file is also missing, nothing happens and the absent
        /// path is used anyway. The file is moved, not copied, so later edits must be made to the
        /// data-directory copy.
        /// </summary>
        private void PrepareExeConfiguration(string exeConfigurationPath)
        {
            if (System.IO.File.Exists(exeConfigurationPath))
            {
                return;
            }
            var exeStartupConfigurationPath = GetStartupExeConfigurationPath();
            if (!System.IO.File.Exists(exeStartupConfigurationPath))
            {
                return;
            }
            Core.Utils.PathHelper.CreateDirectory(System.IO.Path.GetDirectoryName(exeConfigurationPath));
            System.IO.File.Move(exeStartupConfigurationPath, exeConfigurationPath);
        }
    }

    /// <summary>
    /// Holds the platform's "Main" logger. Lock guards both the assignment of _logger and every
    /// write through it.
    /// </summary>
    public static class PlatformLogger
    {
        private static readonly object Lock = new object();

        private static ILogger _logger;

        public static string LogDirectory { get; private set; }

        /// <summary>
        /// Creates the "Main" logger at Error level, writing to the file named after logFileName
        /// with ".log" appended inside Loggers.LogDirectory. For example, "AllabexSmevSyncService"
        /// gives AllabexSmevSyncService.log.
        /// </summary>
        public static void Initialize(string logFileName)
        {
            if (string.IsNullOrWhiteSpace(logFileName))
            {
                throw new ArgumentNullException(nameof(logFileName));
            }
            LogDirectory = Loggers.LogDirectory;
            var logPath = System.IO.Path.Combine(LogDirectory, logFileName + ".log");
            Loggers.CreateLogger("Main", logPath, LogLevel.Error, 10);
            lock (Lock)
            {
                _logger = Loggers.GetLogger("Main");
                InitPlatformLogger(_logger);
            }
        }

        /// <summary>
        /// Sets the private static fields m_mainLogger and m_loggerCreated of Loggers. Platform
        /// code that asks for the main logger then gets this one. If either field is absent,
        /// GetPrivateStaticField throws.
        /// </summary>
        private static void InitPlatformLogger(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            var type = typeof(Loggers);
            SetPrivateStaticFieldValue(type, "m_mainLogger", logger);
            SetPrivateStaticFieldValue(type, "m_loggerCreated", true);
        }

        private static void SetPrivateStaticFieldValue(Type type, string fieldName, object value)
        {
            GetPrivateStaticField(type, fieldName).SetValue(null, value);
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
            // Only static non-public fields are searched. That is why SetValue is given null as
            // the target object.
            const BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic;
            var fieldInfo = type.GetField(fieldName, bindingFlags);
            if (fieldInfo == null)
            {
                throw new Exception($@"Поле {fieldName} не найдено в типе {type.FullName}");
            }
            return fieldInfo;
        }

        /// <summary>
        /// Messages sent before Initialize, and empty messages, are dropped silently.
        /// </summary>
        public static void LogInfo(string message)
        {
            lock (Lock)
            {
                if (_logger == null || string.IsNullOrEmpty(message))
                {
                    return;
                }
                _logger.Info(message);
            }
        }

        /// <summary>
        /// Unlike LogInfo, this passes a null or empty message through; it drops the call only when
        /// there is no logger or no exception.
        /// </summary>
        public static void LogError(Exception exception, string message)
        {
            lock (Lock)
            {
                if (_logger == null || exception == null)
                {
                    return;
                }
                _logger.Error(message, exception);
            }
        }
    }

    /// <summary>
    /// Replaces the UI hooks of SmartApplication with empty bodies, so no help, dialogs,
    /// critical-error display or main form appear in the service.
    /// </summary>
    public sealed class MsuServiceApplication : SmartApplication
    {
        protected override DesktopApplicationContext CreateApplicationContext()
        {
            return new MsuServiceContext();
        }

        protected override void InitHelp()
        {
        }

        protected override void InitStandardDialogs()
        {
        }

        protected override void ShowCriticalError(string message, string caption)
        {
        }

        protected override void RunMainForm<TMainForm>()
        {
        }

        /// <summary>
        /// Stores the new context both on the application and as Core.ApplicationContext.Current,
        /// then switches the config file. InitSettings depends on this having run first.
        /// </summary>
        public void InitApplicationContext()
        {
            var applicationContext = (MsuServiceContext)CreateApplicationContext();
            ApplicationContext = applicationContext;
            Core.ApplicationContext.Current = applicationContext;
            applicationContext.ChangeExeConfiguration();
        }

        /// <summary>
        /// Assembly.Load throws if either assembly cannot be found. Initialize does not catch this,
        /// so such a failure is not added to the errors list.
        /// </summary>
        public void Init()
        {
            RegisterBGHandlers();
            PresenterProvider.RegisterPresenterExtender(presenter => new WinPresenterExtender(presenter));
            OutcomeInfoLifetimeManagerProvider
                .RegisterLifetimeManager<ICloneLifetimeManager, CloneLifetimeManager>();
            OutcomeInfoLifetimeManagerProvider
                .RegisterLifetimeManager<IReferenceLifetimeManager, ReferenceLifetimeManager>();
            var metaControllersAssembly = Assembly.Load("Allabex.Meta.DomainControllers");
            var msuControllersAssembly = Assembly.Load("Allabex.SMU.DomainControllers");
            PresenterProvider.RegisterPresenters(metaControllersAssembly, msuControllersAssembly);
            DocumentEditSchemaModel.RegisterExtender(model => new DocumentEditSchemaModelExtender(model));
            TaskProvider.RegisterTasks(metaControllersAssembly, msuControllersAssembly);
        }
    }
}
