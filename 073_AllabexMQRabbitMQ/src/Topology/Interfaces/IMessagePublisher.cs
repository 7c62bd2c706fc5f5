/*
 * Publishing contract with overloads choosing between type-derived exchanges, explicit exchanges,
 * routing keys and full properties.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.MQ.RabbitMQ.Topology.Interfaces
{
    public interface IMessagePublisher
    {
        Task PublishAsync<TMessage>(TMessage message, CancellationToken cancellationToken) where TMessage : class;
        Task PublishAsync<TMessage>(TMessage message, RmqMessageProperties props, CancellationToken cancellationToken) where TMessage : class;
        Task PublishAsync<TMessage>(TMessage message, string exchangeName, RmqMessageProperties props, CancellationToken cancellationToken) where TMessage : class;
        /// <summary>
        /// A lone string argument is a routing key, not an exchange name; the broker publisher
        /// takes the exchange from the message type.
        /// </summary>
        Task PublishAsync<TMessage>(TMessage message, string routingKey, CancellationToken cancellationToken) where TMessage : class;
        Task PublishAsync<TMessage>(TMessage message, string exchangeName, string routingKey, CancellationToken cancellationToken) where TMessage : class;
        /// <summary>
        /// Sends through the empty-named exchange, where the routing key names the destination
        /// queue.
        /// </summary>
        Task PublishToDefaultExchangeAsync<TMessage>(TMessage message, RmqMessageProperties props, CancellationToken cancellationToken) where TMessage : class;
    }
}
