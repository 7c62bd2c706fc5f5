using Allabex.Core.Configuration;
using Allabex.DbClient;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// Filling connection settings from the application's configuration.
    /// </summary>
    public static class ConnectionSettingsExtensions
    {
        /// <summary>
        /// Takes the server kind, server, database, user, password and timeout of the configuration
        /// (CustomSettings&lt;SystemSettings, PlatformConfigSection&gt;.Config).
        /// </summary>
        public static void Initialize(this ConnectionSettings settings)
        {
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            settings.DataSourceType = config.DataSourceType;
            settings.Server = config.Server;
            settings.DataBase = config.DataBase;
            settings.UserName = config.UserName;
            settings.Password = config.Password;
            settings.ConnectionTimeout = config.ConnectionTimeout;
        }

        extension(ConnectionSettings settings)
        {
            /// <summary>
            /// The connection string of the settings: server, database, user, password and timeout.
            /// </summary>
            public System.Data.Common.DbConnectionStringBuilder DbConnectionStringBuilder
            {
                get
                {
                    var builder = new System.Data.Common.DbConnectionStringBuilder();
                    builder["Data Source"] = settings.Server;
                    builder["Initial Catalog"] = settings.DataBase;
                    builder["User ID"] = settings.UserName;
                    builder["Password"] = settings.Password;
                    if (settings.ConnectionTimeout > 0)
                        builder["Connect Timeout"] = settings.ConnectionTimeout;
                    return builder;
                }
            }
        }
    }
}
