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
    }
}
