using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Npgsql;

namespace Allabex.DbClient
{
    /// <summary>
    /// Access to PostgreSQL. Stored procedures are functions whose arguments are named "v_" plus
    /// the parameter name; a call passes its input parameters by name, output parameters are read
    /// from the columns of the same names in the first result row, and result sets a function
    /// returns as refcursors are fetched into tables.
    /// </summary>
    public class NpgsqlDbAccess : DbAccess
    {
        private const string ARG_PREFIX = "v_";

        public NpgsqlDbAccess() : base(DataSourceTypes.PostgreSql)
        {
        }

        protected override DbProviderFactory Factory => NpgsqlFactory.Instance;

        public override string GetConnectionString(ConnectionSettings connectionSettings)
        {
            var builder = new NpgsqlConnectionStringBuilder();
            var server = connectionSettings.Server ?? string.Empty;
            var portIndex = server.LastIndexOf(':');
            if (portIndex > 0 && int.TryParse(server.Substring(portIndex + 1), out var port))
            {
                builder.Host = server.Substring(0, portIndex);
                builder.Port = port;
            }
            else
            {
                builder.Host = server;
            }
            builder.Database = connectionSettings.DataBase;
            builder.Username = connectionSettings.UserName;
            builder.Password = connectionSettings.Password;
            if (connectionSettings.ConnectionTimeout > 0)
                builder.Timeout = connectionSettings.ConnectionTimeout;
            builder.CommandTimeout = connectionSettings.CommandTimeout;
            if (!string.IsNullOrEmpty(connectionSettings.AppName))
                builder.ApplicationName = connectionSettings.AppName;
            return builder.ConnectionString;
        }

        /// <summary>
        /// The connection signs in with the user name and password of the settings only (Npgsql fills an empty one
        /// from PGUSER, PGPASSWORD, the passfile or the OS user): an empty user name is refused as a wrong login, and
        /// an empty password stays empty, so a server that asks for a password refuses it as a wrong one (28P01) and
        /// one that asks for none lets the user in.
        /// </summary>
        protected override DbConnection CreateConnection(ConnectionSettings connectionSettings)
        {
            if (string.IsNullOrEmpty(connectionSettings.UserName))
                throw new PostgresException("no user name was given", "FATAL", "FATAL", PostgresErrorCodes.InvalidPassword);
            var connection = (NpgsqlConnection)base.CreateConnection(connectionSettings);
#pragma warning disable CS0618 // the password provider that replaces it is the data sources', which these connections do not use
            if (string.IsNullOrEmpty(connectionSettings.Password))
                connection.ProvidePasswordCallback = (host, port, database, username) =>
                    throw new PostgresException($"no password was given for user \"{username}\"", "FATAL", "FATAL", PostgresErrorCodes.InvalidPassword);
#pragma warning restore CS0618
            return connection;
        }

        /// <summary>
        /// The refusal of an empty password comes out as it is, not wrapped in Npgsql's exception of a failed password callback.
        /// </summary>
        public override DbConnection GetOpenConnection(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
        {
            try
            {
                return base.GetOpenConnection(connectionSettings, cancellationToken);
            }
            catch (NpgsqlException exception) when (exception.InnerException is PostgresException { SqlState: PostgresErrorCodes.InvalidPassword } refusal)
            {
                throw refusal;
            }
        }

        public override async Task<DbConnection> GetOpenConnectionAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken = default)
        {
            try
            {
                return await base.GetOpenConnectionAsync(connectionSettings, cancellationToken).ConfigureAwait(false);
            }
            catch (NpgsqlException exception) when (exception.InnerException is PostgresException { SqlState: PostgresErrorCodes.InvalidPassword } refusal)
            {
                throw refusal;
            }
        }

        public override ConnectionSettings BuildConnectionSettings(string connectionString)
        {
            var builder = new NpgsqlConnectionStringBuilder(connectionString);
            return new ConnectionSettings
            {
                DataSourceType = DataSourceTypes.PostgreSql,
                Server = builder.Port == NpgsqlConnection.DefaultPort ? builder.Host : $"{builder.Host}:{builder.Port}",
                DataBase = builder.Database,
                UserName = builder.Username,
                Password = builder.Password,
                ConnectionTimeout = builder.Timeout,
                CommandTimeout = builder.CommandTimeout,
                AppName = builder.ApplicationName
            };
        }

        public override string GetMasterDatabase()
        {
            return "postgres";
        }

        protected override string GetTempTableName(string tableName)
        {
            var name = tableName.TrimStart('#');
            return name.StartsWith("tmp_", StringComparison.OrdinalIgnoreCase) ? name : "tmp_" + name;
        }

        protected override string GetCreateTempTableText(string tempName, string[] columns)
        {
            return $"create temp table {tempName} ({string.Join(", ", columns)});";
        }

        // Quoted in lower case, as an unquoted name folds to it.
        protected override string QuoteColumnName(string name) => "\"" + name.ToLowerInvariant() + "\"";

        protected override string GetColumnType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(int)) return "integer";
            if (type == typeof(long)) return "bigint";
            if (type == typeof(short) || type == typeof(byte)) return "smallint";
            if (type == typeof(bool)) return "boolean";
            if (type == typeof(decimal)) return "numeric";
            if (type == typeof(double)) return "double precision";
            if (type == typeof(float)) return "real";
            if (type == typeof(DateTime)) return "timestamp";
            if (type == typeof(Guid)) return "uuid";
            if (type == typeof(byte[])) return "bytea";
            return "text";
        }

        /// <summary>
        /// Parameter names get the "v_" prefix of the function arguments.
        /// </summary>
        protected override string GetParameterName(string name)
        {
            name = base.GetParameterName(name);
            return name.StartsWith(ARG_PREFIX, StringComparison.OrdinalIgnoreCase) ? name : ARG_PREFIX + name;
        }

        protected override void SetSpecificType(DbParameter parameter, DbSpecificType specificType)
        {
            if (specificType == DbSpecificType.Text)
                ((NpgsqlParameter)parameter).NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Text;
        }

        /// <summary>
        /// A stored procedure becomes "select * from name(arg => @arg, ...)" over the input and
        /// input-output parameters (a null one is left out, as the adapters pass an unused optional one); a name quoted the SQL Server way (dbo.[NAME]) is the same name unquoted.
        /// </summary>
        protected override DbCommand PrepareCommand(ConnectionSettings connectionSettings, DbConnection dbConnection, DbTransaction transaction,
            CommandType commandType, string commandText, DbParameter[] parameters)
        {
            if (commandType != CommandType.StoredProcedure)
                return base.PrepareCommand(connectionSettings, dbConnection, transaction, commandType, commandText, parameters);

            var inputs = parameters
                .Where(p => p != null && (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput))
                .ToArray();
            var arguments = string.Join(", ", inputs.Select(p => $"{p.ParameterName} => {GetParameterPlaceholder(p.ParameterName)}"));
            var text = $"select * from {commandText.Replace("[", "").Replace("]", "")}({arguments})";
            return base.PrepareCommand(connectionSettings, dbConnection, transaction, CommandType.Text, text, inputs);
        }

        protected override void ReadOutputParameters(DbDataReader reader, DbParameter[] parameters)
        {
            if (parameters == null) return;
            foreach (var parameter in parameters.Where(p => p != null && p.Direction != ParameterDirection.Input))
            {
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    if (string.Equals(reader.GetName(i), parameter.ParameterName, StringComparison.OrdinalIgnoreCase))
                    {
                        parameter.Value = reader.GetValue(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Result sets made only of refcursor columns are replaced by the rows of those cursors.
        /// Cursors live only inside a transaction, so when cursors are expected and no transaction
        /// is given, one is opened for the call.
        /// </summary>
        protected override async Task<DataSet> ReadDataSetAsync(DbCommand command, DbParameter[] parameters, int refCursorsCount, CancellationToken cancellationToken)
        {
            var ownTransaction = refCursorsCount > 0 && command.Transaction == null
                ? await TryBeginTransactionAsync(command.Connection, cancellationToken).ConfigureAwait(false)
                : null;
            if (ownTransaction != null)
                command.Transaction = ownTransaction;
            try
            {
                var dataSet = new DataSet();
                var cursors = new List<string>();
                using (var reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false))
                {
                    while (!reader.IsClosed)
                    {
                        var isCursors = reader.FieldCount > 0 &&
                            Enumerable.Range(0, reader.FieldCount).All(i => reader.GetDataTypeName(i) == "refcursor");
                        var table = new DataTable();
                        table.Load(reader);
                        if (isCursors)
                        {
                            foreach (DataRow row in table.Rows)
                                cursors.AddRange(row.ItemArray.Where(v => v is string).Cast<string>());
                        }
                        else
                        {
                            dataSet.Tables.Add(table);
                            if (dataSet.Tables.Count == 1)
                            {
                                using var tableReader = table.CreateDataReader();
                                if (tableReader.Read())
                                    ReadOutputParameters(tableReader, parameters);
                            }
                        }
                    }
                }
                foreach (var cursor in cursors)
                {
                    using var fetch = command.Connection.CreateCommand();
                    fetch.Transaction = command.Transaction;
                    fetch.CommandText = $"fetch all from \"{cursor.Replace("\"", "\"\"")}\"";
                    using var reader = await fetch.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
                    var table = new DataTable();
                    table.Load(reader);
                    dataSet.Tables.Add(table);
                }
                if (ownTransaction != null)
                    ownTransaction.Commit();
                return dataSet;
            }
            finally
            {
                ownTransaction?.Dispose();
            }
        }

        /// <summary>
        /// Opens a transaction, or returns null when the connection is already in one (the
        /// commands then run inside that one).
        /// </summary>
        private static async Task<DbTransaction> TryBeginTransactionAsync(DbConnection connection, CancellationToken cancellationToken)
        {
            try
            {
                return await Task.FromResult(connection.BeginTransaction()).ConfigureAwait(false);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        protected override void SubscribeInfoMessages(DbConnection connection, InfoMessagesListener listener)
        {
            ((NpgsqlConnection)connection).Notice += (sender, e) => listener.InfoMessages.Add(e.Notice.MessageText);
        }
    }
}
