using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// Static entry to the databases: commands run through the <see cref="DbAccess"/> of the
    /// server kind named by the connection settings.
    /// </summary>
    public static partial class DataProvider
    {
        private const string DATA_SOURCE_TYPE_KEY = "DataSourceType";

        private static readonly DbAccessProvider s_dbAccessProvider = new DbAccessProvider();

        /// <summary>
        /// Splits a data source setting ("DataSourceType=PostgreSQL;Host=...;Database=...") into
        /// the server kind and the connection string; the pairs other than DataSourceType form the
        /// connection string. Null for an empty setting; a setting without DataSourceType gives
        /// <see cref="DataSourceTypes.None"/>.
        /// </summary>
        public static ConnectionStringValues ExtractValues(string dataSource)
        {
            if (string.IsNullOrWhiteSpace(dataSource))
            {
                return null;
            }

            var pairs = dataSource.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            var typePair = pairs.FirstOrDefault(p => string.Equals(p.Split('=')[0].Trim(), DATA_SOURCE_TYPE_KEY, StringComparison.OrdinalIgnoreCase));
            var dataSourceType = DataSourceTypes.None;
            if (typePair != null)
            {
                pairs.Remove(typePair);
                var typeName = typePair.Substring(typePair.IndexOf('=') + 1).Trim();
                dataSourceType = (DataSourceTypes)Enum.Parse(typeof(DataSourceTypes), typeName, true);
            }

            return new ConnectionStringValues
            {
                DataSourceType = dataSourceType,
                ConnectionString = string.Join(";", pairs)
            };
        }

        /// <summary>
        /// Opens a connection to the database of the settings.
        /// </summary>
        public static Task<DbConnection> GetOpenConnectionAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken = default)
        {
            return s_dbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType).GetOpenConnectionAsync(connectionSettings, cancellationToken);
        }

        /// <summary>
        /// Runs the command and returns the first column of the first row; with no connection
        /// given, one is opened for the call.
        /// </summary>
        public static Task<object> ExecuteScalarAsync(ConnectionSettings connectionSettings, DbConnection dbConnection = null, DbTransaction dbTransaction = null,
            CommandType commandType = CommandType.Text, string commandText = null, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return s_dbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType)
                .ExecuteScalarAsync(connectionSettings, dbConnection, dbTransaction, commandType, commandText, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command and returns the number of rows it changed; with no connection given,
        /// one is opened for the call.
        /// </summary>
        public static Task<int> ExecuteNonQueryAsync(ConnectionSettings connectionSettings, DbConnection dbConnection = null, DbTransaction dbTransaction = null,
            CommandType commandType = CommandType.Text, string commandText = null, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return s_dbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType)
                .ExecuteNonQueryAsync(connectionSettings, dbConnection, dbTransaction, commandType, commandText, cancellationToken, parameters);
        }
    }
}
