using Allabex.Core.Data;
using Allabex.DbClient;

namespace Allabex.SMEV.DomainObjects.Data;

/// <summary>
/// Makes database clients with an open connection.
/// </summary>
public class KsDbClientFactory
{
    private readonly DbAccessProvider m_dbAccessProvider;

    public KsDbClientFactory(DbAccessProvider dbAccessProvider)
    {
        m_dbAccessProvider = dbAccessProvider;
    }

    /// <summary>
    /// A client for the connection settings, its connection already open; the caller disposes
    /// it.
    /// </summary>
    public async Task<KsDbClientAsync> GetDbClientAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
    {
        var client = new KsDbClientAsync(connectionSettings, m_dbAccessProvider, cancellationToken);
        try
        {
            await client.OpenConnectionAsync().ConfigureAwait(false);
        }
        catch
        {
            client.Dispose();
            throw;
        }
        return client;
    }

    /// <summary>
    /// A client for the connection settings of the command arguments.
    /// </summary>
    public Task<KsDbClientAsync> GetDbClientAsync(CommandArguments arguments, CancellationToken cancellationToken)
    {
        return GetDbClientAsync(arguments.ConnectionSettings, cancellationToken);
    }

    /// <summary>
    /// A client for the connection settings of the data source.
    /// </summary>
    public Task<KsDbClientAsync> GetDbClientAsync(DataSource dataSource, CancellationToken cancellationToken)
    {
        return GetDbClientAsync(dataSource.ConnectionSettings, cancellationToken);
    }
}
