using RabbitMQ.Client;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.MQ.RabbitMQ.Interfaces;

/// <summary>
/// Интерфейс для публикации сообщений
/// </summary>
public interface  IRabbitMqPublisher
{
    /// <summary>
    /// Опубликовать сообщение
    /// </summary>
    /// <param name="channel">канал</param>
    /// <param name="exchange">обменник</param>
    /// <param name="routingKey">ключ</param>
    /// <param name="basicProperties">свойства</param>
    /// <param name="body">сообщение</param>
    /// <param name="cancellationToken">токен отмены</param>
    Task BasicPublishAsync(
        IChannel channel,
        string exchange,
        string routingKey,
        BasicProperties basicProperties,
        ReadOnlyMemory<byte> body,
        CancellationToken cancellationToken = default);
}
