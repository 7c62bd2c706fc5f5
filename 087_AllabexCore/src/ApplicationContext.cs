using System;
using System.Collections.Concurrent;
using Allabex.Core.Data;
using Allabex.DbClient;

namespace Allabex.Core
{
    /// <summary>
    /// The running application: one context per process, reached through <see cref="Current"/>.
    /// </summary>
    public abstract class ApplicationContext
    {
        /// <summary>
        /// The context of the running application; null until the application sets it.
        /// </summary>
        public static ApplicationContext Current { get; set; }

        protected ApplicationContext()
        {
        }

#if !NETFRAMEWORK
        /// <summary>
        /// A context made by the container from the application's environment, database access,
        /// locale and name.
        /// </summary>
        protected ApplicationContext(IAppEnvironment appEnvironment, DbAccessProvider dbAccessProvider, Localization.ILocaleManager localeManager, Microsoft.Extensions.Options.IOptions<Configuration.AppNameConfig> appNameOptions)
        {
            AppEnvironment = appEnvironment;
            DbAccessProvider = dbAccessProvider;
            LocaleManager = localeManager;
            AppName = appNameOptions?.Value?.AppName;
        }

        /// <summary>
        /// Access to the database servers; null for a context made without the container.
        /// </summary>
        public DbAccessProvider DbAccessProvider { get; }
#endif

        /// <summary>
        /// What the application is and where it keeps its data; null when not given.
        /// </summary>
        public IAppEnvironment AppEnvironment { get; protected set; }

        /// <summary>
        /// The language of the application's texts; null when not given.
        /// </summary>
        public Localization.ILocaleManager LocaleManager { get; set; }

        /// <summary>
        /// The kind of the application: by default the one of its environment.
        /// </summary>
        public virtual ApplicationType ApplicationType => AppEnvironment != null ? AppEnvironment.ApplicationType : ApplicationType.Service;

        /// <summary>
        /// The desktop draws its controls with the system's visual theme (GTK always does); false gives the
        /// classic flat look.
        /// </summary>
        public bool IsOSThemeActive { get; set; } = true;

        /// <summary>
        /// The application runs in the standard (limited) licensing mode.
        /// </summary>
        public virtual bool IsStandardMode => false;

        /// <summary>
        /// How the application's licence is checked.
        /// </summary>
        public virtual LicensingMode LicensingMode { get; set; }

        /// <summary>
        /// Product number of the application; its licence is asked for by it.
        /// </summary>
        public ProjectNumbers ProjectNumber { get; set; }

        /// <summary>
        /// Identifier of the add-in (module) the application runs, e.g. "SMEV".
        /// </summary>
        public virtual string AddinId { get; set; }

        /// <summary>
        /// Name of the assembly whose file version is the application's version; empty when the
        /// version is not read from a file.
        /// </summary>
        public virtual string VersionFileName { get; set; }

        /// <summary>
        /// Folder the application was started from.
        /// </summary>
        public virtual string StartupPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Version of the application as text; by default the version of the program's assembly.
        /// </summary>
        public virtual string ApplicationVersion
        {
            get
            {
                var entry = System.Reflection.Assembly.GetEntryAssembly();
                return entry == null ? string.Empty : entry.GetName().Version.ToString();
            }
        }

        /// <summary>
        /// File version of the program (of the entry assembly's file); empty without an entry assembly.
        /// </summary>
        public virtual string FileVersion
        {
            get
            {
                var entry = System.Reflection.Assembly.GetEntryAssembly();
                return entry == null || string.IsNullOrEmpty(entry.Location) ? string.Empty : System.Diagnostics.FileVersionInfo.GetVersionInfo(entry.Location).FileVersion;
            }
        }

        /// <summary>
        /// Version of the program's assembly: the environment's when one is set, else the entry assembly's.
        /// </summary>
        public virtual Version AppAssemblyVersion
        {
            get
            {
                if (AppEnvironment != null)
                {
                    return AppEnvironment.AppAssemblyVersion;
                }

                var entry = System.Reflection.Assembly.GetEntryAssembly();
                return entry == null ? new Version(0, 0) : entry.GetName().Version;
            }
        }

        /// <summary>
        /// Copyright line of the program's assembly.
        /// </summary>
        public virtual string AppCopyright
        {
            get
            {
                var entry = System.Reflection.Assembly.GetEntryAssembly();
                var copyright = entry == null ? null : (System.Reflection.AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(entry, typeof(System.Reflection.AssemblyCopyrightAttribute));
                return copyright == null ? string.Empty : copyright.Copyright;
            }
        }

        /// <summary>
        /// Architecture of the operating system (X86, X64, Arm64...).
        /// </summary>
        public virtual string OSArchitecture
        {
            get { return System.Runtime.InteropServices.RuntimeInformation.OSArchitecture.ToString(); }
        }

        /// <summary>
        /// The application was built in the Debug configuration.
        /// </summary>
        public virtual bool IsDebugBuild
        {
            get
            {
                var entry = System.Reflection.Assembly.GetEntryAssembly();
                var debuggable = entry == null ? null : (System.Diagnostics.DebuggableAttribute)Attribute.GetCustomAttribute(entry, typeof(System.Diagnostics.DebuggableAttribute));
                return debuggable != null && debuggable.IsJITTrackingEnabled;
            }
        }

        /// <summary>
        /// Name of the application as the user sees it.
        /// </summary>
        public virtual string AppName { get; set; }

        /// <summary>
        /// This is the first start of the application for the user.
        /// </summary>
        public virtual bool IsFirstLaunch { get; set; }

        private DataSource m_mainDataSource;

        /// <summary>
        /// Settings of the connection to the application's main database.
        /// </summary>
        public virtual ConnectionSettings ConnectionSettings { get; set; } = new ConnectionSettings();

        /// <summary>
        /// The name of the user the application is signed in as (that of its connection settings).
        /// </summary>
        public virtual string UserName => ConnectionSettings?.UserName;

        /// <summary>
        /// The complexes (a bit each, 1 &lt;&lt; complex id) whose users choose the complexes they work with at sign-in
        /// (the licence's complex selection): with the main database's complex among them, an extra data source is
        /// connected only when the main connection chose its complex. None unless the sign-in sets them.
        /// </summary>
        public virtual long NeedHaveComplexSelectionComplexMask { get; set; }

        /// <summary>
        /// The main database as a data source; made from <see cref="ConnectionSettings"/> unless
        /// one is set.
        /// </summary>
        public virtual DataSource MainDataSource
        {
            get
            {
                if (m_mainDataSource == null && ConnectionSettings != null)
                    m_mainDataSource = new DataSource(ConnectionSettings) { IsMain = true };
                return m_mainDataSource;
            }
            set => m_mainDataSource = value;
        }

        /// <summary>
        /// The other databases the application can reach.
        /// </summary>
        public virtual ConcurrentBag<DataSource> AlternativeDataSources { get; } = new ConcurrentBag<DataSource>();

        /// <summary>
        /// What the application is connected to (complex, database, user), once the login has
        /// read it; null before.
        /// </summary>
        public virtual DomainObjects.ProjectClass ProjectClass { get; set; }

        /// <summary>
        /// The login has read <see cref="ProjectClass"/>.
        /// </summary>
        public bool ProjectClassBuilt
        {
            get { return ProjectClass != null; }
        }

        /// <summary>
        /// Version of the application server the application works through; null without one.
        /// </summary>
        public virtual string ServiceVersion { get; set; }

        /// <summary>
        /// The computer, system and runtime the application runs on, one per line (for error
        /// reports).
        /// </summary>
        public virtual string DescribeEnvironment()
        {
            var text = new System.Text.StringBuilder();
            text.AppendLine("ОС: " + Environment.OSVersion + (Environment.Is64BitOperatingSystem ? " (64)" : " (32)"));
            text.AppendLine("Среда: " + System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription + (Environment.Is64BitProcess ? " (64)" : " (32)"));
            text.AppendLine("Компьютер: " + Environment.MachineName);
            text.AppendLine("Пользователь: " + Environment.UserDomainName + "\\" + Environment.UserName);
            text.AppendLine("Версия: " + ApplicationVersion);
            text.Append("Папка: " + StartupPath);
            return text.ToString();
        }

        /// <summary>
        /// Reads a connection text ("DataSourceType=...;" and the connection string of that kind of
        /// server): the kind of server, the server, database, login and password; false when the text
        /// names no kind of server or cannot be read.
        /// </summary>
        public bool ParseConnectionText(string text, out DataSourceTypes dataSourceType, out string server, out string database, out string login, out string password)
        {
            dataSourceType = DataSourceTypes.None;
            server = database = login = password = null;
            try
            {
                var values = Data.Client.DataProvider.ExtractValues(text);
                if (values == null || values.DataSourceType == DataSourceTypes.None)
                    return false;
                var settings = new DbAccessProvider().ResolveDbAccess(values.DataSourceType).BuildConnectionSettings(values.ConnectionString);
                dataSourceType = values.DataSourceType;
                server = settings.Server;
                database = settings.DataBase;
                login = settings.UserName;
                password = settings.Password;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
