/*
 * Sends string requests as RPC calls by delegating to BaseRpcClient with the request type fixed to
 * string and the reply read as RpcResponse<TResponse>. The reply queue given to the base class is
 * RabbitMQ's direct reply-to pseudo-queue, so no reply queue has to be declared. Options are
 * looked up under the class name.
 */
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.Core.AMQP.Common;
using Allabex.MQ.Core.AMQP.Contracts;
using Microsoft.Extensions.Options;

namespace Allabex.MQ.RabbitMQ.Rmq;

internal sealed class RmqRpcClient : BaseRpcClient, IRpcClient
{
    public RmqRpcClient(IMessageBrokerProvider brokerProvider, IOptionsMonitor<RpcClientOptions> options,
        TimeProvider? timeProvider = null)
        : base(brokerProvider, options, timeProvider)
    {
    }

    protected override string GetConfigurationOptionName() => nameof(RmqRpcClient);

    public async Task<RpcResponse<TResponse>> SendRequestAsync<TResponse>(string request,
        UserData user,
        string exchangeName,
        string routingKey,
        TimeSpan? timeout = null,
        CancellationToken cancellationToken = default)
        where TResponse : class
    {
        var result = await SendRequestInternalAsync<string, RpcResponse<TResponse>>(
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
