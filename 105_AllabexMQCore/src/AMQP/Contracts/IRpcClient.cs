using Allabex.MQ.Core.AMQP.Common;

namespace Allabex.MQ.Core.AMQP.Contracts;

/// <summary>
/// RPC клиент со строковым запросом
/// </summary>
public interface IRpcClient
{
    Task<RpcResponse<TResponse>> SendRequestAsync<TResponse>(string request, UserData user, string exchangeName,
        string routingKey, TimeSpan? timeout = null, CancellationToken cancellationToken = default)
        where TResponse : class;
}
