/*
 * Base class for database clients that keep one connection and run commands through it. Subclasses
 * supply the provider's adapter, command, connection and parameter objects, and the constructor
 * opens the connection at once. Every public Execute method goes through ExecuteCommand, which
 * reconnects if needed, builds a command with the given parameters and hands it to a delegate.
 * That delegate fills a DataSet or DataTable, reads a DbDataReader or runs a non-query. Disposing
 * the client closes and drops the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Allabex.ServiceFias.Data;

public abstract partial class DbClient : DisposableObject
{
    protected abstract DbDataAdapter CreateDataAdapter();

    protected abstract DbCommand CreateCommand();

    protected abstract DbConnection CreateConnection();

    protected abstract DbParameter CreateParameter();

    public string СonnectionString { get; }

    public DbConnection Connection { get; private set; }

    protected DbClient(string connectionString)
    {
        // Null, an empty string and a whitespace-only value such as "  " are all rejected before
        // any connection is attempted.
        if (string.IsNullOrWhiteSpace(connectionString))
        {
            throw new ArgumentNullException("connectionString");
        }

        СonnectionString = connectionString;
        // Opening here means a bad connection string or an unreachable server fails at
        // construction rather than at the first query.
        OpenConnection();
    }

    public int ExecuteNonQuery(CommandType commandType, string commandText, IEnumerable<DbParameter> parameters)
    {
        return ExecuteCommand(commandType, commandText, parameters, command => command.ExecuteNonQuery());
    }

    public DataSet ExecuteDataSet(CommandType commandType, string commandText, IEnumerable<DbParameter> parameters)
    {
        return ExecuteCommand<DataSet>(commandType, commandText, parameters, ExecuteDataSet);
    }

    private DataSet ExecuteDataSet(DbCommand command)
    {
        return ExecuteDataAdapter<DataSet>(command, delegate (DbDataAdapter adapter, DataSet dataSet)
        {
            adapter.Fill(dataSet);
        });
    }

    public DataTable ExecuteDataTable(CommandType commandType, string commandText, IEnumerable<DbParameter> parameters)
    {
        return ExecuteCommand<DataTable>(commandType, commandText, parameters, ExecuteDataTable);
    }

    private DataTable ExecuteDataTable(DbCommand command)
    {
        return ExecuteDataAdapter<DataTable>(command, delegate (DbDataAdapter adapter, DataTable dataTable)
        {
            adapter.Fill(dataTable);
        });
    }

    /// <summary>
    /// Creates an empty result with new T() and lets fillAction fill it. The adapter is disposed
    /// here, but the command it borrowed is not, because ExecuteCommand owns that command and
    /// disposes it.
    /// </summary>
    private T ExecuteDataAdapter<T>(DbCommand command, Action<DbDataAdapter, T> fillAction) where T : new()
    {
        T dataGrid = new T();
        using (DbDataAdapter dbDataAdapter = CreateDataAdapter())
        {
            dbDataAdapter.SelectCommand = command;
            fillAction.Invoke(dbDataAdapter, dataGrid);
        }

        return dataGrid;
    }

    public void ExecuteReader(CommandType commandType, string commandText, CommandBehavior commandBehavior, IEnumerable<DbParameter> parameters, Action<DbDataReader> action)
    {
        // Wraps the Action as a function that returns null, so reader calls that produce no result
        // share the generic ExecuteReader path.
        ExecuteReader<object>(commandType, commandText, commandBehavior, parameters, delegate (DbDataReader dataReader)
        {
            return ExecuteReader(dataReader, action);
        });
    }

    private static object ExecuteReader(DbDataReader dataReader, Action<DbDataReader> action)
    {
        action.Invoke(dataReader);
        return null;
    }

    public TResult ExecuteReader<TResult>(CommandType commandType, string commandText, CommandBehavior commandBehavior, IEnumerable<DbParameter> parameters, Func<DbDataReader, TResult> getResult)
    {
        return ExecuteCommand(commandType, commandText, parameters, (DbCommand command) => ExecuteReader(command, commandBehavior, getResult));
    }

    private static TResult ExecuteReader<TResult>(DbCommand command, CommandBehavior commandBehavior, Func<DbDataReader, TResult> getResult)
    {
        using DbDataReader arg = command.ExecuteReader(commandBehavior);
        // The reader is disposed as soon as getResult returns. getResult must therefore finish all
        // its reading inside the call and must not hand back the reader itself.
        return getResult.Invoke(arg);
    }

    public DataTable ExecuteReaderLoad(CommandType commandType, string commandText, CommandBehavior commandBehavior, IEnumerable<DbParameter> parameters, DataTable dataTable)
    {
        // Loads rows into the caller's own table rather than a new one, and returns that same
        // instance.
        return ExecuteReader(commandType, commandText, commandBehavior, parameters, (DbDataReader command) => ExecuteReaderLoad(command, dataTable));
    }

    private static DataTable ExecuteReaderLoad(IDataReader dataReader, DataTable dataTable)
    {
        dataTable.Load(dataReader);
        return dataTable;
    }

    protected virtual TResult ExecuteCommand<TResult>(CommandType commandType, string commandText, IEnumerable<DbParameter> parameters, Func<DbCommand, TResult> execCommand)
    {
        try
        {
            // OpenConnection does nothing while a connection exists, so this only reconnects after
            // CloseConnection has set Connection to null.
            OpenConnection();
            using DbCommand arg = GetCommand(commandType, commandText, parameters);
            return execCommand.Invoke(arg);
        }
        catch (Exception ex)
        {
            // The message is logged at Info level and the exception is rethrown, so callers still
            // see the failure.
            LogFiles.Logger.Info(ex.Message);
            throw ex;
        }
    }

    private DbCommand GetCommand(CommandType commandType, string commandText, IEnumerable<DbParameter> parameters)
    {
        DbCommand dbCommand = CreateCommand();
        dbCommand.Connection = Connection;
        dbCommand.CommandText = commandText;
        dbCommand.CommandType = commandType;
        if (parameters != null)
        {
            // Null entries in the sequence are skipped, and a null sequence gives a command with
            // no parameters.
            foreach (DbParameter item in parameters.Where((DbParameter parameter) => parameter != null))
            {
                dbCommand.Parameters.Add(item);
            }
        }

        return dbCommand;
    }

    private void OpenConnection()
    {
        if (Connection != null)
        {
            return;
        }

        Connection = CreateConnection();
        Connection.ConnectionString = СonnectionString;
        Connection.Open();
    }

    private void CloseConnection()
    {
        if (Connection != null)
        {
            Connection.Close();
            Connection.Dispose();
            // Clearing the field lets a later OpenConnection call create a fresh connection
            // instead of reusing the disposed one.
            Connection = null;
        }
    }

    public DbParameter CreateParameter(string name, object value)
    {
        // This overload always uses the Input direction.
        return CreateParameter(name, ParameterDirection.Input, value);
    }

    public DbParameter CreateParameter(string name, ParameterDirection direction, object value)
    {
        if (value == null)
        {
            // C# null becomes DBNull.Value, the ADO.NET marker for SQL NULL, so callers can pass
            // null values directly.
            value = DBNull.Value;
        }

        DbParameter parameter = CreateParameter();
        parameter.ParameterName = name;
        parameter.Direction = direction;
        parameter.Value = value;
        return parameter;
    }

    protected override void CleanUpManagedResources()
    {
        try
        {
            CloseConnection();
        }
        finally
        {
            // finally lets the base cleanup still run even if closing the connection throws.
            base.CleanUpManagedResources();
        }
    }

    ~DbClient()
    {
        // Passes disposing false to the base Dispose. This is the path taken when a client is
        // collected without having been disposed explicitly.
        Dispose(disposing: false);
    }
}
