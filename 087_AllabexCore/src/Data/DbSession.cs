/*
 * Binds one DbAccess to one ConnectionSettings, so callers run commands without passing the
 * settings each time. GetOpenConnectionAsync gives a newly opened connection; the Execute methods
 * then run on whatever connection the caller passes in, and the caller owns and disposes it. Of
 * the Execute methods, only ExecuteScalarAsync takes a transaction; the others pass none.
 */
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Work on one data source through the database access of its kind of server: opens connections
    /// (listening to the server's info messages from the start), makes parameters and runs commands
    /// on a given connection.
    /// </summary>
    public class DbSession
    {
        public DbSession(DbAccess dbAccess, ConnectionSettings connectionSettings)
        {
            DbAccess = dbAccess;
            ConnectionSettings = connectionSettings;
        }

        public DbAccess DbAccess { get; }

        public ConnectionSettings ConnectionSettings { get; }

        public async Task<DbConnection> GetOpenConnectionAsync(CancellationToken cancellationToken = default)
        {
            var connection = await DbAccess.GetOpenConnectionAsync(ConnectionSettings, cancellationToken).ConfigureAwait(false);
            // Called before the connection is returned, so it is attached before the caller can
            // run any command on it; its return value is not kept.
            DbAccess.GetInfoMessagesListener(connection);
            return connection;
        }

        public DbParameter Param(string name, object value, ParameterDirection direction = ParameterDirection.Input)
        {
            // The arguments are reordered: Param takes the value before the direction, while
            // CreateParameter takes the direction first.
            return DbAccess.CreateParameter(name, direction, value);
        }

        public Task<int> ExecuteNonQueryAsync(DbConnection connection, CommandType commandType, string commandText,
            CancellationToken cancellationToken, params DbParameter[] parameters)
        {
            // A null transaction is passed; to run inside a transaction, use ExecuteScalarAsync,
            // which forwards one.
            return DbAccess.ExecuteNonQueryAsync(ConnectionSettings, connection, null, commandType, commandText, cancellationToken, parameters);
        }

        public Task<object> ExecuteScalarAsync(DbConnection connection, DbTransaction transaction, CommandType commandType, string commandText,
            CancellationToken cancellationToken, params DbParameter[] parameters)
        {
            return DbAccess.ExecuteScalarAsync(ConnectionSettings, connection, transaction, commandType, commandText, cancellationToken, parameters);
        }

        public Task<DataSet> ExecuteDataSetAsync(DbConnection connection, CommandType commandType, string commandText, int refCursorsCount,
            CancellationToken cancellationToken, params DbParameter[] parameters)
        {
            // refCursorsCount is passed to DbAccess unchanged.
            return DbAccess.ExecuteDataSetAsync(ConnectionSettings, connection, null, commandType, commandText, refCursorsCount, cancellationToken, parameters);
        }
    }
}
