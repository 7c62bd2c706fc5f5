using Allabex.MQ.Core.AMQP.Common;

namespace Allabex.MQ.Core.AMQP.Contracts;

/// <summary>
/// Типизированный RPC клиент
/// </summary>
public interface ITypedRpcClient<in TRequest, TResponse>
    where TRequest : class
    where TResponse : class
{
    Task<RpcResponse<TResponse>> SendRequestAsync(TRequest request, UserData user, string exchangeName,
        string routingKey, TimeSpan? timeout = null, CancellationToken cancellationToken = default);
}
