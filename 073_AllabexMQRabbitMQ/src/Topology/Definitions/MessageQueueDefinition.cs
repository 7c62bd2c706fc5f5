/*
 * Describes one queue and holds at most one consumer for it. Each Add method uses reflection to
 * check that the consumer class implements IConsumer<> for the expected message type. It throws on
 * a second consumer or on a mismatch, and in that case ConsumerDefinition is left unchanged.
 */
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.RabbitMQ.Topology.Consumers;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using RabbitMQ.Client;

namespace Allabex.MQ.RabbitMQ.Topology.Definitions;

/// <summary>
/// Хранит информацию об определении очереди в RabbitMQ
/// </summary>
internal sealed class MessageQueueDefinition : BaseQueueDefinition, IMessageQueueDefinition
{
    public MessageQueueDefinition(Type messageType, string name, string? routingKey = null, QueueOptions options = QueueOptions.Persistent) : base(messageType, name, routingKey, options)
    {
    }

    public ConsumerDefinition? ConsumerDefinition { get; private set; }
    
    public void AddConsumer<TConsumer>() where TConsumer : class
    {
        if (ConsumerDefinition != null)
            throw new InvalidOperationException($"Для очереди {Name} уже определён консьюмер");

        ConsumerDefinition = ResolveConsumerDefinition(typeof(TConsumer), typeof(IConsumer<>), MessageType);
    }

    public void AddStringMessageConsumer<TConsumer>() where TConsumer : class
    {
        if (ConsumerDefinition != null)
            throw new InvalidOperationException($"Для очереди {Name} уже определён консьюмер");

        // The string variant checks against string, not against the queue's MessageType.
        ConsumerDefinition = ResolveConsumerDefinition(typeof(TConsumer), typeof(IConsumer<>), typeof(string));
    }
    
    private ConsumerDefinition ResolveConsumerDefinition(Type consumerType, Type interfaceType, Type messageType)
    {
        // Only the first generic interface built from interfaceType is checked, so a class
        // implementing both IConsumer<A> and IConsumer<B> is tested against whichever one the
        // runtime lists first.
        var consumerInterface = consumerType.GetInterfaces()
                                            .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == interfaceType);
        if (consumerInterface == null)
            throw new ArgumentException($"Консьюмер {consumerType.FullName} не реализует интерфейс {typeof(IConsumer<>).FullName}");

        // A consumer of IConsumer<string> on a queue whose MessageType is string passes, while the
        // same consumer added by AddConsumer to a queue of another type throws.
        if (consumerInterface.GetGenericArguments().All(x => x != messageType))
            throw new ArgumentException($"Консьюмер {consumerType.FullName} не реализует интерфейс {typeof(IConsumer<>).Name} для сообщения {messageType.FullName}");

        return new ConsumerDefinition(Name, messageType, consumerType);
    }
}
