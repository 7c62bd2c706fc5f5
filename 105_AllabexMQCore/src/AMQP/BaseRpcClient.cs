using System.Text;
using System.Text.Json;
using Allabex.MQ.Core.AMQP.Common;
using Allabex.MQ.Core.AMQP.Contracts;
using Microsoft.Extensions.Options;

namespace Allabex.MQ.Core.AMQP;

/// <summary>
/// Запрос-ответ через брокер: запрос публикуется с CorrelationId и ReplyTo, ответ с тем же
/// CorrelationId читается из очереди ответа. Таймаут берётся из аргумента, иначе из именованных настроек.
/// </summary>
public abstract class BaseRpcClient
{
    private readonly IMessageBrokerProvider m_brokerProvider;
    private readonly IOptionsMonitor<RpcClientOptions> m_options;
    private readonly TimeProvider m_timeProvider;

    protected BaseRpcClient(IMessageBrokerProvider brokerProvider, IOptionsMonitor<RpcClientOptions> options,
        TimeProvider timeProvider = null)
    {
        m_brokerProvider = brokerProvider;
        m_options = options;
        m_timeProvider = timeProvider ?? TimeProvider.System;
    }

    /// <summary>
    /// Имя именованных настроек клиента
    /// </summary>
    protected abstract string GetConfigurationOptionName();

    protected async Task<TResponse> SendRequestInternalAsync<TRequest, TResponse>(TRequest request,
        UserData user,
        string exchangeName,
        string routingKey,
        string replyTo,
        TimeSpan? timeout = null,
        CancellationToken cancellationToken = default)
        where TRequest : class
        where TResponse : class
    {
        var effectiveTimeout = timeout ?? m_options.Get(GetConfigurationOptionName())?.Timeout;

        using var timeoutCts = effectiveTimeout.HasValue ? new CancellationTokenSource(effectiveTimeout.Value, m_timeProvider) : null;
        using var linkedCts = timeoutCts == null ? null : CancellationTokenSource.CreateLinkedTokenSource(timeoutCts.Token, cancellationToken);
        var token = linkedCts?.Token ?? cancellationToken;

        // The timeout covers the whole call, the channel's opening as well as the wait for the reply.
        try
        {
            await using var channel = await m_brokerProvider.GetChannelAsync(token);

            var correlationId = Guid.NewGuid().ToString();
            var completed = new TaskCompletionSource<TResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

            // The reply queue is consumed before publishing, as the direct reply-to queue requires.
            await channel.ConsumeAsync(replyTo, (_, context, _) =>
            {
                if (context.CorrelationId == correlationId)
                {
                    try
                    {
                        completed.TrySetResult(JsonSerializer.Deserialize<TResponse>(context.Body.Span));
                    }
                    catch (Exception ex)
                    {
                        completed.TrySetException(ex);
                    }
                }
                return Task.CompletedTask;
            }, autoAck: true, cancellationToken: token);

            var headers = new Dictionary<string, object>();
            if (user != null)
            {
                headers["x-user-name"] = Encoding.UTF8.GetBytes(user.UserName ?? string.Empty);
                headers["x-server-name"] = Encoding.UTF8.GetBytes(user.ServerName ?? string.Empty);
                headers["x-database-name"] = Encoding.UTF8.GetBytes(user.DatabaseName ?? string.Empty);
            }

            var properties = new MessageProperties
            {
                CorrelationId = correlationId,
                ReplyTo = replyTo,
                Headers = headers
            };

            await channel.PublishAsync(exchangeName, routingKey, request, properties, token);

            await using var registration = token.Register(() => completed.TrySetCanceled(token));
            return await completed.Task;
        }
        catch (OperationCanceledException ex) when (timeoutCts != null && timeoutCts.IsCancellationRequested)
        {
            throw new TimeoutException($"Ответ на запрос в {exchangeName}/{routingKey} не получен за {effectiveTimeout}", ex);
        }
    }
}
