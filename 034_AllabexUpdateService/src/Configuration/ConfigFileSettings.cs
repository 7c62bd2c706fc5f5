/*
 * Reads the update service's settings from a separate configuration file, opened through the
 * ASP.NET web configuration system. Some values (authentication mode, debug flag, the file-watch
 * switch and a fallback file name) come from the application's own root web.config instead. The
 * constructor checks and normalizes the path, loads the file once, keeps its appSettings
 * collection and then starts a FileSystemWatcher. Properties read that kept collection on every
 * call and apply defaults for missing keys, but the file is never reloaded. Edits, deletions or
 * renames are reported only through the Changed event, and Dispose detaches handlers and stops the
 * watcher.
 */
using System;
using System.Linq;
using System.Configuration;
using System.IO;
using System.Web.Configuration;
using System.Data.Common;
using System.Net;
using System.Web.Hosting;
using System.Security.Principal;

namespace Allabex.UpdateService.Configuration
{
    public sealed class ConfigFileSettings: IConfigFileSettings, IDisposable
    {
        /// <summary>
        /// Default file name, resolved through GetConfigFile by the parameterless constructor.
        /// </summary>
        public const string UPDATESERVICE_CONFIG_FILE = "updateservice.config";

        /// <summary>
        /// Loaded once in the constructor; its FilePath appears in the ConfigException messages.
        /// </summary>
        private System.Configuration.Configuration configuration;
        /// <summary>
        /// Every setting property indexes this by key and treats a null element as a missing key.
        /// </summary>
        private KeyValueConfigurationCollection appSettings;
        /// <summary>
        /// The system.web group of the root web.config, not of the service file;
        /// AuthorizationRequired and DebugEnabled read it.
        /// </summary>
        private SystemWebSectionGroup systemWebSettings;
        /// <summary>
        /// Stays null when monitoring is switched off in web.config, which is why Dispose checks
        /// it.
        /// </summary>
        private FileSystemWatcher fileWatcher;

        /// <summary>
        /// Resolves the default name first, so a file missing from the application root can be
        /// replaced by a name from web.config before the path checks below run.
        /// </summary>
        public ConfigFileSettings() : this(GetConfigFile(UPDATESERVICE_CONFIG_FILE)) { }

        private bool disposed = false;

        
        public ConfigFileSettings(string configFile)
        {
            // UNC paths are refused, because the path is always resolved relative to the
            // application's base directory.
            if (string.IsNullOrWhiteSpace(configFile) || configFile.StartsWith(@"\\"))
                throw new ArgumentException("configFile");
            
            // Strips a leading virtual-root marker and separators, e.g. "~/config/svc.config"
            // becomes "config/svc.config" and "~/updateservice.config" becomes
            // "updateservice.config".
            configFile = configFile.TrimStart('~', '\\', '/');
            
            // A path made only of separators, or one naming a directory, leaves no usable file
            // name.
            if (string.IsNullOrWhiteSpace(configFile) || configFile.EndsWith("/"))
                throw new ArgumentException("configFile");

            // Order matters: the file must load before appSettings is taken from it, and the
            // watcher starts last, so a failed load leaves no watcher running.
            this.configuration = GetServiceSettings(configFile);
            this.appSettings = configuration.AppSettings.Settings;
            this.systemWebSettings = GetSystemWebSettings();

            MonitorConfigFile(configFile);
        }

        public event EventHandler<ServiceSettingsChangedEventArgs> Changed;

        private void OnChanged(ServiceSettingsChangedEventArgs args)
        {
            // Copies the delegate to a local, so a handler removed on another thread between the
            // null check and the call cannot cause a null invocation; watcher events arrive on
            // thread-pool threads.
            var handler = Changed;
            if (handler != null)
                handler(this, args);
        }

        #region StorageSettings
        public StorageType StorageType
        {
            get
            {
                KeyValueConfigurationElement storageTypeElement = appSettings["Storage.Type"];

                // A missing key defaults to FileSystem; any value Enum.Parse rejects, including a
                // case mismatch, is rethrown as ConfigException naming the value and the file.
                if (storageTypeElement == null)
                    return StorageType.FileSystem;

                try
                {
                    return (StorageType)Enum.Parse(typeof(StorageType), storageTypeElement.Value);
                }
                catch (Exception error)
                {
                    throw new ConfigException(string.Format("Некорректное значения св-ва Storage.Type=\"{0}\" в файле конфигурации \"{1}\".", storageTypeElement.Value, configuration.FilePath), error);
                }
            }
        }

        public string StorageLocation
        {
            get
            {
                var result = string.Empty;

                KeyValueConfigurationElement storageLocationElement = appSettings["Storage.Location"];
                if (storageLocationElement != null)
                    result = storageLocationElement.Value;


                // A drive separator anywhere or a leading UNC prefix marks the value as absolute,
                // and it is returned unchanged. For example, "D:\Updates" stays as is, "Files"
                // becomes BaseDirectory\Files, and an empty or blank value becomes
                // BaseDirectory\App_Data\UPDATES.
                if (result.Contains(Path.VolumeSeparatorChar) || result.StartsWith(@"\\"))
                    return result;

                return string.IsNullOrWhiteSpace(result) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "UPDATES") : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, result);
            }
        }

        public NetworkCredential StorageCredentials
        {
            get
            {
                // A missing element yields an empty credential rather than an error.
                NetworkCredential storageCredentials = new NetworkCredential();

                KeyValueConfigurationElement storageCredentialsElement = appSettings["Storage.Credentials"];
                if (storageCredentialsElement != null)
                {
                    // The value uses connection-string syntax, e.g. "UserName=u;Password=p"; an
                    // absent key leaves that field empty, and a malformed string makes
                    // DbConnectionStringBuilder throw ArgumentException.
                    DbConnectionStringBuilder credentials = new DbConnectionStringBuilder();
                    credentials.ConnectionString = storageCredentialsElement.Value;

                    if (credentials.ContainsKey("UserName"))
                        storageCredentials.UserName = (string)credentials["UserName"];

                    if (credentials.ContainsKey("Password"))
                        storageCredentials.Password = (string)credentials["Password"];
                }

                return storageCredentials;
            }
        }
        #endregion

        #region AuthorizationSettings
        public bool AuthorizationRequired
        {
            get
            {
                // Any authentication mode other than None in the root web.config counts as
                // required.
                return systemWebSettings.Authentication.Mode != AuthenticationMode.None;
            }
        }

        public bool AuthorizationBasic
        {
            get
            {
                KeyValueConfigurationElement authorizationBasicElement = appSettings["Authorization.Basic"];

                if (authorizationBasicElement == null)
                    return false;

                return IsValueTrue(authorizationBasicElement.Value);
            }
        }

        public NetworkCredential AuthorizationCredentials
        {
            get
            {
                NetworkCredential authorizationCredentials = new NetworkCredential();

                KeyValueConfigurationElement authorizationCredentialsElement = appSettings["Authorization.Credentials"];
                // Unlike StorageCredentials, a missing element here is an error rather than an
                // empty credential.
                if (authorizationCredentialsElement == null)
                    throw new ConfigException(string.Format("Отсутствует св-во Authorization.Credentials в файле конфигурации \"{0}\".", configuration.FilePath));

                DbConnectionStringBuilder credentials = new DbConnectionStringBuilder();
                credentials.ConnectionString = authorizationCredentialsElement.Value;

                if (credentials.ContainsKey("UserName"))
                    authorizationCredentials.UserName = (string)credentials["UserName"];

                if (credentials.ContainsKey("Password"))
                    authorizationCredentials.Password = (string)credentials["Password"];

                return authorizationCredentials;
            }
        }
        #endregion

        #region AdminSettings
        public bool AdminEnabled
        {
            get
            {
                KeyValueConfigurationElement adminEnabled = appSettings["Admin.Enabled"];

                if (adminEnabled == null)
                    return false;

                return IsValueTrue(adminEnabled.Value);
            }
        }

        public NetworkCredential AdminCredentials
        {
            get
            {
                NetworkCredential adminCredentials = new NetworkCredential();

                KeyValueConfigurationElement adminCredentialsElement = appSettings["Admin.Credentials"];
                // Same parsing as AuthorizationCredentials: a missing element throws, and absent
                // keys leave fields empty.
                if (adminCredentialsElement == null)
                    throw new ConfigException(string.Format("Отсутствует св-во Admin.Credentials в файле конфигурации \"{0}\".", configuration.FilePath));

                DbConnectionStringBuilder credentials = new DbConnectionStringBuilder();
                credentials.ConnectionString = adminCredentialsElement.Value;

                if (credentials.ContainsKey("UserName"))
                    adminCredentials.UserName = (string)credentials["UserName"];

                if (credentials.ContainsKey("Password"))
                    adminCredentials.Password = (string)credentials["Password"];

                return adminCredentials;
            }
        }

        public int AdminLoginAttempts
        {
            get
            {
                // The default 3 applies only when the key is absent; a present but non-numeric
                // value yields 0, because TryParse writes 0 to its out argument on failure.
                int value = 3;

                KeyValueConfigurationElement adminLoginAttemptsElement = appSettings["Admin.LoginAttempts"];
                if (adminLoginAttemptsElement == null)
                    return value;

                int.TryParse(adminLoginAttemptsElement.Value, out value);

                return value;
            }
        }

        public int AdminLockPeriod
        {
            get
            {
                // Same pattern: 1 when the key is absent, 0 when it is present but unparsable.
                int value = 1;

                KeyValueConfigurationElement adminLockPeriodElement = appSettings["Admin.LockPeriod"];
                if (adminLockPeriodElement == null)
                    return value;

                int.TryParse(adminLockPeriodElement.Value, out value);

                return value;
            }
        }
        #endregion

        #region WsdlSettings
        public bool WsdlEnabled
        {
            get
            {
                KeyValueConfigurationElement wsdlEnabled = appSettings["Wsdl.Enabled"];

                if (wsdlEnabled == null)
                    return false;

                return IsValueTrue(wsdlEnabled.Value);
            }
        }

        public string WsdlFile
        {
            get
            {
                KeyValueConfigurationElement wsdlFile = appSettings["Wsdl.File"];

                if (wsdlFile == null)
                    return "updateservice.wsdl";

                // Returned as written, with no path resolution, unlike StorageLocation.
                return wsdlFile.Value;
            }
        }
        #endregion

        #region LoggingSettings
        public bool LogHttpRequest
        {
            get
            {
                KeyValueConfigurationElement logHttpRequest = appSettings["Log.HttpRequest"];

                if (logHttpRequest == null)
                    return false;

                return IsValueTrue(logHttpRequest.Value);
            }
        }
        #endregion

        #region DebugSettings
        public bool DebugEnabled
        {
            get
            {
                // Mirrors the compilation debug attribute of the root web.config.
                return systemWebSettings.Compilation.Debug;
            }
        }
        #endregion

        #region UpdateDescriptionSettings
        public bool UpdateDescriptionEnabled
        {
            get
            {
                KeyValueConfigurationElement updateDescriptionEnabled = appSettings["UpdateDescription.Enabled"];

                if (updateDescriptionEnabled == null)
                    return false;

                return IsValueTrue(updateDescriptionEnabled.Value);
            }
        }

        public string UpdateDescriptionFile
        {
            get
            {
                KeyValueConfigurationElement updateDescriptionFile = appSettings["UpdateDescription.File"];

                if (updateDescriptionFile == null)
                    return "~updateDescription.json";

                return updateDescriptionFile.Value;
            }
        }
        #endregion

        /// <summary>
        /// The root web.config key UpdateServiceConfigFile is consulted only when the given file is
        /// absent from the base directory, and the configured name is lowercased. If neither source
        /// gives an existing file, GetServiceSettings later throws ConfigException.
        /// </summary>
        private static string GetConfigFile(string configFile)
        {
            string expectedFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configFile);
            if (!File.Exists(expectedFile))
            {
                System.Configuration.Configuration updateServiceConfig = WebConfigurationManager.OpenWebConfiguration("~/");
                KeyValueConfigurationElement updateServiceConfigFileElement = updateServiceConfig.AppSettings.Settings["UpdateServiceConfigFile"];
                if (updateServiceConfigFileElement != null)
                    configFile = updateServiceConfigFileElement.Value.ToLower();
            }

            return configFile;
        }

        private System.Configuration.Configuration GetServiceSettings(string configFile)
        {
            // Maps a virtual directory onto the physical folder holding the file and names the
            // file as that folder's config file, so the web configuration system opens it like a
            // web.config. For "updateservice.config" the directory is empty, the mapping is the
            // application root "/" over the base directory; for "config/svc.config" it is "/svc"
            // over BaseDirectory\config.
            string directory = Path.GetDirectoryName(configFile);
            string fileName = Path.GetFileName(configFile);
            bool emptyDirectory = string.IsNullOrEmpty(directory);

            string virtualDirectory = emptyDirectory ? "/" : "/" + Path.GetFileNameWithoutExtension(fileName);

            WebConfigurationFileMap fileMap = new WebConfigurationFileMap();
            VirtualDirectoryMapping mapping = new VirtualDirectoryMapping(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, directory), emptyDirectory, fileName);
            fileMap.VirtualDirectories.Add(virtualDirectory, mapping);

            System.Configuration.Configuration result = WebConfigurationManager.OpenMappedWebConfiguration(fileMap, virtualDirectory, HostingEnvironment.SiteName);
            // The mapping opens even when the file is absent, so HasFile is checked to turn
            // absence into a ConfigException.
            if (!result.HasFile)
                throw new ConfigException(string.Format("Файл конфигурации \"{0}\" не найден.", result.FilePath));

            return result;
        }

        private SystemWebSectionGroup GetSystemWebSettings()
        {
            // Opened on each call; the constructor keeps the returned section group for the
            // object's lifetime.
            System.Configuration.Configuration webConfig = WebConfigurationManager.OpenWebConfiguration("~/");
            return (SystemWebSectionGroup)webConfig.GetSectionGroup("system.web");
        }

        private void MonitorConfigFile(string configFile)
        {
            // Monitoring stays on unless the root web.config sets MonitorUpdateServiceConfigFile
            // to a value IsValueTrue rejects.
            bool enableFileWatcher = true;
            System.Configuration.Configuration webConfig = WebConfigurationManager.OpenWebConfiguration("~/");

            KeyValueConfigurationElement monitorUpdateServiceConfigFileElement = webConfig.AppSettings.Settings["MonitorUpdateServiceConfigFile"];
            if (monitorUpdateServiceConfigFileElement != null)
                enableFileWatcher = IsValueTrue(monitorUpdateServiceConfigFileElement.Value);

            if (enableFileWatcher)
            {
                string directory = Path.GetDirectoryName(configFile);
                string fileName = Path.GetFileName(configFile);

                string watchDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, directory);
                // The filter is the exact file name, so only that one file in its folder is
                // watched, and only edits, deletions and renames are subscribed.
                fileWatcher = new FileSystemWatcher(watchDirectory, fileName);
                fileWatcher.Changed += (s, e) => OnConfigFileChanged(e);
                fileWatcher.Deleted += (s, e) => OnConfigFileChanged(e);
                fileWatcher.Renamed += (s, e) => OnConfigFileChanged(e);
                // Events start only from here on, and they are raised on thread-pool threads, not
                // on the thread that built the object.
                fileWatcher.EnableRaisingEvents = true;
            }
        }

        private bool IsValueTrue(string value)
        {
            // Case-insensitive through ToUpper; English and Russian affirmative words and "1"
            // count as true, and anything else, such as "0" or "no", is false.
            value = value.ToUpper();
            return
                value == "TRUE" ||
                value == "ИСТИНА" ||
                value == "YES" ||
                value == "ДА" ||
                value == "ON" ||
                value == "1";
        }

        private void OnConfigFileChanged(FileSystemEventArgs e)
        {
            ServiceSettingsChangeType changeType;
            string what = "";
            // Maps the watcher's change kind to the settings change kind plus a localized verb for
            // the message; any other kind throws on the watcher's thread.
            switch (e.ChangeType)
            {
                case WatcherChangeTypes.Changed:
                    changeType = ServiceSettingsChangeType.ConfigFileChanged;
                    what = "изменен";
                    break;
                case WatcherChangeTypes.Created:
                    changeType = ServiceSettingsChangeType.ConfigFileCreated;
                    what = "создан";
                    break;
                case WatcherChangeTypes.Deleted:
                    changeType = ServiceSettingsChangeType.ConfigFileDeleted;
                    what = "удален";
                    break;
                case WatcherChangeTypes.Renamed:
                    changeType = ServiceSettingsChangeType.ConfigFileRenamed;
                    what = "переименован";
                    break;
                default:
                    throw new NotImplementedException(string.Format("Неизвестное событие {0} изменения файла конфигурации.", e.ChangeType));
            }

            ServiceSettingsChangedEventArgs args = new ServiceSettingsChangedEventArgs();
            args.ChangeType = changeType;
            // e.Name is relative to the watched folder; for a rename it holds the new name.
            args.Message = string.Format("Файл настроек \"{0}\" был {1}.", e.Name, what);

            OnChanged(args);
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            // The unlocked check makes repeated calls cheap, and the second check under the lock
            // stops two threads from both disposing the watcher.
            if (this.disposed)
                return;

            lock (this)
            {
                if (this.disposed)
                    return;


                // Managed members are touched only on an explicit Dispose, since during
                // finalization they may already have been finalized.
                if (disposing)
                {
                    // Clearing the event drops every subscriber, so this object no longer keeps
                    // them reachable.
                    this.Changed = null;

                    if (this.fileWatcher != null)
                        this.fileWatcher.Dispose();
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, and then only marks the object disposed.
        /// </summary>
        ~ConfigFileSettings()
        {
            Dispose(false);
        }
        #endregion
    }
}
