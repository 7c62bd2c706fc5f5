/*
 * Wraps each message delivery in an OpenTelemetry span whose parent is the trace context read from
 * the message headers, so handlers attached to the base consumer run inside the sender's trace.
 * HandleBasicDeliverAsync opens the span through StartActiveSpanWithExtract, runs the base
 * dispatch, and the span ends when the handlers finish or throw.
 */
using OpenTelemetry;
using OpenTelemetry.Context.Propagation;
using OpenTelemetry.Trace;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System.Text;

namespace Allabex.MQ.RabbitMQ.Tracing;

public class TracedAsyncEventingBasicConsumer : AsyncEventingBasicConsumer
{
    private Tracer m_tracer;
    private TextMapPropagator m_propagator;
    public TracedAsyncEventingBasicConsumer(IChannel channel, Tracer tracer, TextMapPropagator propagator) : base(channel)
    {
        m_tracer = tracer;
        m_propagator = propagator;
    }

    public override async Task HandleBasicDeliverAsync(string consumerTag, ulong deliveryTag, bool redelivered, string exchange, string routingKey, IReadOnlyBasicProperties properties, ReadOnlyMemory<byte> body, CancellationToken cancellationToken = new CancellationToken())
    {
        using TelemetrySpan? span = StartActiveSpanWithExtract(exchange, routingKey, properties);
        // A handler exception is recorded on the span, which is marked as Error before the
        // exception is rethrown. With no tracer the span is null, so the handler runs untraced.
        try
        {
            await base.HandleBasicDeliverAsync(consumerTag, deliveryTag, redelivered, exchange, routingKey, properties, body, cancellationToken);
        }
        catch (Exception ex)
        {
            span?.SetStatus(Status.Error);
            span?.RecordException(ex);
            throw;
        }
    }

    /// <summary>
    /// Starts the active span with extract.
    /// </summary>
    /// <param name="exchange">The exchange.</param>
    /// <param name="routingKey">The routing key.</param>
    /// <param name="properties">The properties.</param>
    /// <returns>Telemetry Span.</returns>
    private TelemetrySpan? StartActiveSpanWithExtract(
         string exchange,
         string routingKey,
         IReadOnlyBasicProperties properties)
    {
        if (m_tracer == null)
        {
            return null;
        }

        // The getter only accepts header values stored as byte arrays and decodes them as UTF-8.
        // Any other value type yields no values, so that key counts as absent.
        var propagationContext = m_propagator.Extract(
            default,
            properties,
            (p, key) => p.Headers != null && p.Headers.TryGetValue(key, out var token) && token is byte[] bytes
                ? new[] { Encoding.UTF8.GetString(bytes) }
                : Array.Empty<string>());

        // The extracted baggage becomes ambient, so the handlers can read it.
        Baggage.Current = propagationContext.Baggage;

        string activityName = $"{routingKey} receive";

        // A message with both CorrelationId and ReplyTo is a request awaiting a reply, so it is
        // traced as Server. Any other message is traced as Consumer.
        var span = m_tracer!.StartActiveSpan(
            activityName,
            !string.IsNullOrEmpty(properties.CorrelationId) && !string.IsNullOrEmpty(properties.ReplyTo)
                ? SpanKind.Server
                : SpanKind.Consumer,
            parentContext: new SpanContext(propagationContext.ActivityContext));

        span.AddMessagingTags(
                exchange,
                routingKey,
                properties,
                properties.Headers != null && properties.Headers.TryGetValue("x-user-name", out var header) && header is byte[] bytes ? Encoding.UTF8.GetString(bytes) : null);
        return span;
    }
}
