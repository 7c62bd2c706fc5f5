namespace Allabex.MQ.Core.AMQP.Contracts;

/// <summary>
/// Выдаёт каналы брокера клиентам (RPC и т.п.); канал освобождает вызывающий
/// </summary>
public interface IMessageBrokerProvider
{
    Task<IMessageBrokerChannel> GetChannelAsync(CancellationToken cancellationToken = default);
}
