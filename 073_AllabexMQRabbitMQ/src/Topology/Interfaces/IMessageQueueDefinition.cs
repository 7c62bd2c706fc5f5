using Allabex.MQ.RabbitMQ.Topology.Consumers;

namespace Allabex.MQ.RabbitMQ.Topology.Interfaces
{
    /// <summary>
    /// A queue definition with at most one consumer attached.
    /// </summary>
    public interface IMessageQueueDefinition : IQueueDefinition
    {
        /// <summary>
        /// Consumer.
        /// </summary>
        ConsumerDefinition ConsumerDefinition { get; }

        /// <summary>
        /// Add typed consumer.
        /// </summary>
        /// <typeparam name="TConsumer">Typed consumer</typeparam>
        void AddConsumer<TConsumer>() where TConsumer : class;

        /// <summary>
        ///  Add string consumer. / Without serializing and deserializing, you can use a string
        ///  </summary>
        /// <typeparam name="TConsumer">Typed consumer</typeparam>
        void AddStringMessageConsumer<TConsumer>() where TConsumer : class;
    }
}
