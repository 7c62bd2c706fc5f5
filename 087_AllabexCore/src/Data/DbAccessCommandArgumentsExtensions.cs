using System.Data;
using System.Data.Common;
using Allabex.DbClient;

namespace Allabex.Core.Data
{
    /// <summary>
    /// The older calls of a <see cref="DbAccess"/> that take the command arguments: the commands run
    /// on the connection settings of the arguments.
    /// </summary>
    public static class DbAccessCommandArgumentsExtensions
    {
        public static DbParameter CreateParameter(this DbAccess dbAccess, CommandArguments arguments, string name, object value) =>
            dbAccess.CreateParameter(name, value);

        public static DataSet ExecuteDataSet(this DbAccess dbAccess, CommandArguments arguments, DbConnection dbConnection, CommandType commandType,
            string commandText, int refCursorsCount, params DbParameter[] parameters) =>
            dbAccess.ExecuteDataSet(arguments.ConnectionSettings, dbConnection, null, commandType, commandText, refCursorsCount, parameters);

        public static DbConnection GetOpenConnection(this DbAccess dbAccess, CommandArguments arguments) =>
            dbAccess.GetOpenConnection(arguments.ConnectionSettings, default);

        /// <summary>
        /// A reader over the command's result sets. PostgreSQL gives several result sets only as
        /// refcursors, which the data set reading fetches: there the reader runs over that data set.
        /// </summary>
        public static DbDataReader ExecuteDataReader(this DbAccess dbAccess, CommandArguments arguments, DbConnection dbConnection, CommandType commandType,
            string commandText, int refCursorsCount, params DbParameter[] parameters)
        {
            if (refCursorsCount > 0 && arguments.DataSourceType == DataSourceTypes.PostgreSql)
                return dbAccess.ExecuteDataSet(arguments, dbConnection, commandType, commandText, refCursorsCount, parameters).CreateDataReader();
            return dbAccess.ExecuteDataReader(arguments.ConnectionSettings, dbConnection, null, CommandBehavior.Default, commandType, commandText, refCursorsCount, parameters);
        }

        public static int ExecuteNonQuery(this DbAccess dbAccess, CommandArguments arguments, DbConnection dbConnection, CommandType commandType,
            string commandText, params DbParameter[] parameters) =>
            dbAccess.ExecuteNonQuery(arguments.ConnectionSettings, dbConnection, null, commandType, commandText, parameters);
    }
}
