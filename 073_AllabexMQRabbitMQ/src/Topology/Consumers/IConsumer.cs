/*
 * Contract for handling one consumed message of a given type through its consumer context.
 */
using System.Threading;
using Allabex.MQ.Core.AMQP;
using System.Threading.Tasks;

namespace Allabex.MQ.RabbitMQ.Topology.Consumers
{
    public interface IConsumer<TMessage> where TMessage : class
    {
        Task ConsumeAsync(ConsumerContext<TMessage> context, CancellationToken cancellationToken);
    }
}
