/*
 * Contract for a request client that sends a string request to a named exchange and routing key
 * and awaits a typed response.
 */
using System.Threading;
using Allabex.MQ.RabbitMQ.Topology.Definitions;
using System.Threading.Tasks;

namespace Allabex.MQ.RabbitMQ.Interfaces
{
    public interface IRmqRequestClient
    {
        Task<TResponse> GetResponseAsync<TResponse>(string request, UserConnectionDefinition user, string exchangeName, string routingKey, CancellationToken cancellationToken) where TResponse : class;
    }
}
