using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Base of the server-side adapters: the data source of the context, command arguments for it
    /// and the database access of its kind of server.
    /// </summary>
    public abstract class BaseAdapter : IAdapter
    {
        protected BaseAdapter(IAdapterContext context)
        {
            Context = context;
        }

        public IAdapterContext Context { get; }

        /// <summary>
        /// Data source the adapter works on.
        /// </summary>
        public DataSource DataSource => Context.DataSource;

        /// <summary>
        /// Command arguments for the adapter's data source.
        /// </summary>
        public CommandArguments Arguments => new CommandArguments(DataSource);

        /// <summary>
        /// Database access for the adapter's data source.
        /// </summary>
        public DbAccess DbAccess => GetDbAccess();

        /// <summary>
        /// Session on the adapter's data source.
        /// </summary>
        public DbSession DbSession => new DbSession(DbAccess, DataSource.ConnectionSettings);

        public DbAccess GetDbAccess()
        {
            return Context.DbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
        }

        /// <summary>
        /// Database access for the server kind of the session's connection.
        /// </summary>
        public DbAccess GetDbAccess(IDbSessionContext sessionContext)
        {
            return Context.DbAccessProvider.ResolveDbAccess(sessionContext.ConnectionSettings.DataSourceType);
        }

        public DbAccess GetDbAccess(CommandArguments arguments)
        {
            return Context.DbAccessProvider.ResolveDbAccess(arguments.ConnectionSettings.DataSourceType);
        }

        /// <summary>
        /// A context on the data source of the caller's arguments (the request's session), with this
        /// adapter's database access provider.
        /// </summary>
        protected IAdapterContext ContextOf(CommandArguments arguments)
        {
            return new AdapterContext(arguments.DataSource ?? new DataSource(arguments), Context.DbAccessProvider);
        }

        /// <summary>
        /// Parameter of a command for the adapter's kind of server.
        /// </summary>
        protected System.Data.Common.DbParameter Param(string name, object value)
        {
            return DbAccess.CreateParameter(name, value);
        }

        /// <summary>
        /// Runs the command on the adapter's data source and returns its result sets.
        /// </summary>
        protected System.Threading.Tasks.Task<System.Data.DataSet> ExecuteDataSetAsync(System.Data.CommandType commandType, string commandText, int refCursorsCount,
            System.Threading.CancellationToken cancellationToken, params System.Data.Common.DbParameter[] parameters)
        {
            return DbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, null, commandType, commandText, refCursorsCount, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command on the adapter's data source and returns its first result set.
        /// </summary>
        protected System.Threading.Tasks.Task<System.Data.DataTable> ExecuteDataTableAsync(System.Data.CommandType commandType, string commandText, int refCursorsCount,
            System.Threading.CancellationToken cancellationToken, params System.Data.Common.DbParameter[] parameters)
        {
            return DbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, commandType, commandText, refCursorsCount, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command on the adapter's data source and returns the number of rows it changed.
        /// </summary>
        protected System.Threading.Tasks.Task<int> ExecuteNonQueryAsync(System.Data.CommandType commandType, string commandText,
            System.Threading.CancellationToken cancellationToken, params System.Data.Common.DbParameter[] parameters)
        {
            return DbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, commandType, commandText, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command on the given connection (a new one, closed with the reader, when null) and
        /// returns an open reader of its result sets; the caller reads and disposes it.
        /// </summary>
        protected System.Threading.Tasks.Task<System.Data.Common.DbDataReader> ExecuteDataReaderAsync(System.Data.Common.DbConnection connection, System.Data.CommandType commandType, string commandText,
            int refCursorsCount, System.Threading.CancellationToken cancellationToken, params System.Data.Common.DbParameter[] parameters)
        {
            return DbAccess.ExecuteDataReaderAsync(DataSource.ConnectionSettings, connection, commandType, commandText, refCursorsCount, cancellationToken, parameters);
        }

        /// <summary>
        /// Opens a connection to the adapter's data source; the caller disposes it.
        /// </summary>
        protected System.Threading.Tasks.Task<System.Data.Common.DbConnection> GetOpenConnectionAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            return DbAccess.GetOpenConnectionAsync(DataSource.ConnectionSettings, cancellationToken);
        }

        /// <summary>
        /// Parameter of a command for the adapter's kind of server, with its direction.
        /// </summary>
        protected System.Data.Common.DbParameter Param(string name, System.Data.ParameterDirection direction, object value)
        {
            return DbAccess.CreateParameter(name, direction, value);
        }

        /// <summary>
        /// Parameter of a command for the adapter's kind of server with its direction and no value
        /// (an output parameter, filled by the call).
        /// </summary>
        protected System.Data.Common.DbParameter Param(string name, System.Data.ParameterDirection direction)
        {
            return DbAccess.CreateParameter(name, direction, null);
        }

        /// <summary>
        /// Parameter of a command for the adapter's kind of server, with its direction and whether it accepts null.
        /// </summary>
        protected System.Data.Common.DbParameter Param(string name, System.Data.ParameterDirection direction, object value, bool isNullable)
        {
            var parameter = DbAccess.CreateParameter(name, direction, value);
            parameter.IsNullable = isNullable;
            return parameter;
        }

        /// <summary>
        /// Runs the command on the given connection (a new one when null) and returns its result sets.
        /// </summary>
        protected System.Threading.Tasks.Task<System.Data.DataSet> ExecuteDataSetAsync(System.Data.Common.DbConnection connection, System.Data.CommandType commandType, string commandText, int refCursorsCount,
            System.Threading.CancellationToken cancellationToken, params System.Data.Common.DbParameter[] parameters)
        {
            return DbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, connection, null, commandType, commandText, refCursorsCount, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command on the given connection (a new one when null) and returns the number of rows it changed.
        /// </summary>
        protected System.Threading.Tasks.Task<int> ExecuteNonQueryAsync(System.Data.Common.DbConnection connection, System.Data.CommandType commandType, string commandText,
            System.Threading.CancellationToken cancellationToken, params System.Data.Common.DbParameter[] parameters)
        {
            return DbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, connection, null, commandType, commandText, cancellationToken, parameters);
        }

        protected System.Threading.Tasks.Task<int> ExecuteNonQueryAsync(System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction, System.Data.CommandType commandType, string commandText,
            System.Threading.CancellationToken cancellationToken, params System.Data.Common.DbParameter[] parameters)
        {
            return DbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, connection, transaction, commandType, commandText, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command on the given connection and returns the first column of the first row, or null.
        /// </summary>
        protected System.Threading.Tasks.Task<object> ExecuteScalarAsync(System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction, System.Data.CommandType commandType, string commandText,
            System.Threading.CancellationToken cancellationToken, params System.Data.Common.DbParameter[] parameters)
        {
            return DbAccess.ExecuteScalarAsync(DataSource.ConnectionSettings, connection, transaction, commandType, commandText, cancellationToken, parameters);
        }

        protected System.Threading.Tasks.Task<object> ExecuteScalarAsync(System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction, System.Data.CommandType commandType, string commandText,
            params System.Data.Common.DbParameter[] parameters)
        {
            return ExecuteScalarAsync(connection, transaction, commandType, commandText, default, parameters);
        }

        /// <summary>
        /// Runs the command on the given connection (a new one when null) and returns its first result set.
        /// </summary>
        protected System.Threading.Tasks.Task<System.Data.DataTable> ExecuteDataTableAsync(System.Data.Common.DbConnection connection, System.Data.CommandType commandType, string commandText, int refCursorsCount,
            System.Threading.CancellationToken cancellationToken = default, params System.Data.Common.DbParameter[] parameters)
        {
            return DbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, connection, commandType, commandText, refCursorsCount, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs the command in the transaction of the given connection and returns its result sets.
        /// </summary>
        protected System.Threading.Tasks.Task<System.Data.DataSet> ExecuteDataSetAsync(System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction, System.Data.CommandType commandType, string commandText, int refCursorsCount,
            System.Threading.CancellationToken cancellationToken, params System.Data.Common.DbParameter[] parameters)
        {
            return DbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, connection, transaction, commandType, commandText, refCursorsCount, cancellationToken, parameters);
        }

        /// <summary>
        /// Starts a transaction on the open connection.
        /// </summary>
        protected async System.Threading.Tasks.Task<System.Data.Common.DbTransaction> BeginTransactionAsync(System.Data.Common.DbConnection connection, System.Threading.CancellationToken cancellationToken = default)
        {
#if NETFRAMEWORK
            return await DbAccess.BeginTransactionAsync(DataSource.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false);
#else
            return await connection.BeginTransactionAsync(cancellationToken).ConfigureAwait(false);
#endif
        }

        /// <summary>
        /// Creates a temporary table of the columns (given as "name type") on the connection and gives
        /// its name on the adapter's kind of server; SQL Server's "bit" column is a boolean on the others.
        /// </summary>
        protected async System.Threading.Tasks.Task<string> CreateTempTableAsync(string tableName, System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction,
            string[] columns, System.Threading.CancellationToken cancellationToken = default)
        {
            var name = Allabex.DbClient.DbUtilities.GetDbTempTableName(tableName, DataSource.DataSourceType);
            if (DataSource.DataSourceType != Allabex.DbClient.DataSourceTypes.MSSQL)
                columns = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(columns, column =>
                    System.Text.RegularExpressions.Regex.Replace(column, @"\s+bit\s*$", " boolean", System.Text.RegularExpressions.RegexOptions.IgnoreCase)));
            var text = DataSource.DataSourceType == Allabex.DbClient.DataSourceTypes.MSSQL
                ? $"create table {name} ({string.Join(", ", columns)})"
                : $"create temp table {name} ({string.Join(", ", columns)})";
            await DbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, connection, transaction, System.Data.CommandType.Text, text, cancellationToken).ConfigureAwait(false);
            return name;
        }

        /// <summary>
        /// Inserts the rows into the table: each row gives the columns' values as SQL literals (null: NULL).
        /// The columns may be given as their definitions ("name type", as for CreateTempTableAsync): the name
        /// is the text before the first space.
        /// </summary>
        protected async System.Threading.Tasks.Task InsertValuesAsync(string tableName, System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction,
            string[] columns, System.Collections.Generic.List<string[]> values, System.Threading.CancellationToken cancellationToken = default, params System.Data.Common.DbParameter[] parameters)
        {
            var names = string.Join(", ", System.Linq.Enumerable.Select(columns, column => column.Trim().Split(' ')[0]));
            foreach (var row in values)
            {
                var text = $"insert into {tableName} ({names}) values ({string.Join(", ", System.Linq.Enumerable.Select(row, value => value ?? "null"))})";
                await DbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, connection, transaction, System.Data.CommandType.Text, text, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Inserts the rows (SQL literals per column) into the temporary table made by CreateTempTableAsync
        /// (the table's name on the adapter's kind of server).
        /// </summary>
        protected System.Threading.Tasks.Task InsertValuesAsync(string tableName, System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction,
            string[] columns, System.Collections.Generic.List<System.Collections.Generic.IEnumerable<string>> values, System.Threading.CancellationToken cancellationToken = default)
        {
            var name = Allabex.DbClient.DbUtilities.GetDbTempTableName(tableName, DataSource.DataSourceType);
            return InsertValuesAsync(name, connection, transaction, columns, System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(values, System.Linq.Enumerable.ToArray)), cancellationToken);
        }

        /// <summary>
        /// Inserts the rows into the table; the columns are given as one comma-separated list.
        /// </summary>
        protected System.Threading.Tasks.Task InsertValuesAsync(string tableName, System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction,
            string columns, System.Collections.Generic.List<string[]> values, System.Threading.CancellationToken cancellationToken = default)
        {
            return InsertValuesAsync(tableName, connection, transaction, columns.Split(','), values, cancellationToken);
        }
    }
}
