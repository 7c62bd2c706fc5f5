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

        /// <summary>
        /// Identifier of the add-in (module) the application runs, e.g. "SMEV".
        /// </summary>
        public virtual string AddinId { get; set; }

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
        public virtual ConnectionSettings ConnectionSettings { get; set; }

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
    }
}
