using System;
using Allabex.DbClient;

namespace Allabex.Core.Data
{
    /// <summary>
    /// A database the user works with: its connection settings and what is known of it (the main
    /// database or an alternative one, its id, complex, state and last error).
    /// </summary>
    [Serializable]
    public class DataSource
    {
        public DataSource()
        {
        }

        /// <summary>
        /// The data source the command arguments run on.
        /// </summary>
        public DataSource(CommandArguments arguments) : this(arguments?.ConnectionSettings)
        {
        }

        public DataSource(ConnectionSettings connectionSettings)
        {
            ConnectionSettings = connectionSettings;
        }

        /// <summary>
        /// A copy of the data source with a copy of its connection settings (the original kept while the copy changes).
        /// </summary>
        public object Clone()
        {
            var copy = (DataSource)MemberwiseClone();
            if (ConnectionSettings != null)
                copy.ConnectionSettings = (ConnectionSettings)ConnectionSettings.Clone();
            return copy;
        }

        /// <summary>
        /// Settings of the connection to the database.
        /// </summary>
        public ConnectionSettings ConnectionSettings { get; set; }

        /// <summary>
        /// The same settings as <see cref="ConnectionSettings"/>.
        /// </summary>
        public ConnectionSettings Connection
        {
            get => ConnectionSettings;
            set => ConnectionSettings = value;
        }

        /// <summary>
        /// Kind of server of the connection; None without settings.
        /// </summary>
        public DataSourceTypes DataSourceType => ConnectionSettings?.DataSourceType ?? DataSourceTypes.None;

        /// <summary>
        /// Id of the client application whose connection this is.
        /// </summary>
        public System.Guid ClientAppId => ConnectionSettings?.ClientAppId ?? System.Guid.Empty;

        public string Name { get; set; }

        /// <summary>
        /// Login of the user of the connection.
        /// </summary>
        public string UserName => ConnectionSettings?.UserName;

        public string DisplayedName { get; set; }

        /// <summary>
        /// Id of the data source in the list of data sources.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Id of the complex the database belongs to, when it belongs to one.
        /// </summary>
        public int? ComplexId { get; set; }

        /// <summary>
        /// Whether this is the main database of the user's session.
        /// </summary>
        public bool IsMain { get; set; }

        public DataSourceState State { get; set; }

        /// <summary>
        /// Text of the last error with this data source; null when none.
        /// </summary>
        public string Error { get; set; }

        public bool HasError => !string.IsNullOrEmpty(Error);

        /// <summary>
        /// Token the user's calls to the services of this data source carry; null when there is none.
        /// </summary>
        public string AccessToken { get; set; }

#if !NETFRAMEWORK
        /// <summary>
        /// How the user signs in to this data source.
        /// </summary>
        public Allabex.IdentityModel.Configuration.AuthenticationMethod AuthenticationMethod { get; set; }

        /// <summary>
        /// Whether the user signs in with the service's own JWT bearer tokens.
        /// </summary>
        public bool UseBuiltInJwtBearer => AuthenticationMethod == Allabex.IdentityModel.Configuration.AuthenticationMethod.BuiltInJwtBearer;
#endif
    }
}
