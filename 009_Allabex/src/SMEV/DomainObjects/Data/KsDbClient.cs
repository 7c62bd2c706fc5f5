using System.Data;
using System.Data.Common;
using Allabex.DbClient;

namespace Allabex.SMEV.DomainObjects.Data;

/// <summary>
/// Клиент для работы с базой данных
/// </summary>
public class KsDbClient : KsDbClientBase
{
    /// <param name="connectionSettings">Параметры подключения</param>
    /// <param name="dbAccessProvider">Провайдер</param>
    public KsDbClient(ConnectionSettings connectionSettings, DbAccessProvider dbAccessProvider) : base(connectionSettings, dbAccessProvider)
    {
    }

    /// <summary>
    /// Выполняет запрос, возвращает первую строку и столбец результата.
    /// </summary>
    /// <param name="commandText">Текст запроса</param>
    /// <returns>Первая строка и столбец результата.</returns>
    public object ExecuteScalarText(string commandText)
    {
        // Passing null runs the query outside any transaction, on the client's own Connection.
        return ExecuteScalarText(null, commandText);
    }

    /// <summary>
    /// Выполняет запрос, возвращает первую строку и столбец результата.
    /// </summary>
    /// <param name="transaction"><see cref="DbTransaction"/></param>
    /// <param name="commandText">Текст запроса</param>
    /// <returns>Первая строка и столбец результата.</returns>
    public object ExecuteScalarText(DbTransaction transaction, string commandText)
    {
        // Query text is sent unchanged. Only stored procedure names go through FixProcName.
        return ExecuteScalar(transaction, CommandType.Text, commandText);
    }

    /// <summary>
    /// Выполняет хранимую процедуру, возвращает первую строку и столбец результата.
    /// </summary>
    /// <param name="procName">Имя хранимой процедуры</param>
    /// <returns>Первая строка и столбец результата.</returns>
    public object ExecuteScalarSp(string procName)
    {
        return ExecuteScalarSp(null, procName);
    }

    /// <summary>
    /// Выполняет хранимую процедуру, возвращает первую строку и столбец результата.
    /// </summary>
    /// <param name="transaction"><see cref="DbTransaction"/></param>
    /// <param name="procName">Имя хранимой процедуры</param>
    /// <returns>Первая строка и столбец результата.</returns>
    public object ExecuteScalarSp(DbTransaction transaction, string procName)
    {
        return ExecuteScalar(transaction, CommandType.StoredProcedure, procName);
    }

    /// <summary>
    /// Shared by both scalar overload sets. FixProcName rewrites only this method's copy of
    /// commandText, so the caller's string is unchanged.
    /// </summary>
    private object ExecuteScalar(DbTransaction transaction, CommandType commandType, string commandText)
    {
        if (commandType == CommandType.StoredProcedure)
        {
            // Text queries skip this step. A procedure name passed with CommandType.Text would
            // reach DbAccess without this adjustment.
            FixProcName(ref commandText);
        }

        // Every call sends the parameters this client holds at that moment, as an array.
        return DbAccess.ExecuteScalar(ConnectionSettings, Connection, transaction, commandType, commandText,
            Parameters.ToArray());
    }

    /// <summary>
    /// Выполняет запрс, возвращает кол-во затронутых записей.
    /// </summary>
    /// <param name="commandText">Текст запроса</param>
    /// <returns>Кол-во затронутых записей.</returns>
    public int ExecuteNonQueryText(string commandText)
    {
        return ExecuteNonQueryText(null, commandText);
    }

    /// <summary>
    /// Выполняет запрс, возвращает кол-во затронутых записей.
    /// </summary>
    /// <param name="transaction"><see cref="DbTransaction"/></param>
    /// <param name="commandText">Текст запроса</param>
    /// <returns>Кол-во затронутых записей.</returns>
    public int ExecuteNonQueryText(DbTransaction transaction, string commandText)
    {
        return ExecuteNonQuery(transaction, CommandType.Text, commandText);
    }

    /// <summary>
    /// Выполняет хранимую процедуру, возвращает кол-во затронутых записей.
    /// </summary>
    /// <param name="procName">Имя хранимой процедуры</param>
    /// <returns>Кол-во затронутых записей.</returns>
    public int ExecuteNonQuerySp(string procName)
    {
        return ExecuteNonQuerySp(null, procName);
    }

    /// <summary>
    /// Выполняет хранимую процедуру, возвращает кол-во затронутых записей.
    /// </summary>
    /// <param name="transaction"><see cref="DbTransaction"/></param>
    /// <param name="procName">Имя хранимой процедуры</param>
    /// <returns>Кол-во затронутых записей.</returns>
    public int ExecuteNonQuerySp(DbTransaction transaction, string procName)
    {
        return ExecuteNonQuery(transaction, CommandType.StoredProcedure, procName);
    }

    /// <summary>
    /// Same rule as the scalar path: only stored procedure names are adjusted, and query text is
    /// left as is.
    /// </summary>
    private int ExecuteNonQuery(DbTransaction transaction, CommandType commandType, string commandText)
    {
        if (commandType == CommandType.StoredProcedure)
        {
            FixProcName(ref commandText);
        }

        return DbAccess.ExecuteNonQuery(ConnectionSettings, Connection, transaction, commandType, commandText,
            Parameters.ToArray());
    }

    /// <summary>
    /// Выполняет запрс, возвращает DataSet.
    /// </summary>
    /// <param name="commandText">Текст запроса</param>
    /// <param name="refCursorsCount">Кол-во курсоров</param>
    /// <returns>DataSet.</returns>
    public DataSet ExecuteDataSetText(string commandText, int refCursorsCount)
    {
        return ExecuteDataSetText(null, commandText, refCursorsCount);
    }

    /// <summary>
    /// Выполняет запрс, возвращает DataSet.
    /// </summary>
    /// <param name="transaction"><see cref="DbTransaction"/></param>
    /// <param name="commandText">Текст запроса</param>
    /// <param name="refCursorsCount">Кол-во курсоров</param>
    /// <returns>DataSet.</returns>
    public DataSet ExecuteDataSetText(DbTransaction transaction, string commandText, int refCursorsCount)
    {
        return ExecuteDataSet(transaction, CommandType.Text, commandText, refCursorsCount);
    }

    /// <summary>
    /// Выполняет хранимую процедуру, возвращает DataSet.
    /// </summary>
    /// <param name="procName">Имя хранимой процедуры</param>
    /// <param name="refCursorsCount">Кол-во курсоров</param>
    /// <returns>DataSet.</returns>
    public DataSet ExecuteDataSetSp(string procName, int refCursorsCount)
    {
        return ExecuteDataSetSp(null, procName, refCursorsCount);
    }

    /// <summary>
    /// Выполняет хранимую процедуру, возвращает DataSet.
    /// </summary>
    /// <param name="transaction"><see cref="DbTransaction"/></param>
    /// <param name="procName">Имя хранимой процедуры</param>
    /// <param name="refCursorsCount">Кол-во курсоров</param>
    /// <returns>DataSet.</returns>
    public DataSet ExecuteDataSetSp(DbTransaction transaction, string procName, int refCursorsCount)
    {
        return ExecuteDataSet(transaction, CommandType.StoredProcedure, procName, refCursorsCount);
    }

    /// <summary>
    /// refCursorsCount goes to DbAccess untouched, together with the current Parameters. Only the
    /// procedure name is adjusted here.
    /// </summary>
    private DataSet ExecuteDataSet(DbTransaction transaction, CommandType commandType, string commandText,
        int refCursorsCount)
    {
        if (commandType == CommandType.StoredProcedure)
        {
            FixProcName(ref commandText);
        }

        return DbAccess.ExecuteDataSet(ConnectionSettings, Connection, transaction, commandType, commandText,
            refCursorsCount, Parameters.ToArray());
    }

    /// <summary>
    /// Выполняет запрс, возвращает DbDataReader.
    /// </summary>
    /// <param name="commandText">Текст запроса</param>
    /// <param name="refCursorsCount">Кол-во курсоров</param>
    /// <returns>IDataReader.</returns>
    public DbDataReader ExecuteDataReaderText(string commandText, int refCursorsCount)
    {
        // Behavior defaults to CommandBehavior.Default and the transaction to null.
        return ExecuteDataReaderText(CommandBehavior.Default, commandText, refCursorsCount);
    }

    /// <summary>
    /// Выполняет запрс, возвращает DbDataReader.
    /// </summary>
    /// <param name="behavior">Описывает результаты запроса и его влияние на базу данных"/></param>
    /// <param name="commandText">Текст запроса</param>
    /// <param name="refCursorsCount">Кол-во курсоров</param>
    /// <returns>IDataReader.</returns>
    public DbDataReader ExecuteDataReaderText(CommandBehavior behavior, string commandText, int refCursorsCount)
    {
        return ExecuteDataReaderText(null, behavior, commandText, refCursorsCount);
    }

    /// <summary>
    /// Выполняет запрс, возвращает DbDataReader.
    /// </summary>
    /// <param name="transaction"><see cref="DbTransaction"/></param>
    /// <param name="behavior">Описывает результаты запроса и его влияние на базу данных"/></param>
    /// <param name="commandText">Текст запроса</param>
    /// <param name="refCursorsCount">Кол-во курсоров</param>
    /// <returns>IDataReader.</returns>
    public DbDataReader ExecuteDataReaderText(DbTransaction transaction, CommandBehavior behavior,
        string commandText, int refCursorsCount)
    {
        return ExecuteDataReader(transaction, behavior, CommandType.Text, commandText, refCursorsCount);
    }

    /// <summary>
    /// Выполняет процедуру, возвращает DbDataReader.
    /// </summary>
    /// <param name="procName">Имя хранимой процедуры</param>
    /// <param name="refCursorsCount">Кол-во курсоров</param>
    /// <returns>IDataReader.</returns>
    public DbDataReader ExecuteDataReaderSp(string procName, int refCursorsCount)
    {
        // Both the transaction and the behavior take their defaults here: null and
        // CommandBehavior.Default.
        return ExecuteDataReaderSp(null, CommandBehavior.Default, procName, refCursorsCount);
    }

    /// <summary>
    /// Выполняет процедуру, возвращает DbDataReader.
    /// </summary>
    /// <param name="transaction"><see cref="DbTransaction"/></param>
    /// <param name="behavior">Описывает результаты запроса и его влияние на базу данных"/></param>
    /// <param name="procName">Имя хранимой процедуры</param>
    /// <param name="refCursorsCount">Кол-во курсоров</param>
    /// <returns>IDataReader.</returns>
    public DbDataReader ExecuteDataReaderSp(DbTransaction transaction, CommandBehavior behavior, string procName,
        int refCursorsCount)
    {
        return ExecuteDataReader(transaction, behavior, CommandType.StoredProcedure, procName, refCursorsCount);
    }

    /// <summary>
    /// This method does not close the reader it returns. Reading and closing it are left to the
    /// caller.
    /// </summary>
    private DbDataReader ExecuteDataReader(DbTransaction transaction, CommandBehavior behavior,
        CommandType commandType, string commandText, int refCursorsCount)
    {
        if (commandType == CommandType.StoredProcedure)
        {
            FixProcName(ref commandText);
        }

        return DbAccess.ExecuteDataReader(ConnectionSettings, Connection, transaction, behavior, commandType,
            commandText, refCursorsCount, Parameters.ToArray());
    }

    /// <summary>
    /// Открывает <see cref="DbConnection"/>.
    /// </summary>
    public void OpenConnection()
    {
        // Only the null check guards reuse. An existing Connection is kept whatever its state.
        if (Connection != null) return;
        // The second argument is left at its default value.
        Connection = DbAccess.GetOpenConnection(ConnectionSettings, default);
    }

    /// <summary>
    /// Начинает транзакцию.
    /// </summary>
    /// <returns><see cref="DbTransaction"/></returns>
    public DbTransaction BeginTransaction()
    {
        // The transaction belongs to the current Connection. Commands join it only when this
        // transaction object is passed to the Execute overloads.
        return DbAccess.BeginTransaction(ConnectionSettings, Connection);
    }

    /// <summary>
    /// Фиксирует транзакцию.
    /// </summary>
    /// <param name="transaction"><see cref="DbTransaction"/></param>
    public void CommitTransaction(DbTransaction transaction)
    {
        // Only the settings and the transaction object are passed on; the client's Connection is
        // not used here.
        DbAccess.CommitTransaction(ConnectionSettings, transaction);
    }

    /// <summary>
    /// Откатывает транзакцию.
    /// </summary>
    /// <param name="transaction"><see cref="DbTransaction"/></param>
    public void RollbackTransaction(DbTransaction transaction)
    {
        // Like commit, this works only on the given transaction object and does not touch
        // Connection.
        DbAccess.RollbackTransaction(ConnectionSettings, transaction);
    }
}
