namespace Allabex.MQ.Core.AMQP.Contracts;

/// <summary>
/// Создаёт подключения к брокеру по адресу
/// </summary>
public interface IMessageBrokerConnectionFactory
{
    IMessageBrokerConnection Create(string uri);
}
