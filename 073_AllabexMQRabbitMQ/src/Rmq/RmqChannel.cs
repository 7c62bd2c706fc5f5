/*
 * Wraps one RabbitMQ client channel behind the library's broker-channel interface for topology
 * setup, publishing, consuming and acknowledgement. Publishing turns the payload into UTF-8 bytes,
 * labels it with the CLR type name, and passes it to an internal step that checks the channel is
 * open and turns an unroutable-message error into QueueNotFoundException. Consuming builds a
 * consumer from the injected factory, wraps the caller's callback with error handling, and records
 * the broker's consumer tag, so StopConsumeAsync only cancels tags issued here. Every operation
 * except DisposeAsync forwards to the same underlying channel.
 */
using System.Text;
using System.Text.Json;
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.Core.AMQP.Common;
using Allabex.MQ.Core.AMQP.Contracts;
using ExchangeType = Allabex.MQ.Core.AMQP.ExchangeType;
using Allabex.MQ.Core.Exceptions;
using Allabex.MQ.RabbitMQ.Extensions;
using Microsoft.Extensions.Logging;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;

namespace Allabex.MQ.RabbitMQ.Rmq;

internal sealed class RmqChannel : IMessageBrokerChannel
{
    private IChannel? m_channel;
    /// <summary>
    /// Called once per ConsumeAsync with the wrapped channel; the call uses a null-forgiving
    /// operator, so it must be non-null whenever consuming is used.
    /// </summary>
    private Func<IChannel, AsyncEventingBasicConsumer>? m_basicConsumerFactory;
    private ILogger? m_logger;
    /// <summary>
    /// Set by the first DisposeAsync so that later calls return without disposing the channel
    /// again.
    /// </summary>
    private bool m_disposed;

    /// <summary>
    /// Consumer tags returned by BasicConsumeAsync on this channel; a tag is added only after a
    /// successful subscribe and removed only after its cancel completes.
    /// </summary>
    private readonly List<string> m_consumers;

    public RmqChannel(IChannel channel, Func<IChannel, AsyncEventingBasicConsumer>? basicConsumerFactory,
        ILogger logger)
    {
        m_channel = channel;
        m_basicConsumerFactory = basicConsumerFactory;
        m_logger = logger;

        m_consumers = [];
    }

    /// <summary>
    /// Reports false when the field is null as well as when the client channel has closed.
    /// </summary>
    public bool IsOpen => m_channel?.IsOpen ?? false;

    public async Task ExchangeDeclareAsync(string exchange, ExchangeType type = ExchangeType.Direct,
        bool persistent = true, bool autoDelete = false, bool passive = false,
        IDictionary<string, object?>? arguments = null, CancellationToken cancellationToken = default)
    {
        // The client takes arguments before passive, so the order differs from this method's
        // signature; persistent becomes the client's durable flag.
        await m_channel!.ExchangeDeclareAsync(exchange, type.ToRmqExchangeType(),
            persistent, autoDelete, arguments, passive, cancellationToken: cancellationToken);
    }

    public async Task ExchangeBindAsync(string destination, string source, string routingKey,
        IDictionary<string, object?>? arguments = null, CancellationToken cancellationToken = default)
    {
        await m_channel!.ExchangeBindAsync(destination, source, routingKey, arguments, cancellationToken: cancellationToken);
    }

    public async Task QueueDeclareAsync(string queue, bool persistent = true, bool exclusive = false,
        bool autoDelete = false, bool passive = false, IDictionary<string, object?>? arguments = null,
        CancellationToken cancellationToken = default)
    {
        // As with exchanges, persistent maps to durable and the client expects arguments before
        // passive.
        await m_channel!.QueueDeclareAsync(queue, persistent, exclusive, autoDelete, arguments,
            passive, cancellationToken: cancellationToken);
    }

    public async Task QueueBindAsync(string queue, string exchange, string routingKey,
        IDictionary<string, object?>? arguments = null,
        CancellationToken cancellationToken = default)
    {
        await m_channel!.QueueBindAsync(queue, exchange, routingKey, arguments, cancellationToken: cancellationToken);
    }

    public async Task PublishAsync<T>(string exchange, string routingKey, T message,
        MessageProperties properties, CancellationToken cancellationToken = default)
        where T : class
    {
        // Passed to AsBasicProperties together with the content type, so the type name travels
        // with every published message.
        string messageType = typeof(T).GetFullTypeNameWithAssemblyName();

        ReadOnlyMemory<byte> body;
        // A null message is sent as the four bytes of the JSON literal null.
        if (message is null)
        {
            body = new ReadOnlyMemory<byte>("null"u8.ToArray());
        }
        else
        {
            // Strings go out as-is rather than as JSON strings: "abc" becomes the bytes abc, not a
            // quoted "abc". Other objects use System.Text.Json with default options.
            string messageContent = message is string msgStr ? msgStr : JsonSerializer.Serialize(message);
            body = new ReadOnlyMemory<byte>(Encoding.UTF8.GetBytes(messageContent));
        }

        await PublishInternalAsync(exchange, routingKey, messageType, body, properties, cancellationToken);
    }

    private async Task PublishInternalAsync(string exchange, string routingKey,
        string messageType, ReadOnlyMemory<byte> body, MessageProperties properties,
        CancellationToken cancellationToken = default)
    {
        // Checked before properties are built, so a closed channel fails with
        // AlreadyClosedException before any client call.
        if (!IsOpen)
        {
            throw new AlreadyClosedException(new ShutdownEventArgs(ShutdownInitiator.Peer,
                404,
                "CLOSED"));
        }

        // Every body is labelled application/json, including raw strings sent unquoted.
        var props = properties.AsBasicProperties(messageType, "application/json");
        try
        {
            // The mandatory flag comes from the caller's properties; a PublishReturnException from
            // the client is rethrown as QueueNotFoundException with the original kept as inner
            // exception.
            await m_channel!.BasicPublishAsync(exchange, routingKey, properties.IsMandatory, props,
                body, cancellationToken: cancellationToken);
        }
        catch (PublishReturnException ex)
        {
            throw new QueueNotFoundException($"Ошибка маршрутизации сообщения в {exchange} по ключу {routingKey}", ex);
        }
    }

    public async Task<string> ConsumeAsync(string queue,
        Func<IMessageBrokerChannel, MessageContext, CancellationToken, Task> onMessage,
        Func<IMessageBrokerChannel, MessageContext, Exception, CancellationToken, Task>? onError = null,
        bool autoAck = false, CancellationToken cancellationToken = default)
    {
        if (!IsOpen)
        {
            throw new AlreadyClosedException(new ShutdownEventArgs(ShutdownInitiator.Peer,
                404,
                "CLOSED"));
        }

        // Runs after the open check, so a closed channel is reported as closed even when the
        // callback is null.
        ArgumentNullException.ThrowIfNull(onMessage);

        // A new consumer is made per call; all consumers share this one channel.
        var consumer = m_basicConsumerFactory!(m_channel!);
        consumer.ReceivedAsync += async (_, args) =>
        {
            // The context is built per delivery and carries the queue name given to this
            // ConsumeAsync call.
            var context = args.AsMessageContext(queue);
            try
            {
                // The token is the one passed to ConsumeAsync, shared by every delivery to this
                // consumer, not a per-message token.
                await onMessage(this, context, cancellationToken);
            }
            catch (Exception ex)
            {
                // When onError is supplied it alone decides whether to ack, nack or reject;
                // nothing is sent to the broker here.
                if (onError is not null)
                {
                    await onError(this, context, ex, cancellationToken);
                }
                else if (!autoAck)
                {
                    // Requeues so the message is not lost; a message that always fails will be
                    // redelivered again and again. With autoAck true the message is already
                    // acked, so no nack is sent.
                    await m_channel!.BasicNackAsync(args.DeliveryTag, false, true);
                }
            }
        };
        // Only logs the stop of the subscription; the tag stays in the list.
        consumer.ShutdownAsync += async (_, args) =>
        {
            m_logger?.LogInformation(
                "Подписка на очередь {QueueName} отключена. Initiator: {Initiator}; ReplyCode: {ReplyCode}; ReplyText: {ReplyText}",
                queue, args.Initiator.ToString(), args.ReplyCode, args.ReplyText);
            await Task.CompletedTask;
        };

        // The tag is recorded only if the subscribe succeeds, so a failed call leaves nothing
        // behind.
        string consumerTag = await m_channel!.BasicConsumeAsync(queue, autoAck, consumer, cancellationToken);
        m_consumers.Add(consumerTag);

        return consumerTag;
    }

    public async Task StopConsumeAsync(string consumerTag, bool noWait = false,
        CancellationToken cancellationToken = default)
    {
        // Unknown or already stopped tags are ignored; if the cancel throws, the tag stays listed
        // and a later call can retry.
        if (m_consumers.Contains(consumerTag))
        {
            await m_channel!.BasicCancelAsync(consumerTag, noWait, cancellationToken);
            m_consumers.Remove(consumerTag);
        }
    }

    /// <summary>
    /// With multiple true, every unacknowledged delivery up to and including this tag is
    /// acknowledged.
    /// </summary>
    public async Task AckAsync(ulong deliveryTag, bool multiple = false, CancellationToken cancellationToken = default)
    {
        await m_channel!.BasicAckAsync(deliveryTag, multiple, cancellationToken);
    }

    /// <summary>
    /// Requeue defaults to true, so the message goes back to the queue unless the caller says
    /// otherwise.
    /// </summary>
    public async Task NackAsync(ulong deliveryTag, bool multiple = false, bool requeue = true,
        CancellationToken cancellationToken = default)
    {
        await m_channel!.BasicNackAsync(deliveryTag, multiple, requeue, cancellationToken);
    }

    /// <summary>
    /// Same as a nack of one message; there is no multiple flag.
    /// </summary>
    public async Task RejectAsync(ulong deliveryTag, bool requeue = true, CancellationToken cancellationToken = default)
    {
        await m_channel!.BasicRejectAsync(deliveryTag, requeue, cancellationToken);
    }

    public async ValueTask DisposeAsync()
    {
        if (m_disposed)
        {
            return;
        }

        m_disposed = true;

        if (m_channel is not null)
        {
            await m_channel.DisposeAsync();
        }
    }
}
