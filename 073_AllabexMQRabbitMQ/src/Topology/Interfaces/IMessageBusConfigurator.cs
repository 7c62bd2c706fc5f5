/*
 * Entry point for declaring exchanges, either by explicit name or from a message type.
 */
using System;
using Allabex.MQ.Core.AMQP;

namespace Allabex.MQ.RabbitMQ.Topology.Interfaces
{
    public interface IMessageBusConfigurator
    {
        IExchangeDefinition AddExchange(string name,
            ExchangeType type = ExchangeType.Direct,
            ExchangeOptions options = ExchangeOptions.Persistent, Action<IMessageQueueConfigurator> queueConfigure = null);

        /// <summary>
        /// nameOverride lets a type-based exchange use a different name; queueConfigure optionally
        /// binds queues.
        /// </summary>
        IExchangeDefinition AddExchangeFor<T>(
            ExchangeType type = ExchangeType.Direct,
            ExchangeOptions options = ExchangeOptions.Persistent, string nameOverride = null, Action<IMessageQueueConfigurator> queueConfigure = null)
            where T : class;
    }
}
