/*
 * Read-only description of a queue's name, message type, routing key and declaration flags.
 */
using System;

namespace Allabex.MQ.RabbitMQ.Topology.Interfaces
{
    public interface IQueueDefinition
    {
        string Name { get; }

        Type MessageType { get; }

        string RoutingKey { get; }

        bool IsPersistent { get; }
        bool IsExclusive { get; }
        bool IsAutoDelete { get; }
        bool IsPassive { get; }
        bool NoWait { get; }
    }
}
