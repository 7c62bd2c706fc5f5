using System.Data;
using System.Data.Common;
using Allabex.DbClient;

namespace Allabex.SMEV.DomainObjects.Data;

/// <summary>
/// Asynchronous client for one database connection: the parameters it holds are sent with every
/// command until they are cleared, and every call uses the cancellation token the client was made
/// with. Procedure names get the dbo prefix.
/// </summary>
public class KsDbClientAsync : KsDbClientBase, IAsyncDisposable
{
    /// <param name="connectionSettings">Параметры подключения</param>
    /// <param name="dbAccessProvider">Провайдер</param>
    /// <param name="cancellationToken">Токен отмены для всех команд клиента</param>
    public KsDbClientAsync(ConnectionSettings connectionSettings, DbAccessProvider dbAccessProvider, CancellationToken cancellationToken)
        : base(connectionSettings, dbAccessProvider)
    {
        CancellationToken = cancellationToken;
    }

    /// <summary>
    /// Токен отмены команд клиента.
    /// </summary>
    public CancellationToken CancellationToken { get; }

    /// <summary>
    /// Открывает подключение, если оно ещё не открыто.
    /// </summary>
    public async Task OpenConnectionAsync()
    {
        if (Connection != null) return;
        Connection = await DbAccess.GetOpenConnectionAsync(ConnectionSettings, CancellationToken).ConfigureAwait(false);
    }

    public Task<object> ExecuteScalarTextAsync(string commandText) => ExecuteScalarTextAsync(null, commandText);

    public Task<object> ExecuteScalarTextAsync(DbTransaction transaction, string commandText) =>
        DbAccess.ExecuteScalarAsync(ConnectionSettings, Connection, transaction, CommandType.Text, commandText, CancellationToken, Parameters.ToArray());

    public Task<object> ExecuteScalarSpAsync(string procName) => ExecuteScalarSpAsync(null, procName);

    public Task<object> ExecuteScalarSpAsync(DbTransaction transaction, string procName)
    {
        FixProcName(ref procName);
        return DbAccess.ExecuteScalarAsync(ConnectionSettings, Connection, transaction, CommandType.StoredProcedure, procName, CancellationToken, Parameters.ToArray());
    }

    public Task<int> ExecuteNonQueryTextAsync(string commandText) => ExecuteNonQueryTextAsync(null, commandText);

    public Task<int> ExecuteNonQueryTextAsync(DbTransaction transaction, string commandText) =>
        DbAccess.ExecuteNonQueryAsync(ConnectionSettings, Connection, transaction, CommandType.Text, commandText, CancellationToken, Parameters.ToArray());

    public Task<int> ExecuteNonQuerySpAsync(string procName) => ExecuteNonQuerySpAsync(null, procName);

    public Task<int> ExecuteNonQuerySpAsync(DbTransaction transaction, string procName)
    {
        FixProcName(ref procName);
        return DbAccess.ExecuteNonQueryAsync(ConnectionSettings, Connection, transaction, CommandType.StoredProcedure, procName, CancellationToken, Parameters.ToArray());
    }

    public Task<DataSet> ExecuteDataSetTextAsync(string commandText, int refCursorsCount = 1) => ExecuteDataSetTextAsync(null, commandText, refCursorsCount);

    public Task<DataSet> ExecuteDataSetTextAsync(DbTransaction transaction, string commandText, int refCursorsCount = 1) =>
        DbAccess.ExecuteDataSetAsync(ConnectionSettings, Connection, transaction, CommandType.Text, commandText, refCursorsCount, CancellationToken, Parameters.ToArray());

    public Task<DataSet> ExecuteDataSetSpAsync(string procName, int refCursorsCount = 1) => ExecuteDataSetSpAsync(null, procName, refCursorsCount);

    public Task<DataSet> ExecuteDataSetSpAsync(DbTransaction transaction, string procName, int refCursorsCount = 1)
    {
        FixProcName(ref procName);
        return DbAccess.ExecuteDataSetAsync(ConnectionSettings, Connection, transaction, CommandType.StoredProcedure, procName, refCursorsCount, CancellationToken, Parameters.ToArray());
    }

    /// <summary>
    /// The reader is left open for the caller to read and close.
    /// </summary>
    public Task<DbDataReader> ExecuteDataReaderTextAsync(CommandBehavior behavior, string commandText, int refCursorsCount = 1) =>
        DbAccess.ExecuteDataReaderAsync(ConnectionSettings, Connection, null, behavior, CommandType.Text, commandText, refCursorsCount, CancellationToken, Parameters.ToArray());

    public Task<DbDataReader> ExecuteDataReaderSpAsync(string procName, int refCursorsCount = 1) => ExecuteDataReaderSpAsync(CommandBehavior.Default, procName, refCursorsCount);

    /// <summary>
    /// The reader is left open for the caller to read and close.
    /// </summary>
    public Task<DbDataReader> ExecuteDataReaderSpAsync(CommandBehavior behavior, string procName, int refCursorsCount = 1)
    {
        FixProcName(ref procName);
        return DbAccess.ExecuteDataReaderAsync(ConnectionSettings, Connection, null, behavior, CommandType.StoredProcedure, procName, refCursorsCount, CancellationToken, Parameters.ToArray());
    }

    public Task<DbTransaction> BeginTransactionAsync() => DbAccess.BeginTransactionAsync(ConnectionSettings, Connection, CancellationToken);

    public Task CommitTransactionAsync(DbTransaction transaction) => DbAccess.CommitTransactionAsync(ConnectionSettings, transaction, CancellationToken);

    /// <summary>
    /// Rollback is not cancelled, so a cancelled call still undoes its work.
    /// </summary>
    public Task RollbackTransactionAsync(DbTransaction transaction) => DbAccess.RollbackTransactionAsync(ConnectionSettings, transaction, default);

    public Task CreateTempTableAsync(DataSet data) => CreateTempTableAsync(null, data);

    /// <summary>
    /// One temporary table per table of the data set, each named after its table.
    /// </summary>
    public async Task CreateTempTableAsync(DbTransaction transaction, DataSet data)
    {
        foreach (DataTable table in data.Tables)
        {
            await CreateTempTableAsync(transaction, table).ConfigureAwait(false);
        }
    }

    public Task CreateTempTableAsync(DataTable table) => CreateTempTableAsync(null, table);

    /// <summary>
    /// Creates a temporary table named after the table (#name on SQL Server, tmp_name on
    /// PostgreSQL) on this client's connection and copies the rows into it.
    /// </summary>
    public async Task CreateTempTableAsync(DbTransaction transaction, DataTable table)
    {
        await DbAccess.CreateTempTableAsync(ConnectionSettings, Connection, transaction, table, CancellationToken).ConfigureAwait(false);
    }

    public ValueTask DisposeAsync()
    {
        Dispose();
        return ValueTask.CompletedTask;
    }
}
