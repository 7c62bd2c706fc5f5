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
        private static DbAccess ResolveDbAccess(CommandArguments arguments) =>
            s_dbAccessProvider.ResolveDbAccess(arguments.ConnectionSettings.DataSourceType);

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

        /// <summary>
        /// Inserts the rows of the table into the server table, column by column name.
        /// </summary>
        public static void WriteToServer(CommandArguments arguments, DbConnection dbConnection, DataTable table, string tableName) =>
            ResolveDbAccess(arguments).WriteToServerAsync(arguments.ConnectionSettings, dbConnection, null, table, tableName).GetAwaiter().GetResult();
    }
}
