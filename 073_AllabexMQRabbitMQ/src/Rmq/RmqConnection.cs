/*
 * Owns one RabbitMQ connection built from a URI, with the client's automatic connection and
 * topology recovery on, and hands out RmqChannel wrappers. ConnectAsync must succeed before
 * CreateChannelAsync; connect and disconnect go through a one-slot semaphore, so concurrent
 * callers end up sharing one open connection. Shutdown, blocked and unblocked events are only
 * logged, with the URI cut down to scheme, server and path. Disposal disconnects first, then marks
 * the instance disposed and releases the semaphore.
 */
using Allabex.MQ.Core.AMQP.Contracts;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using Microsoft.Extensions.Logging;

namespace Allabex.MQ.RabbitMQ.Rmq;

internal sealed class RmqConnection : IMessageBrokerConnection
{
    /// <summary>
    /// Null before the first ConnectAsync and after DisconnectAsync.
    /// </summary>
    private IConnection? m_connection;
    /// <summary>
    /// Handed unchanged to every channel this connection creates.
    /// </summary>
    private Func<IChannel, AsyncEventingBasicConsumer>? m_basicConsumerFactory;
    private ILogger? m_logger;

    private readonly ConnectionFactory m_factory;

    private bool m_disposed;
    /// <summary>
    /// One permit, so at most one connect or disconnect runs at a time.
    /// </summary>
    private readonly SemaphoreSlim m_connectionLock;

    public RmqConnection(string uri, Func<IChannel, AsyncEventingBasicConsumer>? basicConsumerFactory,
        ILogger? logger)
    {
        m_basicConsumerFactory = basicConsumerFactory;
        m_logger = logger;
        
        // After a network failure the client retries every 10 seconds and re-declares the topology
        // it recorded; a malformed URI string throws here.
        m_factory = new ConnectionFactory
        {
            Uri = new Uri(uri),
            AutomaticRecoveryEnabled = true,
            NetworkRecoveryInterval = TimeSpan.FromSeconds(10),
            RequestedHeartbeat = TimeSpan.FromSeconds(30),
            TopologyRecoveryEnabled = true
        };
        m_connectionLock = new SemaphoreSlim(1, 1);
    }

    public bool IsConnected => m_connection?.IsOpen ?? false;

    /// <summary>
    /// Only scheme, host, port and path are kept, so user info before the @ and any query never
    /// reach the log messages.
    /// </summary>
    private string SafeUri => m_factory.Uri.GetComponents(UriComponents.SchemeAndServer | UriComponents.Path,
        UriFormat.UriEscaped);

    public async ValueTask ConnectAsync(CancellationToken cancellationToken = default)
    {
        ObjectDisposedException.ThrowIf(m_disposed, typeof(RmqConnection));

        if (IsConnected)
        {
            return;
        }

        // Taken outside the try: if cancellation fires while waiting, the lock was never acquired
        // and the finally must not release it.
        await m_connectionLock.WaitAsync(cancellationToken);

        try
        {
            // Double-check after acquiring lock
            if (IsConnected)
            {
                // Returning inside the try still releases the lock through the finally.
                return;
            }

            // Handlers are attached only to the new connection; a replaced one is
            // unsubscribed and disposed first.
            if (m_connection is not null)
            {
                var previous = m_connection;
                // Cleared before disposal, so a throwing DisposeAsync does not leave the old
                // connection in the field.
                m_connection = null;
                previous.ConnectionShutdownAsync -= OnConnectionShutdownAsync;
                previous.ConnectionBlockedAsync -= OnConnectionBlockedAsync;
                previous.ConnectionUnblockedAsync -= OnConnectionUnblockedAsync;
                await previous.DisposeAsync();
            }

            m_connection = await m_factory.CreateConnectionAsync(cancellationToken);

            m_connection.ConnectionShutdownAsync += OnConnectionShutdownAsync;
            m_connection.ConnectionBlockedAsync += OnConnectionBlockedAsync;
            m_connection.ConnectionUnblockedAsync += OnConnectionUnblockedAsync;
        }
        catch (Exception ex)
        {
            // Every failure, cancellation included, surfaces as InvalidOperationException with the
            // original as inner exception.
            throw new InvalidOperationException("Failed to connect to RabbitMQ", ex);
        }
        finally
        {
            m_connectionLock.Release();
        }
    }

    /// <summary>
    /// Handlers only log; reconnection is left to the client's automatic recovery.
    /// </summary>
    private Task OnConnectionShutdownAsync(object? sender, ShutdownEventArgs args)
    {
        m_logger?.LogWarning("Соединение {Uri} закрыто: {Args}", SafeUri, args);
        return Task.CompletedTask;
    }

    private Task OnConnectionBlockedAsync(object sender, ConnectionBlockedEventArgs args)
    {
        m_logger?.LogWarning("Соединение {Uri} заблокировано: {Args}", SafeUri, args);
        return Task.CompletedTask;
    }

    private Task OnConnectionUnblockedAsync(object sender, AsyncEventArgs args)
    {
        m_logger?.LogWarning("Соединение {Uri} разблокировано: {Args}", SafeUri, args);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Returns quietly after disposal, unlike ConnectAsync, which throws.
    /// </summary>
    public async ValueTask DisconnectAsync(CancellationToken cancellationToken = default)
    {
        if (m_disposed)
        {
            return;
        }

        await m_connectionLock.WaitAsync(cancellationToken);

        try
        {
            // A connection that is already closed is not closed again but is still disposed below.
            if (m_connection is not null && m_connection.IsOpen)
            {
                await m_connection.CloseAsync(cancellationToken);
            }

            if (m_connection is not null)
            {
                await m_connection.DisposeAsync();
                m_connection = null;
            }
        }
        finally
        {
            m_connectionLock.Release();
        }
    }

    public async ValueTask<IMessageBrokerChannel> CreateChannelAsync((uint PrefetchSize, ushort PrefetchCount, bool Global)? qos = null,
        CancellationToken cancellationToken = default)
    {
        ObjectDisposedException.ThrowIf(m_disposed, typeof(RmqConnection));

        // IsConnected is false while the client is recovering, so channel creation during an
        // outage throws instead of waiting.
        if (!IsConnected || m_connection is null)
        {
            throw new InvalidOperationException("Connection is not established. Call ConnectAsync first.");
        }

        // Publisher confirmations with tracking make each publish on these channels wait for the
        // broker's confirm; a dispatch concurrency of 1 handles a channel's deliveries one at a
        // time.
        var options = new CreateChannelOptions(
            publisherConfirmationsEnabled: true,
            publisherConfirmationTrackingEnabled: true,
            outstandingPublisherConfirmationsRateLimiter: null,
            consumerDispatchConcurrency: 1);

        var channel = await m_connection.CreateChannelAsync(options, cancellationToken);

        // For example (0, 10, false) lets each consumer on the channel hold at most 10
        // unacknowledged messages.
        if (qos.HasValue)
        {
            try
            {
                await channel.BasicQosAsync(qos.Value.PrefetchSize, qos.Value.PrefetchCount, qos.Value.Global,
                    cancellationToken);
            }
            catch
            {
                // The freshly opened channel is disposed so a failed QoS call does not leave it
                // open, then the original exception is rethrown.
                await channel.DisposeAsync();
                throw;
            }
        }

        // The wrapper takes ownership; disposing it disposes this client channel.
        return new RmqChannel(channel, m_basicConsumerFactory, m_logger!);
    }

    public async ValueTask DisposeAsync()
    {
        if (m_disposed)
        {
            return;
        }

        // Runs before the flag is set, because DisconnectAsync returns at once when disposed.
        await DisconnectAsync();
        m_disposed = true;
        // Disposed last, after DisconnectAsync has released it.
        m_connectionLock.Dispose();
    }
}
