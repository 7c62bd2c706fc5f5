using Allabex.MQ.RabbitMQ.Interfaces;
using RabbitMQ.Client;

namespace Allabex.MQ.RabbitMQ.Publishers;

/// <summary>
/// Публикация в канал без дополнительной обработки (основа для <see cref="Tracing.TracedRabbitMqPublisher"/>)
/// </summary>
public class RabbitMqPublisher : IRabbitMqPublisher
{
    public async Task BasicPublishAsync(IChannel channel, string exchange, string routingKey,
        BasicProperties basicProperties, ReadOnlyMemory<byte> body, CancellationToken cancellationToken = default)
    {
        await channel.BasicPublishAsync(exchange, routingKey, false, basicProperties, body, cancellationToken);
    }
}
