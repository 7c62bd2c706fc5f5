namespace Allabex.MQ.Core.AMQP.Contracts;

/// <summary>
/// Канал брокера сообщений: топология, публикация и подписка
/// </summary>
public interface IMessageBrokerChannel : IAsyncDisposable
{
    bool IsOpen { get; }

    Task ExchangeDeclareAsync(string exchange, ExchangeType type = ExchangeType.Direct,
        bool persistent = true, bool autoDelete = false, bool passive = false,
        IDictionary<string, object> arguments = null, CancellationToken cancellationToken = default);

    Task ExchangeBindAsync(string destination, string source, string routingKey,
        IDictionary<string, object> arguments = null, CancellationToken cancellationToken = default);

    Task QueueDeclareAsync(string queue, bool persistent = true, bool exclusive = false,
        bool autoDelete = false, bool passive = false, IDictionary<string, object> arguments = null,
        CancellationToken cancellationToken = default);

    Task QueueBindAsync(string queue, string exchange, string routingKey,
        IDictionary<string, object> arguments = null, CancellationToken cancellationToken = default);

    Task PublishAsync<T>(string exchange, string routingKey, T message,
        MessageProperties properties, CancellationToken cancellationToken = default) where T : class;

    Task<string> ConsumeAsync(string queue,
        Func<IMessageBrokerChannel, MessageContext, CancellationToken, Task> onMessage,
        Func<IMessageBrokerChannel, MessageContext, Exception, CancellationToken, Task> onError = null,
        bool autoAck = false, CancellationToken cancellationToken = default);

    Task StopConsumeAsync(string consumerTag, bool noWait = false, CancellationToken cancellationToken = default);

    Task AckAsync(ulong deliveryTag, bool multiple = false, CancellationToken cancellationToken = default);

    Task NackAsync(ulong deliveryTag, bool multiple = false, bool requeue = true,
        CancellationToken cancellationToken = default);

    Task RejectAsync(ulong deliveryTag, bool requeue = true, CancellationToken cancellationToken = default);
}
