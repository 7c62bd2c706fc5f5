using RabbitMQ.Client;

namespace Allabex.MQ.RabbitMQ;

/// <summary>
/// Настройки подключения к RabbitMQ для <see cref="RabbitMqSender"/>
/// </summary>
public class RabbitMqSettings
{
    public ConnectionFactory ConnectionFactory { get; set; }
}
