using System.Collections.Generic;
using Allabex.Core.Data;

namespace Allabex.Svod.Utils
{
    /// <summary>
    /// The user working in the application: the data source he logged in to, his link there and his roles,
    /// and the external data sources he also works with.
    /// </summary>
    public class SvodCurrentUser
    {
        private readonly List<DataSource> m_externalDataSources = new List<DataSource>();

        /// <summary>
        /// The data source the user logged in to.
        /// </summary>
        public DataSource OriginalDataSource { get; set; }

        /// <summary>
        /// The user's link in <see cref="OriginalDataSource"/>.
        /// </summary>
        public int UserLink { get; set; }

        /// <summary>The time stamp of the user's rights the rights' loads are made against (null: none).</summary>
        public object UserTimeStamp { get; set; }

        public bool IsAdministrator { get; set; }

        /// <summary>
        /// The user administers the users of his own organizations.
        /// </summary>
        public bool IsLocalAdmin { get; set; }

        /// <summary>
        /// The organizations may be checked against the state register (EGRUL) here.
        /// </summary>
        public bool IsEGRULSupported { get; set; }

        /// <summary>
        /// The external data sources the user has opened (cached until <see cref="ClearExternalDataSourceCache"/>).
        /// </summary>
        public IList<DataSource> ExternalDataSources
        {
            get { return m_externalDataSources; }
        }

        /// <summary>
        /// The user's links in the external databases he works with, by the database's link.
        /// </summary>
        public Allabex.Core.Collections.SerializableDictionary<int, int> UserLinksInExternalDataBases { get; set; } = new Allabex.Core.Collections.SerializableDictionary<int, int>();

        public bool HasExternalDataSources
        {
            get { return m_externalDataSources.Count > 0; }
        }

        /// <summary>
        /// The user's link in <paramref name="dataSource"/> (each data source knows its own user); without a
        /// connection, the link in <see cref="OriginalDataSource"/>.
        /// </summary>
        public int GetUserLink(DataSource dataSource)
        {
            if (dataSource == null || dataSource.ConnectionSettings == null)
                return UserLink;
            return dataSource.ConnectionSettings.UserLink;
        }

        /// <summary>The user's account (his login name).</summary>
        public string Account { get; set; }

        /// <summary>
        /// Whether the user has the grant numbered <paramref name="grant"/> (e.g. "136" to remove signatures).
        /// </summary>
        public bool HasGrants(string grant)
        {
            throw new System.NotSupportedException("The user's grants by number are shown in no part");
        }

        public void ClearExternalDataSourceCache()
        {
            m_externalDataSources.Clear();
        }
    }
}
