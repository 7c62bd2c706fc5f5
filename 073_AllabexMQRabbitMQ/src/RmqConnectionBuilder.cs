using Allabex.MQ.Core.Configuration;
using Microsoft.Extensions.Options;
using RabbitMQ.Client;

namespace Allabex.MQ.RabbitMQ;

/// <summary>
/// Открывает одно подключение к брокеру по адресу из настроек и отдаёт его повторно, пока оно открыто.
/// </summary>
public sealed class RmqConnectionBuilder : IAsyncDisposable
{
    private readonly IOptions<BrokerSettings> m_settings;
    private readonly SemaphoreSlim m_lock = new(1, 1);
    private IConnection m_connection;

    public RmqConnectionBuilder(IOptions<BrokerSettings> settings)
    {
        m_settings = settings;
    }

    public async Task<IConnection> GetConnectionAsync(CancellationToken cancellationToken = default)
    {
        await m_lock.WaitAsync(cancellationToken);
        try
        {
            if (m_connection is { IsOpen: true })
                return m_connection;

            // A dropped connection is released before it is replaced, so it cannot recover into a second one.
            if (m_connection != null)
            {
                await m_connection.DisposeAsync();
                m_connection = null;
            }

            var factory = new ConnectionFactory
            {
                Uri = new Uri(m_settings.Value.Address),
                AutomaticRecoveryEnabled = true
            };
            m_connection = await factory.CreateConnectionAsync(cancellationToken);
            return m_connection;
        }
        finally
        {
            m_lock.Release();
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (m_connection != null)
        {
            await m_connection.DisposeAsync();
            m_connection = null;
        }
    }
}
