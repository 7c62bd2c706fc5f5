/*
 * Builds ConnectionSettings for a named connection string from the application config. It combines
 * the server, database and credentials parsed from that string with the timeout and service values
 * held in the static fields here. Callers can change those fields before calling
 * GetConnectionSettings, which reads them at call time. A missing entry, an empty string or
 * provider, a provider without a builder, or a builder other than SqlClient's gives null; only an
 * empty name throws.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlClient;

namespace Allabex.Smev.Sync.Service
{
    public static class SmevSyncDb
    {
        public static string AppName = @"Allabex.Smev";

        public static int CommandTimeout = 900;

        public static int ConnectionTimeout = 900;

        public static string ServiceUrl = @"";

        public static int ServiceTimeout = 900;

        public static string ServiceCertificate = @"";

        public static int ClientFromServiceSideTimeout = 600;

        public static ConnectionSettings GetConnectionSettings(string connectionName)
        {
            if (string.IsNullOrEmpty(connectionName))
            {
                throw new ArgumentNullException(nameof(connectionName));
            }

            var connection = ConfigurationManager.ConnectionStrings[connectionName];
            if (connection == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(connection.ConnectionString) ||
                string.IsNullOrEmpty(connection.ProviderName))
            {
                return null;
            }

            // Формирование строк соединения.
            var builder = DbProviderFactories.GetFactory(connection.ProviderName).CreateConnectionStringBuilder();
            if (builder == null)
            {
                return null;
            }

            // Assigning the configured string parses it into the builder's keys, so UserID,
            // DataSource and the rest can be read back below.
            builder.ConnectionString = connection.ConnectionString;

            // Получение строки соединения для SqlServer.
            var sqlBuilder = builder as SqlConnectionStringBuilder;
            // The cast succeeds only for SqlClient's builder, so only SQL Server connections
            // produce settings.
            if (sqlBuilder != null)
            {
                return new ConnectionSettings(DataSourceTypes.SqlServer,
                    AppName, sqlBuilder.UserID, sqlBuilder.Password, sqlBuilder.DataSource,
                    sqlBuilder.InitialCatalog, CommandTimeout, ConnectionTimeout, sqlBuilder.IntegratedSecurity, ServiceUrl, 
                    ServiceTimeout, ServiceCertificate, ClientFromServiceSideTimeout, null, false, 0L);
            }

            // Any other provider falls through to null, even when its connection string is valid.
            return null;
        }
    }
}
