/*
 * Shortcuts on DbClient that fix the command type to CommandType.Text and hand everything else to
 * DbClient's own overloads. The reader variants also fix CommandBehavior.Default and pass on the
 * caller's parameters and callback. ExecuteReaderLoad fills the DataTable given to it and returns
 * whatever the underlying call returns.
 */
using System.Data;
using System.Data.Common;

namespace Allabex.ServiceFias.Data;

public static class DbClientExtensions
{
    public static int ExecuteNonQuery(this DbClient client, string commandText, params DbParameter[] parameters)
    {
        return client.ExecuteNonQuery(CommandType.Text, commandText, parameters);
    }
    
    public static DataSet ExecuteDataSet(this DbClient client, string commandText, params DbParameter[] parameters)
    {
        return client.ExecuteDataSet(CommandType.Text, commandText, parameters);
    }

    public static DataTable ExecuteDataTable(this DbClient client, string commandText, params DbParameter[] parameters)
    {
        return client.ExecuteDataTable(CommandType.Text, commandText, parameters);
    }

    public static void ExecuteReader(this DbClient client, string commandText,
        IEnumerable<DbParameter> parameters, Action<DbDataReader> action)
    {
        // The callback receives the open reader. Its lifetime and disposal are handled by
        // DbClient's overload.
        client.ExecuteReader(CommandType.Text, commandText, CommandBehavior.Default, parameters, action);
    }

    public static TResult ExecuteReader<TResult>(this DbClient client, string commandText,
        IEnumerable<DbParameter> parameters, Func<DbDataReader, TResult> getResult)
    {
        return client.ExecuteReader(CommandType.Text, commandText, CommandBehavior.Default, parameters, getResult);
    }

    public static DataTable ExecuteReaderLoad(this DbClient client, string commandText, DataTable table)
    {
        // Null is passed for the parameters, so the SQL text has to be complete on its own, as in
        // the controller's queries.
        return client.ExecuteReaderLoad(commandText, null, table);
    }

    public static DataTable ExecuteReaderLoad(this DbClient client, string commandText, IEnumerable<DbParameter>? parameters, DataTable table)
    {
        return client.ExecuteReaderLoad(CommandType.Text, commandText, CommandBehavior.Default, parameters, table);
    }
}
