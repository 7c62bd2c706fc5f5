using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.DbClient
{
    /// <summary>
    /// Access to one kind of database server: connections, parameters, commands and transactions.
    /// Every command method takes the connection settings and an open connection; with no
    /// connection given, the method opens its own for the call and closes it afterwards.
    /// </summary>
    public abstract class DbAccess
    {
        protected DbAccess(DataSourceTypes dataSourceType)
        {
            DataSourceType = dataSourceType;
        }

        /// <summary>
        /// Kind of server this access works with.
        /// </summary>
        public DataSourceTypes DataSourceType { get; }

        /// <summary>
        /// Provider factory of the server kind.
        /// </summary>
        protected abstract DbProviderFactory Factory { get; }

        /// <summary>
        /// Connection string built from the settings.
        /// </summary>
        public abstract string GetConnectionString(ConnectionSettings connectionSettings);

        /// <summary>
        /// Connection settings read from a connection string of this server kind.
        /// </summary>
        public abstract ConnectionSettings BuildConnectionSettings(string connectionString);

        /// <summary>
        /// Name of the server's system database.
        /// </summary>
        public abstract string GetMasterDatabase();

        /// <summary>
        /// Name of a temporary table as the server spells it.
        /// </summary>
        protected abstract string GetTempTableName(string tableName);

        /// <summary>
        /// Server type of a column holding values of the given .NET type.
        /// </summary>
        protected abstract string GetColumnType(Type type);

        #region Parameters

        /// <summary>
        /// Parameter name as it is stored on the parameter; a leading '@' or ':' is dropped.
        /// </summary>
        protected virtual string GetParameterName(string name)
        {
            return name?.TrimStart('@', ':');
        }

        /// <summary>
        /// Text that stands for the parameter inside a query.
        /// </summary>
        public virtual string GetParameterPlaceholder(string parameterName)
        {
            return "@" + parameterName;
        }

        /// <summary>
        /// Applies a server-specific type to a provider parameter.
        /// </summary>
        protected virtual void SetSpecificType(DbParameter parameter, DbSpecificType specificType)
        {
            if (specificType == DbSpecificType.Text)
                parameter.DbType = DbType.String;
        }

        public DbParameter CreateParameter(string name, object value)
        {
            return CreateParameter(name, ParameterDirection.Input, value, null);
        }

        public DbParameter CreateParameter(string name, ParameterDirection direction, object value)
        {
            return CreateParameter(name, direction, value, null);
        }

        /// <summary>
        /// Creates a parameter that can be passed to several commands; null values are sent as
        /// database NULL.
        /// </summary>
        public DbParameter CreateParameter(string name, ParameterDirection direction, object value, DbSpecificType? specificType)
        {
            var parameter = Factory.CreateParameter();
            parameter.ParameterName = GetParameterName(name);
            parameter.Direction = direction;
            parameter.Value = value ?? DBNull.Value;
            if (specificType != null && specificType.Value != DbSpecificType.Default)
                SetSpecificType(parameter, specificType.Value);
            return new ReusableDbParameter(parameter);
        }

        #endregion

        #region Connections and transactions

        public virtual DbConnection GetOpenConnection(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
        {
            var connection = CreateConnection(connectionSettings);
            connection.Open();
            return connection;
        }

        public virtual async Task<DbConnection> GetOpenConnectionAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken = default)
        {
            var connection = CreateConnection(connectionSettings);
            try
            {
                await connection.OpenAsync(cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            return connection;
        }

        protected virtual DbConnection CreateConnection(ConnectionSettings connectionSettings)
        {
            var connection = Factory.CreateConnection();
            connection.ConnectionString = GetConnectionString(connectionSettings);
            return connection;
        }

        public DbTransaction BeginTransaction(ConnectionSettings connectionSettings, DbConnection dbConnection)
        {
            return dbConnection.BeginTransaction();
        }

        public Task<DbTransaction> BeginTransactionAsync(ConnectionSettings connectionSettings, DbConnection dbConnection, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(dbConnection.BeginTransaction());
        }

        public void CommitTransaction(ConnectionSettings connectionSettings, DbTransaction transaction)
        {
            transaction.Commit();
        }

        public Task CommitTransactionAsync(ConnectionSettings connectionSettings, DbTransaction transaction, CancellationToken cancellationToken = default)
        {
            transaction.Commit();
            return Task.CompletedTask;
        }

        public void RollbackTransaction(ConnectionSettings connectionSettings, DbTransaction transaction)
        {
            transaction.Rollback();
        }

        public Task RollbackTransactionAsync(ConnectionSettings connectionSettings, DbTransaction transaction, CancellationToken cancellationToken = default)
        {
            transaction.Rollback();
            return Task.CompletedTask;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Creates a command on the connection. The parameters (but null ones) are added as they are, so plain
        /// provider parameters belong to this command from then on.
        /// </summary>
        public DbCommand CreateCommand(DbConnection dbConnection, DbTransaction transaction, CommandType commandType, string commandText, int commandTimeout, params DbParameter[] parameters)
        {
            var command = dbConnection.CreateCommand();
            command.Transaction = transaction;
            command.CommandType = commandType;
            command.CommandText = commandText;
            command.CommandTimeout = commandTimeout;
            foreach (var parameter in (parameters ?? Array.Empty<DbParameter>()).Where(p => p != null))
            {
                command.Parameters.Add(Unwrap(parameter));
            }
            return command;
        }

        private static DbParameter Unwrap(DbParameter parameter)
        {
            return parameter is ReusableDbParameter reusable ? reusable.DbParameter : parameter;
        }

        /// <summary>
        /// Command for one call: stored procedure calls are shaped the way the server runs them.
        /// </summary>
        protected virtual DbCommand PrepareCommand(ConnectionSettings connectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandType commandType, string commandText, DbParameter[] parameters)
        {
            var command = CreateCommand(dbConnection, transaction, commandType, commandText, connectionSettings?.CommandTimeout ?? 0, parameters);
            BeforeExecuteCommand?.Invoke(command, connectionSettings);
            return command;
        }

        /// <summary>
        /// Raised with each command about to run and its connection settings (the SQL trace follows it).
        /// </summary>
        public static event Action<DbCommand, ConnectionSettings> BeforeExecuteCommand;

        /// <summary>
        /// Raised with each command that ran, its connection settings, the data set it read (null for other results) and
        /// the error it failed with (null when it did not); the SQL trace takes the end of its queries from it.
        /// </summary>
        public static event Action<DbCommand, ConnectionSettings, DataSet, Exception> AfterExecuteCommand;

        /// <summary>
        /// Reads the output parameters from the current row of the reader, for servers that return
        /// them as a result row.
        /// </summary>
        protected virtual void ReadOutputParameters(DbDataReader reader, DbParameter[] parameters)
        {
        }

        /// <summary>
        /// Fills a data set from the command's result sets.
        /// </summary>
        protected virtual async Task<DataSet> ReadDataSetAsync(DbCommand command, DbParameter[] parameters, int refCursorsCount, CancellationToken cancellationToken)
        {
            var dataSet = new DataSet();
            using (var reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false))
            {
                LoadTables(dataSet, reader);
            }
            return dataSet;
        }

        /// <summary>
        /// Loads every result set of the reader as a table; the reader is closed after the last.
        /// The tables carry no primary key (as an adapter's Fill leaves them), so a key column can be dropped.
        /// </summary>
        protected static void LoadTables(DataSet dataSet, DbDataReader reader)
        {
            while (!reader.IsClosed)
            {
                var table = new DataTable();
                table.Load(reader);
                table.PrimaryKey = null;
                dataSet.Tables.Add(table);
            }
        }

        /// <summary>
        /// Runs the action on the given connection, or on a connection opened for the call.
        /// Parameters are released from the command afterwards, so they can be passed again.
        /// </summary>
        private async Task<T> RunAsync<T>(ConnectionSettings connectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandType commandType, string commandText, DbParameter[] parameters, Func<DbCommand, Task<T>> action, CancellationToken cancellationToken)
        {
            var ownConnection = dbConnection == null;
            var connection = dbConnection ?? await GetOpenConnectionAsync(connectionSettings, cancellationToken).ConfigureAwait(false);
            try
            {
                using var command = PrepareCommand(connectionSettings, connection, transaction, commandType, commandText, parameters ?? Array.Empty<DbParameter>());
                try
                {
                    var result = await action(command).ConfigureAwait(false);
                    AfterExecuteCommand?.Invoke(command, connectionSettings, result as DataSet, null);
                    return result;
                }
                catch (Exception exception)
                {
                    AfterExecuteCommand?.Invoke(command, connectionSettings, null, exception);
                    throw;
                }
                finally
                {
                    command.Parameters.Clear();
                }
            }
            finally
            {
                if (ownConnection)
                    connection.Dispose();
            }
        }

        public int ExecuteNonQuery(ConnectionSettings customConnectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandType commandType, string commandText, params DbParameter[] parameters)
        {
            return ExecuteNonQueryAsync(customConnectionSettings, dbConnection, transaction, commandType, commandText, default, parameters).GetAwaiter().GetResult();
        }

        public Task<int> ExecuteNonQueryAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection,
            CommandType commandType, string commandText, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return ExecuteNonQueryAsync(customConnectionSettings, dbConnection, null, commandType, commandText, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command and returns the number of rows it changed. Output parameters get the
        /// values the server returned.
        /// </summary>
        public async Task<int> ExecuteNonQueryAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection, DbTransaction dbTransaction,
            CommandType commandType, string commandText, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return await RunAsync(customConnectionSettings, dbConnection, dbTransaction, commandType, commandText, parameters, async command =>
            {
                using var reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
                if (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
                    ReadOutputParameters(reader, parameters);
                while (await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                {
                }
                reader.Close();
                return reader.RecordsAffected;
            }, cancellationToken).ConfigureAwait(false);
        }

        public object ExecuteScalar(ConnectionSettings customConnectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandType commandType, string commandText, params DbParameter[] parameters)
        {
            return ExecuteScalarAsync(customConnectionSettings, dbConnection, transaction, commandType, commandText, default, parameters).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the command and returns the first column of the first row, or null when there is
        /// no row.
        /// </summary>
        public async Task<object> ExecuteScalarAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection, DbTransaction dbTransaction,
            CommandType commandType, string commandText, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return await RunAsync(customConnectionSettings, dbConnection, dbTransaction, commandType, commandText, parameters, async command =>
            {
                object result = null;
                using var reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
                if (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
                {
                    if (reader.FieldCount > 0)
                        result = reader.GetValue(0);
                    ReadOutputParameters(reader, parameters);
                }
                return result;
            }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Calls a scalar function given as "name(arguments)" and returns its value.
        /// </summary>
        public async Task<object> ExecuteScalarFunctionAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection, DbTransaction transaction,
            string functionCall, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return await ExecuteScalarAsync(customConnectionSettings, dbConnection, transaction, CommandType.Text, "select " + functionCall,
                cancellationToken, parameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Calls a scalar function given as "name(arguments)" on the connection and returns its value.
        /// </summary>
        public object ExecuteScalarFunction(ConnectionSettings customConnectionSettings, DbConnection dbConnection, string functionCall, params DbParameter[] parameters)
        {
            return ExecuteScalarFunctionAsync(customConnectionSettings, dbConnection, null, functionCall, default, parameters).GetAwaiter().GetResult();
        }

        public DataSet ExecuteDataSet(ConnectionSettings customConnectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandType commandType, string commandText, int refCursorsCount, params DbParameter[] parameters)
        {
            return ExecuteDataSetAsync(customConnectionSettings, dbConnection, transaction, commandType, commandText, refCursorsCount, default, parameters).GetAwaiter().GetResult();
        }

        public DataSet ExecuteDataSet(ConnectionSettings customConnectionSettings, DbConnection dbConnection,
            CommandType commandType, string commandText, int refCursorsCount, params DbParameter[] parameters)
        {
            return ExecuteDataSet(customConnectionSettings, dbConnection, null, commandType, commandText, refCursorsCount, parameters);
        }

        public Task<DataSet> ExecuteDataSetAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection,
            CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return ExecuteDataSetAsync(customConnectionSettings, dbConnection, null, commandType, commandText, refCursorsCount, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command and returns its result sets as tables. refCursorsCount tells how many
        /// cursors a procedure returns, on servers that return result sets as cursors.
        /// </summary>
        public async Task<DataSet> ExecuteDataSetAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return await RunAsync(customConnectionSettings, dbConnection, transaction, commandType, commandText, parameters,
                command => ReadDataSetAsync(command, parameters, refCursorsCount, cancellationToken), cancellationToken).ConfigureAwait(false);
        }

        public Task<DataTable> ExecuteDataTableAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection,
            CommandType commandType, string commandText, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return ExecuteDataTableAsync(customConnectionSettings, dbConnection, null, commandType, commandText, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command and returns its first result set, or an empty table.
        /// </summary>
        public async Task<DataTable> ExecuteDataTableAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandType commandType, string commandText, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            var dataSet = await ExecuteDataSetAsync(customConnectionSettings, dbConnection, transaction, commandType, commandText, 1, cancellationToken, parameters).ConfigureAwait(false);
            if (dataSet.Tables.Count == 0)
                return new DataTable();
            var table = dataSet.Tables[0];
            dataSet.Tables.Remove(table);
            return table;
        }

        /// <summary>
        /// Runs the command and returns its first result set, left in the DataSet that read it, or
        /// an empty table; refCursorsCount as in ExecuteDataSetAsync.
        /// </summary>
        public async Task<DataTable> ExecuteDataTableAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection,
            CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            var dataSet = await ExecuteDataSetAsync(customConnectionSettings, dbConnection, null, commandType, commandText, refCursorsCount, cancellationToken, parameters).ConfigureAwait(false);
            return dataSet.Tables.Count == 0 ? new DataTable() : dataSet.Tables[0];
        }

        public DbDataReader ExecuteDataReader(ConnectionSettings customConnectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandBehavior behavior, CommandType commandType, string commandText, int refCursorsCount, params DbParameter[] parameters)
        {
            return ExecuteDataReaderAsync(customConnectionSettings, dbConnection, transaction, behavior, commandType, commandText, refCursorsCount, default, parameters).GetAwaiter().GetResult();
        }

        public Task<DbDataReader> ExecuteDataReaderAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection,
            CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return ExecuteDataReaderAsync(customConnectionSettings, dbConnection, null, CommandBehavior.Default, commandType, commandText, refCursorsCount, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command and returns an open reader, which the caller reads and closes. With no
        /// connection given, the connection opened for the call closes with the reader.
        /// </summary>
        public async Task<DbDataReader> ExecuteDataReaderAsync(ConnectionSettings customConnectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandBehavior behavior, CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            var connection = dbConnection;
            if (connection == null)
            {
                connection = await GetOpenConnectionAsync(customConnectionSettings, cancellationToken).ConfigureAwait(false);
                behavior |= CommandBehavior.CloseConnection;
            }
            var command = PrepareCommand(customConnectionSettings, connection, transaction, commandType, commandText, parameters ?? Array.Empty<DbParameter>());
            try
            {
                return await command.ExecuteReaderAsync(behavior, cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                if (dbConnection == null)
                    connection.Dispose();
                throw;
            }
            finally
            {
                command.Parameters.Clear();
            }
        }

        #endregion

        #region Temporary tables

        /// <summary>
        /// Creates (anew) a temporary table with the given column definitions and returns the name
        /// the server knows it by.
        /// </summary>
        public async Task<string> CreateTempTableAsync(string tableName, ConnectionSettings connectionSettings, DbConnection dbConnection,
            DbTransaction transaction, string[] columns, CancellationToken cancellationToken = default)
        {
            var tempName = GetTempTableName(tableName);
            await ExecuteNonQueryAsync(connectionSettings, dbConnection, transaction, CommandType.Text, GetDropTempTableText(tempName), cancellationToken).ConfigureAwait(false);
            var script = GetCreateTempTableText(tempName, columns);
            await ExecuteNonQueryAsync(connectionSettings, dbConnection, transaction, CommandType.Text, script, cancellationToken).ConfigureAwait(false);
            return tempName;
        }

        /// <summary>
        /// Creates a temporary table shaped like the data table, named after it, and copies its
        /// rows into it. Returns the name the server knows the table by.
        /// </summary>
        public async Task<string> CreateTempTableAsync(ConnectionSettings connectionSettings, DbConnection dbConnection, DbTransaction transaction,
            DataTable table, CancellationToken cancellationToken = default)
        {
            var columns = table.Columns.Cast<DataColumn>()
                .Select(column => QuoteColumnName(column.ColumnName) + " " + GetColumnType(column.DataType))
                .ToArray();
            var tempName = await CreateTempTableAsync(table.TableName, connectionSettings, dbConnection, transaction, columns, cancellationToken).ConfigureAwait(false);
            await WriteToServerAsync(connectionSettings, dbConnection, transaction, table, tempName, cancellationToken).ConfigureAwait(false);
            return tempName;
        }

        /// <summary>
        /// Inserts the rows of the data table into the server table, column by column name.
        /// </summary>
        public async Task WriteToServerAsync(ConnectionSettings connectionSettings, DbConnection dbConnection, DbTransaction transaction,
            DataTable table, string tableName, CancellationToken cancellationToken = default)
        {
            var columns = table.Columns.Cast<DataColumn>().ToList();
            if (columns.Count == 0) return;
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                var parameters = columns.Select((column, i) => CreateParameter("p" + i, row[column])).ToArray();
                var text = $"insert into {tableName} ({string.Join(", ", columns.Select(c => QuoteColumnName(c.ColumnName)))}) values ({string.Join(", ", parameters.Select(p => GetParameterPlaceholder(p.ParameterName)))})";
                await ExecuteNonQueryAsync(connectionSettings, dbConnection, transaction, CommandType.Text, text, cancellationToken, parameters).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Inserts rows of SQL literals into the temporary table (named as for CreateTempTableAsync). The
        /// columns may be given as their definitions ("name type"): the name is the text before the first space.
        /// </summary>
        public async Task InsertValuesAsync(string tableName, ConnectionSettings connectionSettings, DbConnection dbConnection,
            string[] columns, List<IEnumerable<string>> rows, CancellationToken cancellationToken = default)
        {
            await InsertValuesAsync(tableName, connectionSettings, dbConnection, null, columns, rows, cancellationToken).ConfigureAwait(false);
        }

        public async Task InsertValuesAsync(string tableName, ConnectionSettings connectionSettings, DbConnection dbConnection, DbTransaction transaction,
            string[] columns, List<IEnumerable<string>> rows, CancellationToken cancellationToken = default)
        {
            var tempName = GetTempTableName(tableName);
            var names = string.Join(", ", columns.Select(column => column.Trim().Split(' ')[0]));
            foreach (var row in rows)
            {
                var text = $"insert into {tempName} ({names}) values ({string.Join(", ", row.Select(value => value ?? "null"))})";
                await ExecuteNonQueryAsync(connectionSettings, dbConnection, transaction, CommandType.Text, text, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A column name of a temporary table as the server reads it (a name such as current_date may be a keyword).
        /// </summary>
        protected virtual string QuoteColumnName(string name) => name;

        protected virtual string GetDropTempTableText(string tempName)
        {
            return $"drop table if exists {tempName};";
        }

        protected virtual string GetCreateTempTableText(string tempName, string[] columns)
        {
            var sb = new StringBuilder();
            sb.Append("create table ").Append(tempName).Append(" (").Append(string.Join(", ", columns)).Append(");");
            return sb.ToString();
        }

        #endregion

        #region Info messages

        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<DbConnection, InfoMessagesListener> m_infoMessagesListeners =
            new System.Runtime.CompilerServices.ConditionalWeakTable<DbConnection, InfoMessagesListener>();

        /// <summary>
        /// The listener of the server's info messages on the connection; it is attached on the first call.
        /// </summary>
        public InfoMessagesListener GetInfoMessagesListener(DbConnection connection)
        {
            return m_infoMessagesListeners.GetValue(connection, c =>
            {
                var listener = new InfoMessagesListener();
                SubscribeInfoMessages(c, listener);
                return listener;
            });
        }

        /// <summary>
        /// Passes the server's info messages on the connection to the listener (servers that send none: nothing).
        /// </summary>
        protected virtual void SubscribeInfoMessages(DbConnection connection, InfoMessagesListener listener)
        {
        }

        #endregion
    }
}
