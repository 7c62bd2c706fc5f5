/*
 * Typed counterpart of the string RPC client: requests of TRequest go through BaseRpcClient to
 * RabbitMQ's direct reply-to pseudo-queue and replies come back as RpcResponse<TResponse>. The
 * option name joins the simple type names, so OrderRequest and OrderReply give
 * OrderRequest_OrderReply; namespaces are left out, and a generic type contributes a name such as
 * List`1.
 */
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.Core.AMQP.Common;
using Allabex.MQ.Core.AMQP.Contracts;
using Microsoft.Extensions.Options;

namespace Allabex.MQ.RabbitMQ.Rmq;

internal sealed class RmqTypedRpcClient<TRequest, TResponse> : BaseRpcClient, ITypedRpcClient<TRequest, TResponse>
    where TRequest : class
    where TResponse : class
{
    public RmqTypedRpcClient(IMessageBrokerProvider brokerProvider, IOptionsMonitor<RpcClientOptions> options,
        TimeProvider? timeProvider = null)
        : base(brokerProvider, options, timeProvider)
    {
    }

    protected override string GetConfigurationOptionName() => $"{typeof(TRequest).Name}_{typeof(TResponse).Name}";

    public async Task<RpcResponse<TResponse>> SendRequestAsync(TRequest request,
        UserData user,
        string exchangeName,
        string routingKey,
        TimeSpan? timeout = null,
        CancellationToken cancellationToken = default)
    {
        var result = await SendRequestInternalAsync<TRequest, RpcResponse<TResponse>>(
            request,
            user,
            exchangeName,
            routingKey,
            "amq.rabbitmq.reply-to",
            timeout: timeout,
            cancellationToken: cancellationToken);

        return result;
    }
}
