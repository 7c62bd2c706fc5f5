/*
 * Wraps a single database connection and sends text commands and stored procedure calls to
 * DataProvider, together with a parameter list held on the instance. Public overloads fill in a
 * null transaction, CommandBehavior.Default or a cursor count of 0, then hand off to one private
 * executor per result kind. Each executor prefixes stored procedure names with "dbo." and passes a
 * fresh array copy of Parameters. Parameters stay in the list across executions until
 * ClearParameters is called. The connection opens in the constructor, and disposing the client
 * clears the parameters and closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;

namespace Allabex.SMU.DomainObjects.Data
{
    /// <summary>
    /// Each instance owns one connection and one parameter list, so two commands that need
    /// different parameters must either clear the list between them or use separate instances.
    /// </summary>
    public class KsDbClient : DisposableObject
    {
        /// <summary>
        /// Аргументы для команд
        /// </summary>
        public CommandArguments Arguments { get; private set; }

        /// <summary>
        /// Соединение с базой данных
        /// </summary>
        public DbConnection Connection { get; private set; }

        /// <summary>
        /// Генератор sql-скриптов
        /// </summary>
        public SQLScriptGen SQLScriptGen { get; private set; }

        /// <summary>
        /// Параметры
        /// </summary>
        public List<DbParameter> Parameters { get; private set; } = new List<DbParameter>();

        /// <summary>
        /// Конструктор
        /// </summary>
        public KsDbClient(ConnectionSettings connectionSettings)
          : this(new CommandArguments(connectionSettings))
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public KsDbClient(CommandArguments arguments)
        {
            // Arguments is set first because the script generator on the next line is built from
            // it, and OpenConnection reads it as well.
            Arguments = arguments;
            SQLScriptGen = Arguments.SQLScriptGen();

            // The connection opens as soon as the client is constructed, so creating a client
            // already needs a reachable database, and a failed open makes the constructor throw.
            OpenConnection();
        }

        /// <summary>
        /// Выполнить скалярный скрипт
        /// </summary>
        public Object ExecuteScalarText(String commandText)
        {
            // A null transaction is passed, so the command is not tied to any transaction started
            // with BeginTransaction.
            return ExecuteScalarText((DbTransaction)null, commandText);
        }

        /// <summary>
        /// Выполнить скалярный скрипт
        /// </summary>
        public Object ExecuteScalarText(DbTransaction transaction, String commandText)
        {
            return ExecuteScalar(transaction, CommandType.Text, commandText);
        }

        /// <summary>
        /// Выполнить скалярную процедуру
        /// </summary>
        public Object ExecuteScalarSp(String procName)
        {
            return ExecuteScalarSp(null, procName);
        }

        /// <summary>
        /// Выполнить скалярную процедуру
        /// </summary>
        public Object ExecuteScalarSp(DbTransaction transaction, String procName)
        {
            return ExecuteScalar(transaction, CommandType.StoredProcedure, procName);
        }

        /// <summary>
        /// Выполнить команду
        /// </summary>
        private Object ExecuteScalar(DbTransaction transaction, CommandType commandType, String commandText)
        {
            // Only stored procedure names are rewritten, and text commands go through unchanged.
            // The name is changed on a local copy because commandText is a value parameter.
            if (commandType == CommandType.StoredProcedure)
            {
                FixProcName(ref commandText);
            }

            // Parameters.ToArray() hands DataProvider a copy of the current list, but the list
            // itself is not emptied. A later call on this client sends the same parameters again
            // unless ClearParameters runs first.
            return DataProvider.ExecuteScalar(Arguments, Connection, transaction, commandType, commandText, Parameters.ToArray());
        }

        /// <summary>
        /// Выполнить нескалярную команду
        /// </summary>
        public Int32 ExecuteNonQueryText(String commandText)
        {
            return ExecuteNonQueryText((DbTransaction)null, commandText);
        }

        /// <summary>
        /// Выполнить нескалярную команду
        /// </summary>
        public Int32 ExecuteNonQueryText(DbTransaction transaction, String commandText)
        {
            return ExecuteNonQuery(transaction, CommandType.Text, commandText);
        }

        /// <summary>
        /// Выполнить нескалярную процедуру
        /// </summary>
        public Int32 ExecuteNonQuerySp(String procName)
        {
            return ExecuteNonQuerySp(null, procName);
        }

        /// <summary>
        /// Выполнить нескалярную процедуру
        /// </summary>
        public Int32 ExecuteNonQuerySp(DbTransaction transaction, String procName)
        {
            return ExecuteNonQuery(transaction, CommandType.StoredProcedure, procName);
        }

        /// <summary>
        /// Выполнить нескалярную команду
        /// </summary>
        private Int32 ExecuteNonQuery(DbTransaction transaction, CommandType commandType, String commandText)
        {
            if (commandType == CommandType.StoredProcedure)
            {
                FixProcName(ref commandText);
            }

            // Returns DataProvider's count as is, with the same dbo prefixing and parameter copy
            // as the scalar path.
            return DataProvider.ExecuteNonQuery(Arguments, Connection, transaction, commandType, commandText, Parameters.ToArray());
        }

        /// <summary>
        /// Получить DataSet (без курсоров-результатов)
        /// </summary>
        public DataSet ExecuteDataSetText(String commandText)
        {
            // A cursor count of 0 is passed, so this overload suits commands that return no ref
            // cursors.
            return ExecuteDataSetText(commandText, 0);
        }

        /// <summary>
        /// Получить DataSet
        /// </summary>
        public DataSet ExecuteDataSetText(String commandText, Int32 refCursorsCount)
        {
            return ExecuteDataSetText((DbTransaction)null, commandText, refCursorsCount);
        }

        /// <summary>
        /// Получить DataSet
        /// </summary>
        public DataSet ExecuteDataSetText(DbTransaction transaction, String commandText, Int32 refCursorsCount)
        {
            return ExecuteDataSet(transaction, CommandType.Text, commandText, refCursorsCount);
        }

        /// <summary>
        /// Получить DataSet (без курсоров-результатов)
        /// </summary>
        public DataSet ExecuteDataSetSp(String procName)
        {
            return ExecuteDataSetSp(procName, 0);
        }

        /// <summary>
        /// Получить DataSet
        /// </summary>
        public DataSet ExecuteDataSetSp(String procName, Int32 refCursorsCount)
        {
            return ExecuteDataSetSp((DbTransaction)null, procName, refCursorsCount);
        }

        /// <summary>
        /// Получить DataSet
        /// </summary>
        public DataSet ExecuteDataSetSp(DbTransaction transaction, String procName, Int32 refCursorsCount)
        {
            return ExecuteDataSet(transaction, CommandType.StoredProcedure, procName, refCursorsCount);
        }

        /// <summary>
        /// Получить DataSet
        /// </summary>
        private DataSet ExecuteDataSet(DbTransaction transaction, CommandType commandType, String commandText, Int32 refCursorsCount)
        {
            if (commandType == CommandType.StoredProcedure)
            {
                FixProcName(ref commandText);
            }

            // refCursorsCount goes to DataProvider unchanged, and this class does not check it.
            return DataProvider.ExecuteDataSet(Arguments, Connection, transaction, commandType, commandText, refCursorsCount, Parameters.ToArray());
        }

        /// <summary>
        /// Получить DbDataReader
        /// </summary>
        public DbDataReader ExecuteDataReaderText(String commandText, Int32 refCursorsCount)
        {
            // Uses CommandBehavior.Default. Use the overload that takes a behavior to ask for
            // something else, such as CloseConnection.
            return ExecuteDataReaderText(CommandBehavior.Default, commandText, refCursorsCount);
        }

        /// <summary>
        /// Получить DbDataReader
        /// </summary>
        public DbDataReader ExecuteDataReaderText(CommandBehavior behavior, String commandText, Int32 refCursorsCount)
        {
            return ExecuteDataReaderText((DbTransaction)null, behavior, commandText, refCursorsCount);
        }

        /// <summary>
        /// Получить DbDataReader
        /// </summary>
        public DbDataReader ExecuteDataReaderText(DbTransaction transaction, CommandBehavior behavior, String commandText, Int32 refCursorsCount)
        {
            return ExecuteDataReader(transaction, behavior, CommandType.Text, commandText, refCursorsCount);
        }

        /// <summary>
        /// Получить DbDataReader
        /// </summary>
        public DbDataReader ExecuteDataReaderSp(String procName, Int32 refCursorsCount)
        {
            return ExecuteDataReaderSp(null, CommandBehavior.Default, procName, refCursorsCount);
        }

        /// <summary>
        /// Получить DbDataReader
        /// </summary>
        public DbDataReader ExecuteDataReaderSp(DbTransaction transaction, CommandBehavior behavior, String procName, Int32 refCursorsCount)
        {
            return ExecuteDataReader(transaction, behavior, CommandType.StoredProcedure, procName, refCursorsCount);
        }

        /// <summary>
        /// Получить DbDataReader
        /// </summary>
        private DbDataReader ExecuteDataReader(DbTransaction transaction, CommandBehavior behavior, CommandType commandType, String commandText, Int32 refCursorsCount)
        {
            if (commandType == CommandType.StoredProcedure)
            {
                FixProcName(ref commandText);
            }

            // The returned reader reads over this client's Connection. The caller must finish with
            // the reader before calling CloseConnection or disposing the client, or the reader
            // loses its connection.
            return DataProvider.ExecuteDataReader(Arguments, Connection, transaction, behavior, commandType, commandText, refCursorsCount, Parameters.ToArray());
        }

        /// <summary>
        /// Исправить имя процедуры
        /// </summary>
        public static void FixProcName(ref String procName)
        {
            // The check ignores case, so "DBO.GetItems" stays as it is, while "GetItems" becomes
            // "dbo.GetItems". Any name that does not start with "dbo." gets the prefix, so
            // "sales.GetItems" becomes "dbo.sales.GetItems". A null name throws
            // NullReferenceException.
            if (!procName.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase))
            {
                procName = "dbo." + procName;
            }
        }

        /// <summary>
        /// Создать параметр
        /// </summary>
        public DbParameter CreateParameter(String name, Object value, DbType? dbType = null)
        {
            // DataProvider builds a parameter suited to the data source type. DbType is set only
            // when the caller supplies one, so otherwise the parameter keeps whatever type the
            // provider gave it.
            var parameter = DataProvider.CreateParameter(Arguments, name, value);
            if (dbType != null)
            {
                parameter.DbType = dbType.Value;
            }

            return parameter;
        }

        /// <summary>
        /// Создать параметр
        /// </summary>
        public DbParameter CreateParameter(String name, Object value, ParameterDirection direction, DbType? dbType = null)
        {
            // Same as the overload above, but the direction is also passed to DataProvider. Use
            // this for output or return-value parameters.
            var parameter = DataProvider.CreateParameter(Arguments, name, direction, value);
            if (dbType != null)
            {
                parameter.DbType = dbType.Value;
            }

            return parameter;
        }

        /// <summary>
        /// Добавить параметры
        /// </summary>
        public void AddParameters(Dictionary<String, Object> parameters)
        {
            // A null or empty dictionary leaves Parameters as it is.
            if (parameters == null || parameters.Count <= 0)
            {
                return;
            }

            foreach (var parameter in parameters)
            {
                // Each entry is added with no explicit DbType. The entries are added in the order
                // the dictionary returns them.
                AddParameter(parameter.Key, parameter.Value);
            }
        }

        /// <summary>
        /// Добавить параметр
        /// </summary>
        public DbParameter AddParameter(String name, Object value, out String parameterPlaceholderName)
        {
            var parameter = AddParameter(name, value);
            // The placeholder comes from the created parameter's ParameterName, so it can be
            // placed straight into a text command built for the current data source.
            parameterPlaceholderName = GetParameterPlaceholder(parameter);
            return parameter;
        }

        /// <summary>
        /// Добавить параметр
        /// </summary>
        public DbParameter AddParameter(String name, Object value, DbType? dbType = null)
        {
            var parameter = CreateParameter(name, value, dbType);
            // Names are not checked for duplicates. Adding the same name twice puts two entries in
            // the list, and both are sent with every later command.
            Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// Добавить параметр
        /// </summary>
        public DbParameter AddParameter(String name, Object value, ParameterDirection direction, DbType? dbType, out String parameterPlaceholderName)
        {
            // Delegates to the direction-aware AddParameter below and then computes the
            // placeholder from the parameter that was stored.
            var parameter = AddParameter(name, value, direction, dbType);
            parameterPlaceholderName = GetParameterPlaceholder(parameter);
            return parameter;
        }

        /// <summary>
        /// Добавить параметр
        /// </summary>
        public DbParameter AddParameter(String name, Object value, ParameterDirection direction, DbType? dbType = null)
        {
            var parameter = CreateParameter(name, value, direction, dbType);
            // The returned parameter is the same object that sits in the list. After an execution,
            // the caller can read an output parameter's Value from it.
            Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// Очистить параметры
        /// </summary>
        public void ClearParameters()
        {
            // Call this between unrelated commands on the same client. Without it, parameters from
            // earlier commands are sent to later ones as well.
            Parameters.Clear();
        }

        /// <summary>
        /// Получить заменитель параметра
        /// </summary>
        public String GetParameterPlaceholder(DbParameter parameter)
        {
            return GetParameterPlaceholder(parameter.ParameterName);
        }

        /// <summary>
        /// Получить заменитель параметра
        /// </summary>
        public String GetParameterPlaceholder(String parameterName)
        {
            // The placeholder syntax depends on Arguments.DataSourceType and is produced by
            // DataProvider rather than built here.
            return DataProvider.GetParameterPlaceholder(Arguments.DataSourceType, parameterName);
        }

        /// <summary>
        /// Получить текст запроса
        /// </summary>
        public String GetCommandText(String mssqlText, String postgreSQLText)
        {
            // Lets a caller supply one SQL text per dialect and receive the one matching this
            // connection's data source type.
            switch (Arguments.DataSourceType)
            {
                case DataSourceTypes.MSSql:
                    return mssqlText;

                case DataSourceTypes.POSTgre:
                    return postgreSQLText;

                default:
                    // Data source types other than MSSql and POSTgre throw the exception built by
                    // KsDbClientExtensions instead of returning either text.
                    throw KsDbClientExtensions.NotSupportedException(Arguments.DataSourceType);
            }
        }

        /// <summary>
        /// Открыть соединение
        /// </summary>
        public void OpenConnection()
        {
            // Calling this when a connection already exists does nothing. After CloseConnection
            // has set Connection to null, the next call opens a new connection.
            if (Connection != null)
            {
                return;
            }

            Connection = DataProvider.GetOpenConnection(Arguments);
        }

        /// <summary>
        /// Закрыть соединение
        /// </summary>
        public void CloseConnection()
        {
            if (Connection == null)
            {
                return;
            }

            // The connection is closed and disposed, and then the property is set to null. That
            // makes a second CloseConnection do nothing and lets OpenConnection open a new one.
            // Executing a command in between passes a null Connection to DataProvider.
            Connection.Close();
            Connection.Dispose();
            Connection = null;
        }

        /// <summary>
        /// Начать транзакцию
        /// </summary>
        public DbTransaction BeginTransaction()
        {
            // The transaction is started on the current Connection. It has to be passed explicitly
            // to the overloads that take a transaction, because the overloads without one pass
            // null.
            return DataProvider.BeginTransaction(Arguments.DataSourceType, Connection);
        }

        /// <summary>
        /// Освободить управляемые ресурсы
        /// </summary>
        protected override void CleanUpManagedResources()
        {
            // The parameters are cleared before the connection closes. The finally block makes
            // sure base cleanup still runs if closing the connection throws.
            try
            {
                ClearParameters();

                CloseConnection();
            }
            finally
            {
                base.CleanUpManagedResources();
            }
        }

        #region Disposable

        /// <summary>
        /// Финалайзер
        /// </summary>
        ~KsDbClient()
        {
            // Runs only if the client was never disposed, and it calls Dispose with false. Dispose
            // the client explicitly to release the connection at a known point instead of waiting
            // for the finalizer.
            Dispose(false);
        }

        #endregion Disposable
    }
}
