/*
 * Binds queues to the exchange being configured, by name or by message type.
 */
using Allabex.MQ.Core.AMQP;

namespace Allabex.MQ.RabbitMQ.Topology.Interfaces
{
    public interface IMessageQueueConfigurator
    {
        /// <summary>
        /// Name, routing key and options all have defaults, so a bare call binds a queue with no
        /// options.
        /// </summary>
        IMessageQueueDefinition BindQueue(string queueName = null, string routingKey = null, QueueOptions options = QueueOptions.None);
        IMessageQueueDefinition BindQueueFor<TMessage>(string queueName = null, string routingKey = null, QueueOptions options = QueueOptions.None) where TMessage : class;
    }
}
