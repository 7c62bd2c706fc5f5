/*
 * Publishes messages to RabbitMQ by opening a fresh channel per message on the connection supplied
 * by the builder and disposing it after the send. Overloads without an exchange use the message
 * type's full name as the exchange. Every path funnels into PublishInternalAsync, which converts
 * the properties to basic properties, adds the assembly-qualified type name as the message type,
 * and hands the body to PublishToChannelAsync.
 */
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.RateLimiting;
using System.Threading.Tasks;
using Allabex.MQ.RabbitMQ.Extensions;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using RabbitMQ.Client;
using TypeExtensions = Allabex.MQ.RabbitMQ.Extensions.TypeExtensions;

namespace Allabex.MQ.RabbitMQ.Publishers
{
    // ------------------------------
    // Publisher
    // ------------------------------

    internal sealed class RmqMessagePublisher : IMessagePublisher, IAsyncDisposable
    {
        /// <summary>
        /// Source of the shared connection; the publisher disposes it in DisposeAsync, so it must
        /// not outlive its use elsewhere.
        /// </summary>
        private readonly RmqConnectionBuilder _connectionBuilder;

        /// <summary>
        /// One options instance is reused for every channel this publisher opens; publisher
        /// confirmations are enabled and tracked, and a rate limiter throttles outstanding
        /// confirmations.
        /// </summary>
        private readonly CreateChannelOptions m_createChannelOptions = new CreateChannelOptions
        (
            publisherConfirmationsEnabled: true,
            publisherConfirmationTrackingEnabled: true,
            outstandingPublisherConfirmationsRateLimiter: new ThrottlingRateLimiter(256, 50),
            consumerDispatchConcurrency: 1
        );

        public RmqMessagePublisher(RmqConnectionBuilder connectionBuilder)
        {
            _connectionBuilder = connectionBuilder;
        }

        public async Task PublishAsync<TMessage>(TMessage message, CancellationToken cancellationToken) where TMessage : class
        {
            // For a message type such as Sales.OrderPlaced the exchange is "Sales.OrderPlaced",
            // and the same name is passed into the properties in the position the routing-key
            // overload below uses for its key.
            var exchange = typeof(TMessage).FullName;
            var props = new RmqMessageProperties(true, exchange);

            await this.PublishInternalAsync(message, exchange, props, cancellationToken);
        }

        public async Task PublishAsync<TMessage>(TMessage message, string routingKey, CancellationToken cancellationToken) where TMessage : class
        {
            string exchange = typeof(TMessage).FullName;
            // Only the routing key is caller-chosen here; the exchange still comes from the
            // message type's full name.
            var props = new RmqMessageProperties(true, routingKey);

            await this.PublishInternalAsync(message, exchange, props, cancellationToken);
        }


        public async Task PublishAsync<TMessage>(TMessage message, RmqMessageProperties props, CancellationToken cancellationToken) where TMessage : class
        {
            // Routing key, persistence and headers come entirely from the caller's properties.
            string exchange = typeof(TMessage).FullName;
            await this.PublishInternalAsync(message, exchange, props, cancellationToken);
        }

        public async Task PublishAsync<TMessage>(TMessage message, string exchangeName, RmqMessageProperties props, CancellationToken cancellationToken) where TMessage : class
        {
            await this.PublishInternalAsync(message, exchangeName, props, cancellationToken);
        }

        /// <summary>
        /// Когда в качестве exchangeName используется пустая строка, то маршрутизация сообщений осуществляется согласно правилам 
        /// AMQP по умолчанию(обменник direct). В таком случае routingKey соответствует имени очереди
        /// </summary>
        public async Task PublishToDefaultExchangeAsync<TMessage>(TMessage message, RmqMessageProperties props, CancellationToken cancellationToken) where TMessage : class
        {
            // The default exchange is used for reply-style traffic, so a missing or whitespace
            // correlation id or reply-to throws before any channel is opened.
            ArgumentException.ThrowIfNullOrWhiteSpace(props.CorrelationId);
            ArgumentException.ThrowIfNullOrWhiteSpace(props.ReplyTo);

            string exchange = string.Empty;
            await this.PublishInternalAsync(message, exchange, props, cancellationToken);
        }

        public async Task PublishAsync<TMessage>(TMessage message, string exchangeName, string routingKey, CancellationToken cancellationToken) where TMessage : class
        {
            // This constructor takes the routing key first, unlike the overloads above that pass
            // the flag first.
            var props = new RmqMessageProperties(routingKey, true);
            await this.PublishInternalAsync(message, exchangeName, props, cancellationToken);
        }


        private async Task PublishInternalAsync<TMessage>(TMessage message, string exchangeName, RmqMessageProperties props, CancellationToken cancellationToken) where TMessage : class
        {
            Type type = typeof(TMessage);
            RmqMessageProperties properties = props;
            // The type property carries the message type's name with its assembly, which lets a
            // receiver tell which type the body belongs to.
            var basicProperties = properties.AsBasicProperties(type.GetFullTypeNameWithAssemblyName());
            // The channel is created outside the try, so if creation fails there is nothing to
            // dispose.
            IChannel ch = await this.GetChannelAsync(m_createChannelOptions, cancellationToken);

            try
            {
                await ch.PublishToChannelAsync(exchangeName, props?.RoutingKey, 
                    basicProperties, message, cancellationToken);

            }
            finally
            {
                // Disposing after every publish keeps channels short-lived; the connection itself
                // stays open for the next call.
                if (ch != null)
                    await ch.DisposeAsync();
            }
        }

        private async Task<IChannel> GetChannelAsync(CreateChannelOptions options, CancellationToken cancellationToken)
        {
            // The connection is requested from the builder on each publish rather than cached in
            // this class.
            var connection = await _connectionBuilder.GetConnectionAsync();
            var channel = await connection.CreateChannelAsync(options, cancellationToken);

            return channel;
        }

        public async ValueTask DisposeAsync()
        {
            // Disposal ends the builder's connection, so the publisher cannot send after this
            // completes.
            await _connectionBuilder.DisposeAsync();
        }
    }
}
