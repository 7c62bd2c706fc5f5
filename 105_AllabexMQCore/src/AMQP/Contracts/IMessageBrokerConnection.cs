namespace Allabex.MQ.Core.AMQP.Contracts;

/// <summary>
/// Подключение к брокеру сообщений
/// </summary>
public interface IMessageBrokerConnection : IAsyncDisposable
{
    bool IsConnected { get; }

    ValueTask ConnectAsync(CancellationToken cancellationToken = default);

    ValueTask DisconnectAsync(CancellationToken cancellationToken = default);

    ValueTask<IMessageBrokerChannel> CreateChannelAsync((uint PrefetchSize, ushort PrefetchCount, bool Global)? qos = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Канал без настройки QoS
    /// </summary>
    ValueTask<IMessageBrokerChannel> CreateChannelAsync(CancellationToken cancellationToken)
        => CreateChannelAsync(null, cancellationToken);
}
