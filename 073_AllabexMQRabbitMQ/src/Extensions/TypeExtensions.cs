/*
 * Converts between this library's message model and RabbitMQ client types in both directions:
 * outgoing MessageProperties become BasicProperties ready for publishing, and an incoming
 * BasicDeliverEventArgs becomes a MessageContext tagged with the queue it was read from. Both
 * methods are stateless, keep no shared data and throw ArgumentNullException when their source
 * object is null.
 */
using Allabex.MQ.Core.AMQP;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System;

namespace Allabex.MQ.RabbitMQ.Extensions;

internal static class TypeExtensions
{
    /// <summary>
    /// Добавление свойств сообщения
    /// </summary>
    /// <param name="properties"> свойства сообщения</param>
    /// <param name="type">тип сообщения</param>
    /// <param name="contentType">тип контента</param>
    /// <returns> Основные свойства</returns>
    internal static BasicProperties AsBasicProperties(
        this MessageProperties properties,
        string type,
        string contentType = "application/json")
    {
        ArgumentNullException.ThrowIfNull(properties);

        // A null Expiration leaves the property unset, and an empty Headers map is sent as null
        // rather than as an empty table. The Timestamp holds the current UTC time in whole
        // seconds, so a publish at 12:00:00.900 is stamped 12:00:00.
        var basicProperties = new BasicProperties
        {
            DeliveryMode = properties.IsPersistent ? DeliveryModes.Persistent : DeliveryModes.Transient,
            Expiration = properties.Expiration?.ToString(),
            AppId = properties.ApplicationId,
            CorrelationId = properties.CorrelationId,
            MessageId = properties.MessageId,
            ReplyTo = properties.ReplyTo,
            Headers = properties.Headers?.Count > 0 ? properties.Headers : null,
            ContentType = contentType,
            Type = type,
            Timestamp = new(DateTimeOffset.UtcNow.ToUnixTimeSeconds())
        };

        return basicProperties;
    }

    /// <summary>
    /// Подготовка контекста сообщения
    /// </summary>
    /// <param name="args">Аргументы ответа сервера</param>
    /// <param name="queueName">имя очереди</param>
    /// <returns>контекст сообщения</returns>
    public static MessageContext AsMessageContext(
        this BasicDeliverEventArgs args,
        string queueName)
    {
        ArgumentNullException.ThrowIfNull(args);

        var context = new MessageContext(
            queueName,
            args.ConsumerTag,
            args.DeliveryTag,
            args.Exchange,
            args.RoutingKey,
            args.Body,
            args.Redelivered)
        {
            Headers = args.BasicProperties.Headers,

            ContentType = args.BasicProperties.ContentType,
            ContentEncoding = args.BasicProperties.ContentEncoding,

            MessageId = args.BasicProperties.MessageId,
            CorrelationId = args.BasicProperties.CorrelationId,
            ReplyTo = args.BasicProperties.ReplyTo,

            Type = args.BasicProperties.Type,

            UserId = args.BasicProperties.UserId,
            AppId = args.BasicProperties.AppId
        };

        // A Unix time of zero or less is treated as absent and leaves TimeStamp unset; a positive
        // value such as 60 becomes one minute past the epoch, shown in the machine's local zone.
        if (args.BasicProperties.Timestamp.UnixTime > 0)
            context.TimeStamp = DateTimeOffset.FromUnixTimeSeconds(args.BasicProperties.Timestamp.UnixTime).LocalDateTime;

        return context;
    }
}
