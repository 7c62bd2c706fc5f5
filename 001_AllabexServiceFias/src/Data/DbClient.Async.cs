using System.Data;
using System.Data.Common;

namespace Allabex.ServiceFias.Data;

/// <summary>
/// Asynchronous commands. Parameters added with AddParameter wait and go with the next
/// asynchronous command, together with the ones passed to it.
/// </summary>
public abstract partial class DbClient
{
    private readonly List<DbParameter> _pendingParameters = new();

    /// <summary>
    /// Adds a parameter for the next command; paramName is its placeholder for the command text.
    /// </summary>
    public void AddParameter(string name, object value, out string paramName)
    {
        _pendingParameters.Add(CreateParameter(name, value));
        paramName = "@" + name;
    }

    public async Task<int> ExecuteNonQueryAsync(IEnumerable<DbParameter> parameters, CommandType commandType, string commandText, CancellationToken ct)
    {
        await using var command = GetCommandWithPending(commandType, commandText, parameters);
        return await command.ExecuteNonQueryAsync(ct).ConfigureAwait(false);
    }

    public Task<int> ExecuteNonQueryTextAsync(string commandText, CancellationToken ct)
    {
        return ExecuteNonQueryAsync(null, CommandType.Text, commandText, ct);
    }

    /// <summary>
    /// The first column of the first row converted to T; NULL or no row gives default.
    /// </summary>
    public async Task<T> ExecuteScalarAsync<T>(IEnumerable<DbParameter> parameters, CommandType commandType, string commandText, CancellationToken ct)
    {
        await using var command = GetCommandWithPending(commandType, commandText, parameters);
        var value = await command.ExecuteScalarAsync(ct).ConfigureAwait(false);
        return value == null || value == DBNull.Value ? default : (T)Convert.ChangeType(value, typeof(T));
    }

    private DbCommand GetCommandWithPending(CommandType commandType, string commandText, IEnumerable<DbParameter> parameters)
    {
        OpenConnection();
        var all = (parameters ?? Enumerable.Empty<DbParameter>()).Concat(_pendingParameters).ToList();
        _pendingParameters.Clear();
        return GetCommand(commandType, commandText, all);
    }
}
