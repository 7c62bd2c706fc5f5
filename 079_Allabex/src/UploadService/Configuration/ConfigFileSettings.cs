/*
 * Holds the upload service settings as properties filled from one configuration section, and
 * refills them whenever the configuration reports a reload. Load reads every key with its default;
 * the constructor runs it once and then registers a reload callback that reruns it and raises
 * Changed with ConfigFileChanged. Handlers of Changed therefore see the new values already in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;

namespace Allabex.UploadService.Configuration
{
    /// <summary>
    /// Settings of the service read from a configuration section (appsettings.json "UploadService").
    /// They are read again when the file changes, and Changed fires then.
    /// AuthorizationLockPeriod is in seconds.
    /// </summary>
    public class ConfigFileSettings : IConfigFileSettings
    {
        /// <summary>
        /// Kept so that each reload reads the same section again.
        /// </summary>
        private readonly IConfigurationSection section;

        public ConfigFileSettings(IConfigurationSection section)
        {
            this.section = section;
            // Runs before the reload callback is registered, so the properties are filled as soon
            // as the object exists.
            Load();
            // OnChange takes a token factory and asks it for a fresh token after each change, so
            // the callback fires on every reload, not only the first.
            ChangeToken.OnChange(section.GetReloadToken, () =>
            {
                Load();
                Changed?.Invoke(this, new ServiceSettingsChangedEventArgs(ServiceSettingsChangeType.ConfigFileChanged));
            });
        }

        public event EventHandler<ServiceSettingsChangedEventArgs> Changed;

        public StorageType StorageType { get; private set; }
        public string StorageLocation { get; private set; }
        public bool FileDeleteEnabled { get; private set; }
        public bool FileReadOnly { get; private set; }
        public List<string> ExcludedExtensions { get; private set; }
        public bool AuthorizationRequired { get; private set; }
        public bool AuthorizationBasic { get; private set; }
        public NetworkCredential AuthorizationCredentials { get; private set; }
        public int AuthorizationLoginAttempts { get; private set; }
        public int AuthorizationLockPeriod { get; private set; }
        public bool AuthorizationUseHashPassword { get; private set; }
        public bool UseForwardHeader { get; private set; }
        public string CustomForwardHeader { get; private set; }
        public bool ClearTempDirOnStart { get; private set; }
        public bool DebugEnabled { get; private set; }
        public long MaxUploadFileSize { get; private set; }
        public string HttpRequestPathBase { get; private set; }
        public WebProxyParams WebProxyParams { get; private set; }
        public bool LogHttpRequest { get; private set; }
        public bool MonitoringEnabled { get; private set; }
        public string MonitoringAddress { get; private set; }
        public string MonitoringToken { get; private set; }
        public bool MonitoringUseWebProxy { get; private set; }
        public bool CryptoUseWebProxy { get; private set; }
        public string CryptoLogLevel { get; private set; }
        public bool CryptoModuleEnabled { get; private set; }
        public string CryptoModuleMod { get; private set; }
        public bool CryptoEnableFeatures { get; private set; }

        private void Load()
        {
            // A missing StorageType falls back to the file system store; GetValue<bool> keys below
            // read false, and GetValue<long> reads 0 when absent.
            StorageType = section.GetValue(nameof(StorageType), StorageType.FileSystem);
            StorageLocation = section[nameof(StorageLocation)];
            FileDeleteEnabled = section.GetValue<bool>(nameof(FileDeleteEnabled));
            FileReadOnly = section.GetValue<bool>(nameof(FileReadOnly));
            // A missing ExcludedExtensions section gives an empty list, not null; each array item
            // becomes one entry.
            ExcludedExtensions = section.GetSection(nameof(ExcludedExtensions)).GetChildren().Select(c => c.Value).ToList();
            AuthorizationRequired = section.GetValue<bool>(nameof(AuthorizationRequired));
            AuthorizationBasic = section.GetValue<bool>(nameof(AuthorizationBasic));
            // Built from the keys AuthorizationUserName and AuthorizationPassword, which differ
            // from the property name; missing keys give a null user name and password.
            AuthorizationCredentials = new NetworkCredential(section["AuthorizationUserName"], section["AuthorizationPassword"]);
            // Defaults: 3 login attempts and a 60-second lock period.
            AuthorizationLoginAttempts = section.GetValue(nameof(AuthorizationLoginAttempts), 3);
            AuthorizationLockPeriod = section.GetValue(nameof(AuthorizationLockPeriod), 60);
            AuthorizationUseHashPassword = section.GetValue<bool>(nameof(AuthorizationUseHashPassword));
            UseForwardHeader = section.GetValue<bool>(nameof(UseForwardHeader));
            CustomForwardHeader = section[nameof(CustomForwardHeader)];
            ClearTempDirOnStart = section.GetValue<bool>(nameof(ClearTempDirOnStart));
            DebugEnabled = section.GetValue<bool>(nameof(DebugEnabled));
            MaxUploadFileSize = section.GetValue<long>(nameof(MaxUploadFileSize));
            HttpRequestPathBase = section[nameof(HttpRequestPathBase)];
            // Get returns null when the section is absent, so an empty WebProxyParams with null
            // Host and port 0 is used instead.
            WebProxyParams = section.GetSection(nameof(WebProxyParams)).Get<WebProxyParams>() ?? new WebProxyParams();
            LogHttpRequest = section.GetValue<bool>(nameof(LogHttpRequest));
            MonitoringEnabled = section.GetValue<bool>(nameof(MonitoringEnabled));
            MonitoringAddress = section[nameof(MonitoringAddress)];
            MonitoringToken = section[nameof(MonitoringToken)];
            MonitoringUseWebProxy = section.GetValue<bool>(nameof(MonitoringUseWebProxy));
            CryptoUseWebProxy = section.GetValue<bool>(nameof(CryptoUseWebProxy));
            // String keys read null when absent; only CryptoLogLevel has a default, "Error".
            CryptoLogLevel = section[nameof(CryptoLogLevel)] ?? "Error";
            CryptoModuleEnabled = section.GetValue<bool>(nameof(CryptoModuleEnabled));
            CryptoModuleMod = section[nameof(CryptoModuleMod)];
            CryptoEnableFeatures = section.GetValue<bool>(nameof(CryptoEnableFeatures));
        }
    }
}
