/*
 * Wraps another IMessageSender with OpenTelemetry tracing: each post and get runs inside an active
 * span named after the queue, and failures mark that span before being rethrown. Version and
 * notifications go straight to the wrapped sender.
 */
using Allabex.MQ.Core.Interfaces;
using OpenTelemetry.Trace;

namespace Allabex.MQ.RabbitMQ.Tracing;

public class TracedRabbitMqSender : IMessageSender
{
    private readonly IMessageSender m_sender;

    private readonly Tracer m_tracer;

    public TracedRabbitMqSender(IMessageSender sender, Tracer tracer)
    {
        m_sender = sender;
        m_tracer = tracer;
    }

    public Version Version => m_sender.Version;

    public async Task PostAsync(string queue, string appId, string userId, string id, string message, CancellationToken cancellationToken = default)
    {
        // The using declaration ends the span when the method returns or throws, so it covers the
        // whole awaited call; queue "orders" gives the name "orders post".
        using var span = m_tracer.StartActiveSpan($"{queue} post", SpanKind.Internal);

        try
        {
            await m_sender.PostAsync(queue, appId, userId, id, message, cancellationToken);
        }
        catch (Exception exception)
        {
            span?.SetStatus(Status.Error);
            span?.RecordException(exception);
            // A bare throw passes the original exception and stack trace to the caller.
            throw;
        }
    }

    public async Task<string> GetAsync(string queue, string appId, string userId, string id, string message, int timeout = -1, CancellationToken cancellationToken = default)
    {
        using var span = m_tracer.StartActiveSpan($"{queue} get", SpanKind.Internal);

        try
        {
            var response = await m_sender.GetAsync(queue, appId, userId, id, message, timeout, cancellationToken);
            return response;
        }
        catch (TimeoutException)
        {
            span?.SetStatus(Status.Ok);
            throw;
        }
        catch (Exception exception)
        {
            span?.SetStatus(Status.Error);
            span?.RecordException(exception);
            throw;
        }
    }

    /// <summary>
    /// Unlike post and get, notifications create no span.
    /// </summary>
    public async Task NotifyAsync(string queue, string userId, string message, CancellationToken cancellationToken = default)
    {
        await m_sender.NotifyAsync(queue, userId, message, cancellationToken);
    }
}
