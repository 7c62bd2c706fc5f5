/*
 * Adapts one exchange definition to the queue configurator interface: each call binds a queue to
 * that exchange and returns the new queue definition.
 */
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.RabbitMQ.Topology.Definitions;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;

namespace Allabex.MQ.RabbitMQ.Topology.Queues;

/// <summary>
/// Привязывает очереди к обменнику
/// </summary>
internal sealed class MessageQueueConfigurator : IMessageQueueConfigurator
{
    private readonly ExchangeDefinition m_exchangeDefinition;

    public MessageQueueConfigurator(ExchangeDefinition exchangeDefinition)
    {
        m_exchangeDefinition = exchangeDefinition;
    }

    /// <summary>
    /// Arguments are passed in the order the exchange definition takes them, options before routing
    /// key; null name and key are passed on unchanged.
    /// </summary>
    public IMessageQueueDefinition BindQueue(string queueName = null, string routingKey = null, QueueOptions options = QueueOptions.None)
        => m_exchangeDefinition.BindMessageQueue(queueName, options, routingKey);

    public IMessageQueueDefinition BindQueueFor<TMessage>(string queueName = null, string routingKey = null, QueueOptions options = QueueOptions.None) where TMessage : class
        => m_exchangeDefinition.BindMessageQueue<TMessage>(queueName, options, routingKey);
}
