namespace Allabex.MQ.Core.AMQP.Contracts;

/// <summary>
/// Именованные подключения и каналы брокера из настроек
/// </summary>
public interface IMessageBrokerFactory
{
    Task<IMessageBrokerConnection> CreateConnectionAsync(string connectionName = null, CancellationToken cancellationToken = default);

    Task<IMessageBrokerChannel> CreateChannelAsync(string connectionName = null, CancellationToken cancellationToken = default);
}
