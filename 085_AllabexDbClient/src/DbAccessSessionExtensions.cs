/*
 * Adapts the calls of DbAccess so callers pass a session context, or in a few overloads bare
 * settings, and forwards each call with the context's ConnectionSettings. Parameter arrays go
 * through Present before they reach DbAccess. The write overloads return a row count taken from
 * the local DataTable rather than from the server. GetUniqueIdEnumerator combines the
 * TableExistsAsync check in DbUtilities with a scalar max query to hand out ids. The class keeps
 * no state, so calls need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.DbClient
{
    /// <summary>
    /// The calls of <see cref="DbAccess"/> made with the session context of a command instead of
    /// bare connection settings. Null entries among the parameters are left out, so callers can
    /// pass optional parameters as they are.
    /// </summary>
    public static class DbAccessSessionExtensions
    {
        /// <summary>
        /// Used by every overload that forwards parameters, so DbAccess never sees a null array or
        /// a null entry.
        /// </summary>
        private static DbParameter[] Present(DbParameter[] parameters)
        {
            // A null array becomes an empty one, and nulls are dropped in order: (a, null, b)
            // gives (a, b). The result is always a new array, so the caller's array is not
            // changed.
            return parameters?.Where(p => p != null).ToArray() ?? Array.Empty<DbParameter>();
        }

        /// <summary>
        /// sessionContext is dereferenced at once, so a null context throws NullReferenceException
        /// before DbAccess is reached. The same holds for every context overload below.
        /// </summary>
        public static Task<DbConnection> GetOpenConnectionAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, CancellationToken cancellationToken = default)
        {
            return dbAccess.GetOpenConnectionAsync(sessionContext.ConnectionSettings, cancellationToken);
        }

        public static Task<DbTransaction> BeginTransactionAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection, CancellationToken cancellationToken = default)
        {
            return dbAccess.BeginTransactionAsync(sessionContext.ConnectionSettings, dbConnection, cancellationToken);
        }

        /// <summary>
        /// A transaction of the connection for work that shares it with other connections of the
        /// pool; it is an ordinary transaction of the connection.
        /// </summary>
        public static Task<DbTransaction> BeginPoolTransactionAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection, CancellationToken cancellationToken = default)
        {
            return dbAccess.BeginTransactionAsync(sessionContext.ConnectionSettings, dbConnection, cancellationToken);
        }

        public static Task CommitTransactionAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbTransaction transaction, CancellationToken cancellationToken = default)
        {
            return dbAccess.CommitTransactionAsync(sessionContext.ConnectionSettings, transaction, cancellationToken);
        }

        public static Task RollbackTransactionAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbTransaction transaction, CancellationToken cancellationToken = default)
        {
            return dbAccess.RollbackTransactionAsync(sessionContext.ConnectionSettings, transaction, cancellationToken);
        }

        /// <summary>
        /// Every argument after sessionContext is optional here, so named arguments pick the
        /// command. The overload below has no transaction parameter.
        /// </summary>
        public static Task<int> ExecuteNonQueryAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection = null, DbTransaction transaction = null,
            CommandType commandType = CommandType.Text, string commandText = null, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return dbAccess.ExecuteNonQueryAsync(sessionContext.ConnectionSettings, dbConnection, transaction, commandType, commandText, cancellationToken, Present(parameters));
        }

        public static Task<int> ExecuteNonQueryAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection,
            CommandType commandType, string commandText, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            // Passes null where the other overload passes a transaction, so the command gets no
            // transaction from this call.
            return dbAccess.ExecuteNonQueryAsync(sessionContext.ConnectionSettings, dbConnection, null, commandType, commandText, cancellationToken, Present(parameters));
        }

        /// <summary>
        /// The command on the connection of the settings, for callers that hold no connection.
        /// </summary>
        public static Task<int> ExecuteNonQueryAsync(this DbAccess dbAccess, ConnectionSettings connectionSettings, DbConnection dbConnection,
            CommandType commandType, string commandText, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            // Same as the overload above, but it takes settings directly and needs no session
            // context.
            return dbAccess.ExecuteNonQueryAsync(connectionSettings, dbConnection, null, commandType, commandText, cancellationToken, Present(parameters));
        }

        public static Task<object> ExecuteScalarAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection = null, DbTransaction transaction = null,
            CommandType commandType = CommandType.Text, string commandText = null, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            // Forwards the transaction and the filtered parameters unchanged.
            return dbAccess.ExecuteScalarAsync(sessionContext.ConnectionSettings, dbConnection, transaction, commandType, commandText, cancellationToken, Present(parameters));
        }

        public static Task<DataSet> ExecuteDataSetAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection = null, DbTransaction transaction = null,
            CommandType commandType = CommandType.Text, string commandText = null, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            // Asks DbAccess for zero ref cursors, the same as the last data set overload.
            return dbAccess.ExecuteDataSetAsync(sessionContext.ConnectionSettings, dbConnection, transaction, commandType, commandText, 0, cancellationToken, Present(parameters));
        }

        public static Task<DataSet> ExecuteDataSetAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection, DbTransaction transaction,
            CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return dbAccess.ExecuteDataSetAsync(sessionContext.ConnectionSettings, dbConnection, transaction, commandType, commandText, refCursorsCount, cancellationToken, Present(parameters));
        }

        public static Task<DataSet> ExecuteDataSetAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection,
            CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            // No transaction parameter exists in this overload, so null is passed in its place.
            return dbAccess.ExecuteDataSetAsync(sessionContext.ConnectionSettings, dbConnection, null, commandType, commandText, refCursorsCount, cancellationToken, Present(parameters));
        }

        /// <summary>
        /// The data set of a command that returns no cursors.
        /// </summary>
        public static Task<DataSet> ExecuteDataSetAsync(this DbAccess dbAccess, ConnectionSettings connectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandType commandType, string commandText, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return dbAccess.ExecuteDataSetAsync(connectionSettings, dbConnection, transaction, commandType, commandText, 0, cancellationToken, Present(parameters));
        }

        public static Task<DataTable> ExecuteDataTableAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection,
            CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            // DbAccess takes no transaction for a data table, so none is passed.
            return dbAccess.ExecuteDataTableAsync(sessionContext.ConnectionSettings, dbConnection, commandType, commandText, refCursorsCount, cancellationToken, Present(parameters));
        }

        public static Task<DbDataReader> ExecuteDataReaderAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection,
            CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            // Always uses CommandBehavior.Default and no transaction. Callers who need either use
            // the overload below.
            return dbAccess.ExecuteDataReaderAsync(sessionContext.ConnectionSettings, dbConnection, null, CommandBehavior.Default, commandType, commandText, refCursorsCount, cancellationToken, Present(parameters));
        }

        public static Task<DbDataReader> ExecuteDataReaderAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection = null, DbTransaction transaction = null,
            CommandType commandType = CommandType.Text, string commandText = null, CommandBehavior commandBehavior = CommandBehavior.Default, int refCursorsCount = 0,
            CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            // DbAccess takes the behaviour before the command type, the reverse of this method's
            // parameter order, so the arguments are reordered here.
            return dbAccess.ExecuteDataReaderAsync(sessionContext.ConnectionSettings, dbConnection, transaction, commandBehavior, commandType, commandText, refCursorsCount, cancellationToken, Present(parameters));
        }

        /// <summary>
        /// Inserts the rows of the data table into the server table and returns how many rows
        /// were written.
        /// </summary>
        public static async Task<int> WriteToServerAsync(this DbAccess dbAccess, ConnectionSettings connectionSettings, DbConnection dbConnection,
            DataTable table, string tableName, CancellationToken cancellationToken = default)
        {
            // The write goes through DbAccess with no transaction. The count is then taken from
            // the table itself.
            await dbAccess.WriteToServerAsync(connectionSettings, dbConnection, null, table, tableName, cancellationToken).ConfigureAwait(false);
            // Counts every row that is not Deleted, whatever its state: 5 rows with 1 deleted
            // gives 4. The result is what the table held, not a figure reported by the server.
            return table.Rows.Cast<DataRow>().Count(row => row.RowState != DataRowState.Deleted);
        }

        /// <summary>
        /// Inserts the rows of the data table into the server table; progress, when given, gets
        /// the number of rows written at the end.
        /// </summary>
        public static async Task<int> WriteToServerAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection,
            DataTable table, string tableName, CancellationToken cancellationToken = default, IProgress<int> progress = null)
        {
            // Passes the session's settings with no transaction, the same as the settings overload
            // above. progress is given the count once, after the write has finished.
            var rows = await dbAccess.WriteToServerAsync(sessionContext.ConnectionSettings, dbConnection, table, tableName, cancellationToken).ConfigureAwait(false);
            progress?.Report(rows);
            return rows;
        }

        public static async Task<int> WriteToServerAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection, DbTransaction transaction,
            DataTable table, string tableName, CancellationToken cancellationToken = default)
        {
            await dbAccess.WriteToServerAsync(sessionContext.ConnectionSettings, dbConnection, transaction, table, tableName, cancellationToken).ConfigureAwait(false);
            // Counts rows the same way as the overload without a transaction.
            return table.Rows.Cast<DataRow>().Count(row => row.RowState != DataRowState.Deleted);
        }

        public static Task<bool> TableExistsAsync(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection, string tableName, CancellationToken cancellationToken = default)
        {
            // A "schema.table" name is split at its first dot by DbUtilities, so a schema given
            // here is honoured.
            return DbUtilities.TableExistsAsync(dbAccess, sessionContext.ConnectionSettings, dbConnection, tableName, cancellationToken);
        }

        /// <summary>
        /// New row ids for the table: count ids following the largest id of the id column, read
        /// once when the enumeration starts; rowsCount, when larger, sets how many are given. A
        /// table that does not exist yet starts at 1. blockSize is how many ids a caller asks for
        /// at least.
        /// </summary>
        public static IEnumerable<int> GetUniqueIdEnumerator(this DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection, DbTransaction transaction,
            string tableName, int blockSize, string schemaName, string idColumn, CancellationToken cancellationToken, int rowsCount = 0)
        {
            // A null or empty schema leaves the bare table name. "audit" and "events" give
            // "audit.events".
            var fullName = string.IsNullOrEmpty(schemaName) ? tableName : schemaName + "." + tableName;
            // Stays 0 when the table does not exist, so the first id handed out is 1.
            var last = 0;
            // Because this is an iterator, this query only runs when MoveNext is first called, and
            // each new enumeration of the result runs it again. GetResult blocks the enumerating
            // thread until the check completes.
            var exists = DbUtilities.TableExistsAsync(dbAccess, sessionContext.ConnectionSettings, dbConnection, fullName, cancellationToken).GetAwaiter().GetResult();
            if (exists)
            {
                // The id column is quoted and the table name is used as given. coalesce turns the
                // max of an empty table into 0, so an existing but empty table also starts at 1.
                var max = dbAccess.ExecuteScalarAsync(sessionContext.ConnectionSettings, dbConnection, transaction, CommandType.Text,
                    $"select coalesce(max(\"{idColumn}\"), 0) from {fullName}", cancellationToken).GetAwaiter().GetResult();
                // The scalar may come back as a long or some other numeric type. Convert.ToInt32
                // throws OverflowException when the value is outside the int range.
                last = Convert.ToInt32(max);
            }
            // Example: largest id 41, blockSize 10, rowsCount 25 gives count 25, so the ids run
            // from 42 to 66. With rowsCount 0 the ids run from 42 to 51.
            var count = Math.Max(blockSize, rowsCount);
            // Ids are computed from the one value read, and nothing reserves them in the database.
            // Two enumerations that read the same max therefore yield the same ids.
            for (var i = 1; i <= count; i++)
                yield return last + i;
        }

        /// <summary>
        /// The reference to a database object (a function call, a table) as the server kind needs
        /// it: SQL Server objects live in the dbo schema, the other servers find them on their
        /// search path.
        /// </summary>
        public static string ResolveReference(this DbAccess dbAccess, string reference)
        {
            // Only a reference without any dot gets the prefix, and a dot anywhere counts, even
            // inside arguments. So "GetItems(1)" becomes "dbo.GetItems(1)", while "sales.Orders"
            // and "f(1.5)" stay as they are.
            return dbAccess.DataSourceType == DataSourceTypes.SqlServer && reference.IndexOf('.') < 0 ? "dbo." + reference : reference;
        }
    }
}
