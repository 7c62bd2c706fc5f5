using Allabex.UpdateService;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using System;
using System.IO;
using System.Net;

namespace Allabex.UpdateService.Configuration
{
    /// <summary>
    /// Загрузчик настроек веб-сервиса, записанных в файл конфигурации.
    /// </summary>
    public sealed class ConfigFileSettings : IConfigFileSettings, IDisposable
    {
        private IWebHostEnvironment _environment;
        private ConfigFileConfigurationProvider _appSettings;
        private FileSystemWatcher _fileWatcher;
        private string _configFile;

        /// <summary>
        /// Создает экземпляр загрузчика настроек сервиса из конфигурационного файла.
        /// </summary>
        /// <param name="environment">Окружение, в котором запущен веб-сервис.</param>
        /// <param name="configFilePath">Путь к файлу конфигурации настроек.</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentException"/>
        public ConfigFileSettings(IWebHostEnvironment environment, string configFilePath)
        {
            // Empty paths and paths starting with two backslashes (UNC shares) are rejected before
            // anything is read.
            if (string.IsNullOrWhiteSpace(configFilePath) || configFilePath.StartsWith(@"\\"))
            {
                throw new ArgumentException(nameof(configFilePath));
            }

            // A path ending in "/" names a directory, leaving no file name for the loader or the
            // watcher filter.
            if (string.IsNullOrWhiteSpace(configFilePath) || configFilePath.EndsWith("/")) {
                throw new ArgumentException(nameof(configFilePath));
            }

            _environment = environment ?? throw new ArgumentNullException(nameof(environment));
            _configFile = configFilePath;
            _appSettings = new ConfigFileConfigurationProvider(configFilePath);
            // Loading comes before the watcher starts, so a missing or malformed file makes the
            // constructor throw and no watcher is created.
            _appSettings.Load();
            MonitorConfigFile(configFilePath);
        }

        public event EventHandler<ServiceSettingsChangedEventArgs> Changed;
        private void OnChanged(ServiceSettingsChangedEventArgs args) {
            // ?. reads the delegate once, so Dispose clearing Changed on another thread cannot
            // make this call fail on null.
            Changed?.Invoke(this, args);
        }

        #region Каталог обновлений
        /// <summary>
        /// Получает тип хранилища, где расположены папки с обновлениями.
        /// </summary>
        /// <exception cref="ConfigException"/>
        public StorageType StorageType
        {
            get {
                // A missing key means file system storage. Enum.Parse is case-sensitive and also
                // takes numbers, so "5" parses even if no such member exists; StorageLocation then
                // throws for it.
                if (!_appSettings.TryGet("Storage.Type", out string value)) {
                    return StorageType.FileSystem;
                }

                try
                {
                    return (StorageType)Enum.Parse(typeof(StorageType), value);
                }
                catch (Exception ex) {
                    // Any parse failure is rethrown with the offending value and the file path.
                    throw new ConfigException($@"Некорректное значения св-ва Storage.Type=""{value}"" в файле конфигурации ""{_configFile}"".", ex);
                }
            }
        }

        /// <summary>
        /// Получает месторасположение папки с обновлениями в хранилище (в зависимости от типа хранилища).
        /// </summary>
        /// <remarks>
        /// При использовании файловой системы в качестве хранилища, должен содержать обычный путь относительно корня ASP.Net-приложения (или абсолютный путь),
        /// например: "UPDATES", "App_Data/UPDATES", "UPDATES_SQL", "D:/testServer/UPDATES", "/_deploy/UPDATES".
        /// По умолчанию "App_Data/UPDATES".
        /// Для других типов хранилища выбрасывается исключение.
        /// </remarks>
        public string StorageLocation
        {
            get {
                string location = "";
                if (_appSettings.TryGet("Storage.Location", out string value)) {
                    // A null value is treated like an absent key.
                    location = value ?? "";
                }

                // Re-reads Storage.Type on every call, so a bad type surfaces here as
                // ConfigException.
                switch (StorageType)
                {
                    case StorageType.FileSystem:
                        // A leading "/" is taken as already rooted and returned unchanged.
                        if (location.StartsWith("/"))
                        {
                            return location;
                        }
                        else if (string.IsNullOrWhiteSpace(location))
                        {
                            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "UPDATES");
                        }
                        else
                        {
                            // Relative paths resolve against the application base directory, not
                            // the current directory. Path.Combine returns location itself when it
                            // is rooted, e.g. "D:/testServer/UPDATES" on Windows, while "UPDATES"
                            // under base "C:\app\" gives "C:\app\UPDATES".
                            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, location);
                        }
                }

                // Reached for every storage type other than FileSystem.
                throw new ArgumentException($"Неизвестный тип хранилища: {StorageType}");
            }
        }

        /// <summary>
        /// Получает учетные данные для доступа к каталогу на сетевом ресурсе или веб-ресурсу.
        /// Не используются, если обновления расположены в локальном каталоге или в локальной базе данных.
        /// </summary>
        /// <remarks>
        /// Может использоваться только одна учетная запись для доступа ко всем каталогам с обновлениями.
        /// По умолчанию, будет использована учетная запись, под которой запущен код.
        /// </remarks>
        public NetworkCredential StorageCredentials
        {
            get { 
                // With no Storage.Credentials key, both user name and password stay empty.
                var credential = new NetworkCredential();
                if (_appSettings.TryGet("Storage.Credentials", out string value))
                {
                    // The value uses connection-string syntax, e.g. "UserName=u;Password=p". Key
                    // names match ignoring case, and malformed text makes the setter throw
                    // ArgumentException.
                    var stringBuilder = new System.Data.Common.DbConnectionStringBuilder();
                    stringBuilder.ConnectionString = value;

                    if (stringBuilder.ContainsKey("UserName"))
                    {
                        credential.UserName = (string)stringBuilder["UserName"];
                    }

                    if (stringBuilder.ContainsKey("Password"))
                    {
                        credential.Password = (string)stringBuilder["Password"];
                    }
                }

                return credential;
            }
        }
        #endregion

        #region Интерфейс администратора
        /// <summary>
        /// Получает значение, указывающее, требуется ли аутентификация для доступа к интерфейсу управления каталогом обновлений.
        /// По умолчанию false.
        /// </summary>
        public bool AuthorizationRequired
        {
            get {
                if (!_appSettings.TryGet("Authorization.Required", out string value)) { 
                    return false;
                }

                return IsValueTrue(value);
            }
        }

        /// <summary>
        /// Получает значение, указывающее, используется ли базовая аутентификация при предоставлении доступа к интерфейсу управления каталогом обновлений.
        /// По умолчанию false.
        /// </summary>
        public bool AuthorizationBasic
        {
            get {
                if (!_appSettings.TryGet("Authorization.Basic", out string value))
                {
                    return false;
                }

                return IsValueTrue(value);
            }
        }

        /// <summary>
        /// Получает учетные данные для доступа к интерфейсу управления каталогом обновлений.
        /// Свойство не используется, если св-во <see cref="AuthorizationRequired"/> равно false или <see cref="AuthorizationBasic"/> равно true.
        /// </summary>
        /// <exception cref="ConfigException"/>
        public NetworkCredential AuthorizationCredentials
        {
            get { 
                var credential = new NetworkCredential();
                // Unlike StorageCredentials, a missing key throws, so read this only when the
                // setting is in use.
                if (!_appSettings.TryGet("Authorization.Credentials", out string value))
                {
                    throw new ConfigException($@"Отсутствует св-во Authorization.Credentials в файле конфигурации ""{_configFile}"".");
                }

                var stringBuilder = new System.Data.Common.DbConnectionStringBuilder();
                stringBuilder.ConnectionString = value;

                if (stringBuilder.ContainsKey("UserName"))
                {
                    credential.UserName = (string)stringBuilder["UserName"];
                }

                if (stringBuilder.ContainsKey("Password"))
                {
                    credential.Password = (string)stringBuilder["Password"];
                }

                return credential;
            }
        }
        #endregion

        #region Доступ к методам управления каталогом обновлений по WEB API интерфейсу
        /// <summary>
        /// Получает значение, указывающее, разрешено ли управление каталогом обновлений по WEB API интерфейсу.
        /// По умолчанию false.
        /// При запрете доступа интерфейса методы этого интерфейса будут возвращать ошибку с кодом 403 и сообщением "Управление каталогом обновлений отключено администратором.".
        /// </summary>
        public bool AdminEnabled
        {
            get {
                if (!_appSettings.TryGet("Admin.Enabled", out string value))
                {
                    return false;
                }

                return IsValueTrue(value);
            }
        }

        /// <summary>
        /// Получает учетные данные для доступа к WEB API интерфейсу управления каталогом обновлений.
        /// Свойство не используется, если св-во <see cref="AdminEnabled"/> равно false.
        /// </summary>
        /// <exception cref="ConfigException"/>
        public NetworkCredential AdminCredentials
        {
            get {
                var credential = new NetworkCredential();
                // Same parsing as AuthorizationCredentials; a missing key throws.
                if (!_appSettings.TryGet("Admin.Credentials", out string value))
                {
                    throw new ConfigException($@"Отсутствует св-во Admin.Credentials в файле конфигурации ""{_configFile}"".");
                }

                var stringBuilder = new System.Data.Common.DbConnectionStringBuilder();
                stringBuilder.ConnectionString = value;

                if (stringBuilder.ContainsKey("UserName"))
                {
                    credential.UserName = (string)stringBuilder["UserName"];
                }

                if (stringBuilder.ContainsKey("Password"))
                {
                    credential.Password = (string)stringBuilder["Password"];
                }

                return credential;
            }
        }

        /// <summary>
        /// Количество попыток аутентификации пользователя у администратора до блокировки доступа к WEB API интерфейсу.
        /// </summary>
        /// <remarks>Свойство не используется, если св-во <see cref="AdminEnabled"/> равно false.</remarks>
        public int AdminLoginAttempts
        {
            get {
                int result = 3;
                if (_appSettings.TryGet("Admin.LoginAttempts", out string value)) {

                    // On failure int.TryParse writes 0 into result, so a non-numeric value yields
                    // 0, not 3. Zero and negative numbers are returned as given.
                    int.TryParse(value, out result);
                }
                return result;
            }
        }

        /// <summary>
        /// Количество минут для блокировки доступа к WEB API интерфейсу при превышении <see cref="AdminLoginAttempts"/> попыток подключения администратора.
        /// </summary>
        public int AdminLockPeriod
        {
            get {
                int result = 1;
                if (_appSettings.TryGet("Admin.LockPeriod", out string value))
                {
                    // As with AdminLoginAttempts, non-numeric text gives 0 instead of the default
                    // 1.
                    int.TryParse(value, out result);
                }
                return result;
            }
        }
        #endregion

        // Прочее
        #region Прочие свойства
        /// <summary>
        /// Получает значение, указывающее, ведется ли запись полученных данных HTTP-запроса в лог-файл сервиса. Данное свойство используется для отладки.
        /// По умолчанию false.
        /// </summary>
        public bool LogHttpRequest
        {
            get {
                if (!_appSettings.TryGet("Log.HttpRequest", out string value))
                {
                    return false;
                }

                return IsValueTrue(value);
            }
        }

        /// <summary>
        /// Получает базовый путь URI запроса, может отличаться от пути, где расположен веб-сервис.
        /// Может понадобиться в случаях, когда веб-сервис находится за reverse-proxy, и т.д.
        /// Свойство используется для формирования ссылок в документации.
        /// По умолчанию пустая строка.
        /// В значении нужно указать БЕЗ слешей в начале и в конце строки.
        /// Например значение "", "/update", "/~web/updates".
        /// </summary>
        public string HttpRequestPathBase
        {
            get { 
                string result = "";
                if (_appSettings.TryGet("HttpRequest.PathBase", out string value))
                {
                    // Null becomes an empty string; slashes are not trimmed.
                    result = value ?? "";
                }
                return result;
            }
        }

        /// <summary>
        /// Получает значение, указывающее, включен ли отладочный режим при работе с сервисом.
        /// В данном случае отладка подразумевают наличие отладочных сообщений и формирования dump при возникновении ошибок.
        /// Кроме этого, при включенной отладке магические ссылки в документации не будут декодироваться.
        /// </summary>
        public bool DebugEnabled        {
            get {
                // The TryGet result is ignored: a missing key leaves value null, which IsValueTrue
                // reads as false. The Development environment turns debugging on whatever the file
                // says.
                _appSettings.TryGet("Debug.Enabled", out string value);
                return IsValueTrue(value) || _environment.IsDevelopment();
            }
        }

        /// <summary>
        /// Получет признак, что сервис отдает описание обновлений (контент) из отдельного пакета (по умолчанию: выключено).
        /// Применяется в случае, когда каждый пакет обновления состоит из двух файлов: (1) с одним или несколькими обновлениями, (2) с описанием обновлений.
        /// </summary>
        public bool UpdateDescriptionEnabled
        {
            get {
                if (!_appSettings.TryGet("UpdateDescription.Enabled", out string value))
                {
                    return false;
                }

                return IsValueTrue(value);
            }
        }

        /// <summary>
        /// Получет наименование файла, из которого сервис получает описание обновлений, в случае значения true у свойства <see cref="UpdateDescriptionEnabled"/>.
        /// </summary>
        public string UpdateDescriptionFile
        {
            get {
                if (!_appSettings.TryGet("UpdateDescription.File", out string value))
                {
                    // Only an absent key gets the default; a present empty value is returned as
                    // is.
                    return "~updateDescription.json";
                }

                return value;
            }
        }
        #endregion

        private void MonitorConfigFile(string configFile) {
            const bool useFileWatcher = true;

            if (useFileWatcher) {
                // With no directory part this is empty and the watcher covers the base directory;
                // for an absolute path Path.Combine ignores basePath.
                var configDirectory = Path.GetDirectoryName(configFile);
                var filename = Path.GetFileName(configFile);
                var basePath = AppDomain.CurrentDomain.BaseDirectory;
                var watchPath = Path.Combine(basePath, configDirectory);
                // The filter is the bare file name, so only this file is watched. Created is not
                // subscribed.
                _fileWatcher = new FileSystemWatcher(watchPath, filename);
                // Handlers run on thread-pool threads, and a single save can raise Changed several
                // times.
                _fileWatcher.Changed += (object s, FileSystemEventArgs e) => OnConfigFileChanged(e);
                _fileWatcher.Deleted += (object s, FileSystemEventArgs e) => OnConfigFileChanged(e);
                _fileWatcher.Renamed += (object s, RenamedEventArgs e) => OnConfigFileChanged(e);
                _fileWatcher.EnableRaisingEvents = true;
            }
        }

        private bool IsValueTrue(string value) {
            // Null (a missing key) gives false. The value is not trimmed, so " true" is false.
            // Russian "истина" and "да" are accepted along with the English words and "1".
            value = value?.ToUpper();
            return
                value == "TRUE" || value == "ИСТИНА" ||
                value == "YES" || value == "ДА" ||
                value == "ON" ||
                value == "1";
        }

        /// <summary>
        /// Only reports the change. _appSettings is not reloaded here, so the properties keep
        /// returning what the constructor loaded.
        /// </summary>
        private void OnConfigFileChanged(FileSystemEventArgs e) {
            ServiceSettingsChangeType changeType;
            string message = "";
            switch (e.ChangeType)
            {
                case WatcherChangeTypes.Changed:
                    changeType = ServiceSettingsChangeType.ConfigFileChanged;
                    message = "изменен";
                    break;

                case WatcherChangeTypes.Created:
                    changeType = ServiceSettingsChangeType.ConfigFileCreated;
                    message = "создан";
                    break;

                case WatcherChangeTypes.Deleted:
                    changeType = ServiceSettingsChangeType.ConfigFileDeleted;
                    message = "удален";
                    break;

                case WatcherChangeTypes.Renamed:
                    changeType = ServiceSettingsChangeType.ConfigFileRenamed;
                    message = "переименован";
                    break;

                default:
                    // Any other change type throws on the watcher's thread.
                    throw new NotImplementedException($"Неизвестное событие {e.ChangeType} изменения файла конфигурации.");
            }
            var args = new ServiceSettingsChangedEventArgs();
            args.ChangeType = changeType;
            // For a rename, e.Name is the new name.
            args.Message = $@"Файл настроек ""{e.Name}"" был {message}.";
            OnChanged(args);
        }

        private bool disposed = false;
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing) {
            // Checked again under the lock so two concurrent calls release the watcher only once.
            if (disposed) return;

            lock (this)
            {
                if (disposed) return;
                if (disposing)
                {
                    // Dropping the handlers stops late watcher events from reaching subscribers
                    // after disposal.
                    Changed = null;

                    if (_fileWatcher != null) _fileWatcher.Dispose();
                }

                disposed = true;
            }
        }

        ~ConfigFileSettings() {
            // From the finalizer only the flag is set; the watcher and handlers are not touched.
            Dispose(false);
        }
    }
}
