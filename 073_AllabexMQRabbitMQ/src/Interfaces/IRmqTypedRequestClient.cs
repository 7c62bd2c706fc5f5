/*
 * Contract for a request client bound to one request and response type, with an overload that
 * takes an explicit exchange and routing key.
 */
using System.Threading;
using Allabex.MQ.RabbitMQ.Topology.Definitions;
using System.Threading.Tasks;

namespace Allabex.MQ.RabbitMQ.Interfaces
{
    /// <summary>
    /// TRequest is contravariant, so a client for a base request type can stand in where one for a
    /// derived type is expected.
    /// </summary>
    public interface IRmqTypedRequestClient<in TRequest, TResponse>
        where TRequest : class
        where TResponse : class
    {
        Task<TResponse> GetResponseAsync(TRequest request, UserConnectionDefinition user, CancellationToken cancellationToken);

        Task<TResponse> GetResponseAsync(TRequest request, UserConnectionDefinition user, string exchangeName, string routingKey, CancellationToken cancellationToken);
    }
}
