using System.Data;
using System.Data.Common;
using Allabex.DbClient;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// The synchronous commands of the older data access: parameters and commands on the connection
    /// settings of the command arguments, through the <see cref="DbAccess"/> of their server kind.
    /// With no connection given, one is opened for the call.
    /// </summary>
    public static partial class DataProvider
    {
        /// <summary>
        /// How the column names of the returned tables are spelled. The data access returns them
        /// as the server gives them (Same), which is the only mode.
        /// </summary>
        public enum ColumnNamesCaseModes
        {
            Same
        }

        public static ColumnNamesCaseModes ColumnNamesCaseMode { get; set; } = ColumnNamesCaseModes.Same;

        private static DbAccess ResolveDbAccess(CommandArguments arguments) =>
            s_dbAccessProvider.ResolveDbAccess(arguments.ConnectionSettings.DataSourceType);

        /// <summary>
        /// The data access of the server kind of the arguments.
        /// </summary>
        public static DbAccess ResolveDataAccess(CommandArguments arguments) => ResolveDbAccess(arguments);

        public static DbParameter CreateParameter(CommandArguments arguments, string name, object value) =>
            ResolveDbAccess(arguments).CreateParameter(name, value);

        public static DbParameter CreateParameter(CommandArguments arguments, string name, ParameterDirection direction, object value) =>
            ResolveDbAccess(arguments).CreateParameter(name, direction, value);

        /// <summary>
        /// Opens a connection to the database of the arguments; the caller closes it.
        /// </summary>
        public static DbConnection GetOpenConnection(CommandArguments arguments) =>
            ResolveDbAccess(arguments).GetOpenConnection(arguments.ConnectionSettings, default);

        public static DataSet ExecuteDataSet(CommandArguments arguments, DbConnection dbConnection, CommandType commandType, string commandText,
            int refCursorsCount, params DbParameter[] parameters) =>
            ExecuteDataSet(arguments, dbConnection, null, commandType, commandText, refCursorsCount, parameters);

        public static DataSet ExecuteDataSet(CommandArguments arguments, DbConnection dbConnection, DbTransaction transaction, CommandType commandType,
            string commandText, int refCursorsCount, params DbParameter[] parameters) =>
            ResolveDbAccess(arguments).ExecuteDataSet(arguments.ConnectionSettings, dbConnection, transaction, commandType, commandText, refCursorsCount, parameters);

        public static object ExecuteScalar(CommandArguments arguments, DbConnection dbConnection, CommandType commandType, string commandText,
            params DbParameter[] parameters) =>
            ExecuteScalar(arguments, dbConnection, null, commandType, commandText, parameters);

        public static object ExecuteScalar(CommandArguments arguments, DbConnection dbConnection, DbTransaction transaction, CommandType commandType,
            string commandText, params DbParameter[] parameters) =>
            ResolveDbAccess(arguments).ExecuteScalar(arguments.ConnectionSettings, dbConnection, transaction, commandType, commandText, parameters);

        public static int ExecuteNonQuery(CommandArguments arguments, DbConnection dbConnection, CommandType commandType, string commandText,
            params DbParameter[] parameters) =>
            ExecuteNonQuery(arguments, dbConnection, null, commandType, commandText, parameters);

        public static int ExecuteNonQuery(CommandArguments arguments, DbConnection dbConnection, DbTransaction transaction, CommandType commandType,
            string commandText, params DbParameter[] parameters) =>
            ResolveDbAccess(arguments).ExecuteNonQuery(arguments.ConnectionSettings, dbConnection, transaction, commandType, commandText, parameters);

        public static DbDataReader ExecuteDataReader(CommandArguments arguments, DbConnection dbConnection, DbTransaction transaction, CommandBehavior behavior,
            CommandType commandType, string commandText, int refCursorsCount, params DbParameter[] parameters) =>
            ResolveDbAccess(arguments).ExecuteDataReader(arguments.ConnectionSettings, dbConnection, transaction, behavior, commandType, commandText, refCursorsCount, parameters);

        /// <summary>
        /// Calls a scalar function given as "name(arguments)" and returns its value.
        /// </summary>
        public static object ExecuteScalarFunction(CommandArguments arguments, DbConnection dbConnection, string functionCall, params DbParameter[] parameters) =>
            ExecuteScalar(arguments, dbConnection, null, CommandType.Text, "select " + functionCall, parameters);

        /// <summary>
        /// The text standing for the named parameter in a command of the server kind.
        /// </summary>
        public static string GetParameterPlaceholder(DataSourceTypes dataSourceType, string parameterName) =>
            s_dbAccessProvider.ResolveDbAccess(dataSourceType).GetParameterPlaceholder(parameterName);

        /// <summary>
        /// Starts a transaction on the open connection.
        /// </summary>
        public static DbTransaction BeginTransaction(DataSourceTypes dataSourceType, DbConnection dbConnection) =>
            s_dbAccessProvider.ResolveDbAccess(dataSourceType).BeginTransaction(null, dbConnection);

        /// <summary>
        /// Inserts the rows of the table into the server table; the column mappings (source column
        /// name to server column name), when given, rename and choose the columns written.
        /// </summary>
        public static void WriteToServer(CommandArguments arguments, DbConnection dbConnection, DataTable table, string tableName,
            System.Collections.Specialized.OrderedDictionary columnMappings)
        {
            if (columnMappings == null || columnMappings.Count == 0)
            {
                WriteToServer(arguments, dbConnection, table, tableName);
                return;
            }

            var mapped = new DataTable(table.TableName);
            foreach (System.Collections.DictionaryEntry mapping in columnMappings)
                mapped.Columns.Add(mapping.Value.ToString(), table.Columns[mapping.Key.ToString()].DataType);
            foreach (DataRow row in table.Rows)
            {
                var values = new object[mapped.Columns.Count];
                var i = 0;
                foreach (System.Collections.DictionaryEntry mapping in columnMappings)
                    values[i++] = row[mapping.Key.ToString()];
                mapped.Rows.Add(values);
            }
            WriteToServer(arguments, dbConnection, mapped, tableName);
        }

        /// <summary>
        /// Inserts the rows of the table into the server table, column by column name.
        /// </summary>
        public static void WriteToServer(CommandArguments arguments, DbConnection dbConnection, DataTable table, string tableName) =>
            ResolveDbAccess(arguments).WriteToServerAsync(arguments.ConnectionSettings, dbConnection, null, table, tableName).GetAwaiter().GetResult();
    }
}
