namespace Allabex.Core.Configuration
{
    /// <summary>
    /// The platform's configuration section ("SystemSettings"); applications derive their own
    /// sections from it.
    /// </summary>
    public class PlatformConfigSection
#if NETFRAMEWORK
        : System.Configuration.ConfigurationSection, CollectionConfigSection
#else
        : CollectionConfigSection
#endif
    {
        /// <summary>
        /// The platform section of the application's settings.
        /// </summary>
        public static PlatformConfigSection Config
        {
            get { return CustomSettings<SystemSettings, PlatformConfigSection>.Config; }
        }

        /// <summary>
        /// Name of the application as the user sees it.
        /// </summary>
        public string UserApplicationName { get; set; }

        /// <summary>
        /// The configuration the section was read from.
        /// </summary>
        public Microsoft.Extensions.Configuration.IConfigurationRoot ConfigurationRoot { get; set; }

        /// <summary>
        /// Data source of the SQL cache ("DataSourceType=...;" followed by the connection string).
        /// </summary>
        public string SqlCache { get; set; }

        /// <summary>
        /// File of the notifications shown at sign-in ("%app%" stands for the application's folder).
        /// </summary>
        public string WarningMessageFile { get; set; }

        /// <summary>
        /// Database account the news of the sign-in page are read and written with.
        /// </summary>
        public string DbNewsAccount { get; set; }

        /// <summary>
        /// Password of <see cref="DbNewsAccount"/>.
        /// </summary>
        public string DbNewsPassword { get; set; }

        /// <summary>
        /// The NoSQL cache ("type:connection", for example "redis:127.0.0.1:6379").
        /// </summary>
        public string NoSqlCache { get; set; }

        /// <summary>
        /// Where user sessions are kept: a comma-separated list of "sql" and "nosql".
        /// </summary>
        public string SessionStorage { get; set; }

        /// <summary>
        /// Format the report manager builds documents in (a name of ReportFormatEnum; empty: the report's own).
        /// </summary>
        public string ReportManager_Format { get; set; }

        /// <summary>
        /// How sessions expire ("ExpirationMode=..., ExpirationTimeout=seconds").
        /// </summary>
        public string SessionExpiration { get; set; }

        /// <summary>
        /// Header of the request that carries the client's IP address (set by a proxy); empty when none.
        /// </summary>
        public string CustomClientIPHeader { get; set; }

        #region Settings kept by name (SettingsSection)

        private SettingsSection m_settingsSection;

        /// <summary>
        /// The named values of this section; the settings below read and write their values here,
        /// so <see cref="GetSettingsArray"/> carries all of them.
        /// </summary>
        /// <summary>
        /// The named values of the section, e.g. Settings["ServiceSchemaURL"].
        /// </summary>
        public SettingsSection Settings => SettingsSection;

        protected SettingsSection SettingsSection
        {
            get { return m_settingsSection ?? (m_settingsSection = new SettingsSection()); }
        }

        /// <summary>
        /// The values of the section as flat name/value pairs: name, value, name, value, ...
        /// </summary>
        public string[] GetSettingsArray()
        {
            var result = new System.Collections.Generic.List<string>();
            foreach (var key in SettingsSection.Keys)
            {
                result.Add(key);
                result.Add(SettingsSection.Get(key, null));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Replaces the values of the section by the name/value pairs of <paramref name="settings"/>
        /// (as <see cref="GetSettingsArray"/> gives them).
        /// </summary>
        public void SetSettingsArray(string[] settings)
        {
            SettingsSection.Clear();
            for (int i = 0; i + 1 < settings.Length; i += 2)
                SettingsSection.Set(settings[i], settings[i + 1]);
        }

        /// <summary>
        /// The <see cref="Attributes.KSAttribute"/> of the named setting of this section, or null.
        /// </summary>
        public Attributes.KSAttribute GetKSAttribute(string propertyName)
        {
            var property = GetType().GetProperty(propertyName);
            if (property == null)
                return null;
            return (Attributes.KSAttribute)System.Attribute.GetCustomAttribute(property, typeof(Attributes.KSAttribute));
        }

        public virtual StylingFormat AppStyling
        {
            get { return (StylingFormat)System.Enum.Parse(typeof(StylingFormat), SettingsSection.Get("AppStyling", StylingFormat.NoStyling.ToString())); }
            set { SettingsSection.Set("AppStyling", value.ToString()); }
        }

        public virtual bool UseAppStyling
        {
            get { return SettingsSection.Get("UseAppStyling", false); }
            set { SettingsSection.Set("UseAppStyling", value); }
        }

#if NETFRAMEWORK
        /// <summary>
        /// Font of the documents and the navigator (desktop application only).
        /// </summary>
        public virtual System.Drawing.Font Font
        {
            get { return (System.Drawing.Font)new System.Drawing.FontConverter().ConvertFromInvariantString(SettingsSection.Get("Font", "Microsoft Sans Serif, 8.25pt")); }
            set { SettingsSection.Set("Font", new System.Drawing.FontConverter().ConvertToInvariantString(value)); }
        }
#endif

        public virtual bool UseExplorerBar
        {
            get { return SettingsSection.Get("UseExplorerBar", true); }
            set { SettingsSection.Set("UseExplorerBar", value); }
        }

        public virtual bool ExplorerBarShowCaption
        {
            get { return SettingsSection.Get("ExplorerBarShowCaption", true); }
            set { SettingsSection.Set("ExplorerBarShowCaption", value); }
        }

        public virtual bool UseAdvancedButtons
        {
            get { return SettingsSection.Get("UseAdvancedButtons", true); }
            set { SettingsSection.Set("UseAdvancedButtons", value); }
        }

        /// <summary>
        /// A dictionary search asks for an additional filter before the list opens (desktop application).
        /// </summary>
        public virtual bool UseAdditionalDictionaryFilter
        {
            get { return SettingsSection.Get("UseAdditionalDictionaryFilter", false); }
            set { SettingsSection.Set("UseAdditionalDictionaryFilter", value); }
        }

        /// <summary>
        /// The application works with its local cache only, without a server.
        /// </summary>
        public virtual bool IsOffline
        {
            get { return SettingsSection.Get("IsOffline", false); }
            set { SettingsSection.Set("IsOffline", value); }
        }

        public virtual bool IsCaching
        {
            get { return SettingsSection.Get("IsCaching", false); }
            set { SettingsSection.Set("IsCaching", value); }
        }

        public virtual bool IsNavigatorCaching
        {
            get { return SettingsSection.Get("IsNavigatorCaching", false); }
            set { SettingsSection.Set("IsNavigatorCaching", value); }
        }

        /// <summary>
        /// Database server name.
        /// </summary>
        public virtual string Server
        {
            get { return SettingsSection.Get("Server", ""); }
            set { SettingsSection.Set("Server", value); }
        }

        public virtual string DataBase
        {
            get { return SettingsSection.Get("DataBase", ""); }
            set { SettingsSection.Set("DataBase", value); }
        }

        public virtual string UserName
        {
            get { return SettingsSection.Get("UserName", ""); }
            set { SettingsSection.Set("UserName", value); }
        }

        /// <summary>
        /// Log in with the Windows account (integrated security) instead of a server login.
        /// </summary>
        public virtual bool IsNTLM
        {
            get { return SettingsSection.Get("IsNTLM", false); }
            set { SettingsSection.Set("IsNTLM", value); }
        }

        /// <summary>
        /// Seconds to wait while opening a database connection.
        /// </summary>
        public virtual int ConnectionTimeout
        {
            get { return SettingsSection.Get("ConnectionTimeout", 15); }
            set { SettingsSection.Set("ConnectionTimeout", value); }
        }

        /// <summary>
        /// Kind of the database server (<see cref="Allabex.DbClient.DataSourceTypes"/>).
        /// </summary>
        public virtual Allabex.DbClient.DataSourceTypes DataSourceType
        {
            get { return (Allabex.DbClient.DataSourceTypes)SettingsSection.Get("DataSourceType", 0); }
            set { SettingsSection.Set("DataSourceType", (int)value); }
        }

        /// <summary>
        /// Ways of signing in the platform allows (<see cref="Allabex.Core.Configuration.AuthorizationType"/> flags).
        /// </summary>
        public virtual AuthorizationType AuthorizationType
        {
            get { return (AuthorizationType)SettingsSection.Get("AuthorizationType", 0); }
            set { SettingsSection.Set("AuthorizationType", (int)value); }
        }

        /// <summary>
        /// Password of the database login.
        /// </summary>
        public virtual string Password
        {
            get { return SettingsSection.Get("Password", ""); }
            set { SettingsSection.Set("Password", value); }
        }

        /// <summary>
        /// Seconds to wait while opening a database connection, as the connection settings give it.
        /// </summary>
        public virtual int ConnectionTimeout2
        {
            get { return SettingsSection.Get("ConnectionTimeout2", 15); }
            set { SettingsSection.Set("ConnectionTimeout2", value); }
        }

        /// <summary>
        /// Seconds to wait for a database command.
        /// </summary>
        public virtual int CommandTimeout2
        {
            get { return SettingsSection.Get("CommandTimeout2", 30); }
            set { SettingsSection.Set("CommandTimeout2", value); }
        }

        /// <summary>
        /// Whether the platform caches data on the client side.
        /// </summary>
        public virtual Caching Caching
        {
            get { return (Caching)SettingsSection.Get("Caching", (int)Caching.Disable); }
            set { SettingsSection.Set("Caching", (int)value); }
        }

        /// <summary>
        /// Folder of the logs (absolute, or relative to the application's data folder).
        /// </summary>
        public virtual string LogsPath
        {
            get { return SettingsSection.Get("LogsPath", ""); }
            set { SettingsSection.Set("LogsPath", value); }
        }

        /// <summary>
        /// Folder the application's logs go to instead of the default one (absolute, or relative to
        /// the application's data folder); empty for the default.
        /// </summary>
        public virtual string CustomLogDirectory
        {
            get { return SettingsSection.Get("CustomLogDirectory", ""); }
            set { SettingsSection.Set("CustomLogDirectory", value); }
        }

        /// <summary>
        /// Work through the application server (<see cref="AppServer"/>) instead of connecting to the
        /// database directly.
        /// </summary>
        public virtual bool UseAppServer
        {
            get { return SettingsSection.Get("UseAppServer", false); }
            set { SettingsSection.Set("UseAppServer", value); }
        }

        /// <summary>
        /// The users sign in through the authorization service (the application server authorizes them).
        /// </summary>
        public virtual bool UseAppServerForAuthorization
        {
            get { return SettingsSection.Get("UseAppServerForAuthorization", false); }
            set { SettingsSection.Set("UseAppServerForAuthorization", value); }
        }

        /// <summary>
        /// The application connects to the database itself, not through the application server.
        /// </summary>
        public virtual bool IsDirectWorking
        {
            get { return !UseAppServer; }
        }

        public virtual string AppServer
        {
            get { return SettingsSection.Get("AppServer", ""); }
            set { SettingsSection.Set("AppServer", value); }
        }

        /// <summary>
        /// Seconds to wait for an answer of the application server.
        /// </summary>
        public virtual int WebserviceTimeout
        {
            get { return SettingsSection.Get("WebserviceTimeout", 100); }
            set { SettingsSection.Set("WebserviceTimeout", value); }
        }

        public virtual bool UseProxy
        {
            get { return SettingsSection.Get("UseProxy", false); }
            set { SettingsSection.Set("UseProxy", value); }
        }

        public virtual string ProxyServer
        {
            get { return SettingsSection.Get("ProxyServer", ""); }
            set { SettingsSection.Set("ProxyServer", value); }
        }

        /// <summary>
        /// The host of the proxy server's address.
        /// </summary>
        public virtual string ProxyServerHost
        {
            get { return string.IsNullOrEmpty(ProxyServer) ? ProxyServer : new System.UriBuilder(ProxyServer).Host; }
        }

        public virtual string ProxyLogin
        {
            get { return SettingsSection.Get("ProxyLogin", ""); }
            set { SettingsSection.Set("ProxyLogin", value); }
        }

        public virtual string ProxyPassword
        {
            get { return SettingsSection.Get("ProxyPassword", ""); }
            set { SettingsSection.Set("ProxyPassword", value); }
        }

        public virtual bool UseDefaultProxy
        {
            get { return SettingsSection.Get("UseDefaultProxy", false); }
            set { SettingsSection.Set("UseDefaultProxy", value); }
        }

        /// <summary>
        /// The section holds the named setting (its value may still be empty).
        /// </summary>
        public bool HasKey(string key)
        {
            return SettingsSection.Contains(key);
        }

        /// <summary>
        /// How the application's update runs; null when not set.
        /// </summary>
        public virtual Update.UpdateMode? UpdateMode
        {
            get { var value = SettingsSection.Get("UpdateMode", null); return string.IsNullOrEmpty(value) ? null : (Update.UpdateMode)System.Enum.Parse(typeof(Update.UpdateMode), value); }
            set { SettingsSection.Set("UpdateMode", value.HasValue ? value.Value.ToString() : null); }
        }

        /// <summary>
        /// Source of the updates (the number of the updater's source type); null when not set.
        /// </summary>
        public virtual int? UpdateDataSource
        {
            get { return GetNullableInt("UpdateDataSource"); }
            set { SetNullable("UpdateDataSource", value); }
        }

        /// <summary>
        /// Folder the updates are taken from when the source is a file server.
        /// </summary>
        public virtual string UpdateFileServerCatalog
        {
            get { return SettingsSection.Get("UpdateFileServerCatalog", ""); }
            set { SettingsSection.Set("UpdateFileServerCatalog", value); }
        }

        public virtual string UpdateServerAddress
        {
            get { return SettingsSection.Get("UpdateServerAddress", ""); }
            set { SettingsSection.Set("UpdateServerAddress", value); }
        }

        /// <summary>
        /// Seconds to wait for the update server; null when not set.
        /// </summary>
        public virtual int? UpdateServerTimeout
        {
            get { return GetNullableInt("UpdateServerTimeout"); }
            set { SetNullable("UpdateServerTimeout", value); }
        }

        /// <summary>
        /// The update runs under another user; null when not set.
        /// </summary>
        public virtual bool? UpdateRunAsEnabled
        {
            get { var value = SettingsSection.Get("UpdateRunAsEnabled", null); return string.IsNullOrEmpty(value) ? null : bool.Parse(value); }
            set { SettingsSection.Set("UpdateRunAsEnabled", value.HasValue ? value.Value.ToString() : null); }
        }

        public virtual string UpdateRunAsUserName
        {
            get { return SettingsSection.Get("UpdateRunAsUserName", ""); }
            set { SettingsSection.Set("UpdateRunAsUserName", value); }
        }

        public virtual string UpdateRunAsUserPassword
        {
            get { return SettingsSection.Get("UpdateRunAsUserPassword", ""); }
            set { SettingsSection.Set("UpdateRunAsUserPassword", value); }
        }

        public virtual Update.UpdateScheduleType UpdateScheduleType
        {
            get { return (Update.UpdateScheduleType)System.Enum.Parse(typeof(Update.UpdateScheduleType), SettingsSection.Get("UpdateScheduleType", Update.UpdateScheduleType.Time.ToString())); }
            set { SettingsSection.Set("UpdateScheduleType", value.ToString()); }
        }

        /// <summary>
        /// Days of the update schedule (the updater's day flags, Sun = 1 ... Sat = 64); null when
        /// not set.
        /// </summary>
        public virtual int? UpdateScheduleDays
        {
            get { return GetNullableInt("UpdateScheduleDays"); }
            set { SetNullable("UpdateScheduleDays", value); }
        }

        /// <summary>
        /// Time (or interval) of the update schedule; null when not set.
        /// </summary>
        public virtual System.TimeSpan? UpdateScheduleTime
        {
            get { var value = SettingsSection.Get("UpdateScheduleTime", null); return string.IsNullOrEmpty(value) ? null : System.TimeSpan.Parse(value, System.Globalization.CultureInfo.InvariantCulture); }
            set { SettingsSection.Set("UpdateScheduleTime", value.HasValue ? value.Value.ToString("c", System.Globalization.CultureInfo.InvariantCulture) : null); }
        }

        /// <summary>
        /// The user may choose the version to update to; null when not set.
        /// </summary>
        public virtual bool? UpdateSelectVersionEnabled
        {
            get { var value = SettingsSection.Get("UpdateSelectVersionEnabled", null); return string.IsNullOrEmpty(value) ? null : bool.Parse(value); }
            set { SettingsSection.Set("UpdateSelectVersionEnabled", value.HasValue ? value.Value.ToString() : null); }
        }

        private int? GetNullableInt(string key)
        {
            var value = SettingsSection.Get(key, null);
            return string.IsNullOrEmpty(value) ? null : int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        private void SetNullable(string key, int? value)
        {
            SettingsSection.Set(key, value.HasValue ? value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : null);
        }

        /// <summary>
        /// Days a signing key stays valid after its certificate's start; 0 means no limit.
        /// </summary>
        public virtual int SecretKeyValidity
        {
            get { return SettingsSection.Get("SecretKeyValidity", 0); }
            set { SettingsSection.Set("SecretKeyValidity", value); }
        }

        /// <summary>
        /// Days before a certificate ends from which the user is warned of it.
        /// </summary>
        public virtual int NumDaysWarnBeforeCertEnd
        {
            get { return SettingsSection.Get("NumDaysWarnBeforeCertEnd", 30); }
            set { SettingsSection.Set("NumDaysWarnBeforeCertEnd", value); }
        }

        /// <summary>
        /// Login of the service account the server reads system settings with.
        /// </summary>
        public virtual string AuthorizationAccountLogin
        {
            get { return SettingsSection.Get("AuthorizationAccountLogin", ""); }
            set { SettingsSection.Set("AuthorizationAccountLogin", value); }
        }

        public virtual string AuthorizationAccountPassword
        {
            get { return SettingsSection.Get("AuthorizationAccountPassword", ""); }
            set { SettingsSection.Set("AuthorizationAccountPassword", value); }
        }

        /// <summary>
        /// Client certificate for the application server.
        /// </summary>
        public virtual string Certificate
        {
            get { return SettingsSection.Get("Certificate", ""); }
            set { SettingsSection.Set("Certificate", value); }
        }

        /// <summary>
        /// The crypto service the platform signs and checks with.
        /// </summary>
        public virtual CryptoServiceType CryptoService
        {
            get { return (CryptoServiceType)System.Enum.Parse(typeof(CryptoServiceType), SettingsSection.Get("CryptoService", CryptoServiceType.None.ToString())); }
            set { SettingsSection.Set("CryptoService", value.ToString()); }
        }

        #endregion

        /// <summary>
        /// Large icons on the toolbars (desktop application).
        /// </summary>
        public virtual bool UseLargeImagesOnToolbar
        {
            get { return SettingsSection.Get("UseLargeImagesOnToolbar", false); }
            set { SettingsSection.Set("UseLargeImagesOnToolbar", value); }
        }

        /// <summary>
        /// Name of the database procedure the updater runs to update the database; empty: the
        /// updater leaves the database alone.
        /// </summary>
        public virtual string UpdAdminSpName
        {
            get { return SettingsSection.Get("UpdAdminSpName", ""); }
            set { SettingsSection.Set("UpdAdminSpName", value); }
        }

        /// <summary>
        /// Where the client keeps its cache of server data.
        /// </summary>
        public virtual CacheStorageType CacheStorageType
        {
            get { return (CacheStorageType)SettingsSection.Get("CacheStorageType", (int)CacheStorageType.None); }
            set { SettingsSection.Set("CacheStorageType", (int)value); }
        }

        /// <summary>
        /// Address of the cache server ("net.tcp://host:port/"); empty for the default.
        /// </summary>
        public virtual string CacheServer
        {
            get { return SettingsSection.Get("CacheServer", ""); }
            set { SettingsSection.Set("CacheServer", value); }
        }

        /// <summary>
        /// Seconds to wait for the cache server.
        /// </summary>
        public virtual int CacheServiceTimeout
        {
            get { return SettingsSection.Get("CacheServiceTimeout", 60); }
            set { SettingsSection.Set("CacheServiceTimeout", value); }
        }

        /// <summary>
        /// Address of the vendor portal licences are activated on.
        /// </summary>
        public virtual string PortalAddress
        {
            get { return SettingsSection.Get("PortalAddress", ""); }
            set { SettingsSection.Set("PortalAddress", value); }
        }

        /// <summary>
        /// Login of the user on the vendor portal.
        /// </summary>
        public virtual string PortalLogin
        {
            get { return SettingsSection.Get("PortalLogin", ""); }
            set { SettingsSection.Set("PortalLogin", value); }
        }

        /// <summary>
        /// Address the error log is mailed to.
        /// </summary>
        public virtual string MsgAddress
        {
            get { return SettingsSection.Get("MsgAddress", ""); }
            set { SettingsSection.Set("MsgAddress", value); }
        }

        /// <summary>
        /// Subject of the mail with the error log.
        /// </summary>
        public virtual string MsgSubject
        {
            get { return SettingsSection.Get("MsgSubject", ""); }
            set { SettingsSection.Set("MsgSubject", value); }
        }

        /// <summary>
        /// Folder of the application server's virtual directory (its logs are sent with the error log).
        /// </summary>
        public virtual string VirtualDir
        {
            get { return SettingsSection.Get("VirtualDir", ""); }
            set { SettingsSection.Set("VirtualDir", value); }
        }
    }

}
