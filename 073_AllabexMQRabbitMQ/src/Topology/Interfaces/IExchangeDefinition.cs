/*
 * Describes an exchange: its type, message type, name, routing key and declaration flags, plus the
 * queues and exchanges bound to it.
 */
using System;
using System.Collections.Generic;
using Allabex.MQ.Core.AMQP;

namespace Allabex.MQ.RabbitMQ.Topology.Interfaces
{
    public interface IExchangeDefinition
    {
        ExchangeType ExchangeType { get; }
        Type MessageType { get; }
        string Name { get; }
        string RoutingKey { get; }
        bool IsPersistent { get; }
        bool IsAutoDelete { get; }
        bool IsPassive { get; }
        bool NoWait { get; }

        /// <summary>
        /// Returns an exchange definition so bindings can be chained; defaults are a direct,
        /// persistent exchange with no queue setup.
        /// </summary>
        IExchangeDefinition BindExchange(string exchangeName, string routingKey,
            ExchangeType exchangeType = ExchangeType.Direct,
            ExchangeOptions options = ExchangeOptions.Persistent,
            Action<IMessageQueueConfigurator> queueConfigure = null);

        IEnumerable<IQueueDefinition> GetQueueDefinitions();
        IEnumerable<IExchangeDefinition> GetBindedExchangeDefinitions();
    }
}
