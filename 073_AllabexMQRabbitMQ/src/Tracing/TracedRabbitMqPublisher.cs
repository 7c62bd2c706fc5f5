/*
 * Decorates another IRabbitMqPublisher so that each publish runs inside a new OpenTelemetry span
 * and carries that span's trace context and the current baggage in its message headers.
 * BasicPublishAsync first starts the span, which also writes the headers, and then delegates to
 * the wrapped publisher. The span ends once that publish finishes.
 */
using OpenTelemetry;
using OpenTelemetry.Context.Propagation;
using OpenTelemetry.Trace;
using Allabex.MQ.RabbitMQ;
using Allabex.MQ.RabbitMQ.Interfaces;
using RabbitMQ.Client;
using System.Text;

namespace Allabex.MQ.RabbitMQ.Tracing;

public class TracedRabbitMqPublisher : IRabbitMqPublisher
{
    private readonly IRabbitMqPublisher m_publisher;
    private readonly OpenTelemetry.Trace.Tracer m_tracer;
    private readonly TextMapPropagator m_propagator;
    public TracedRabbitMqPublisher(
        IRabbitMqPublisher publisher,
        OpenTelemetry.Trace.Tracer tracer,
        TextMapPropagator propagator)
    {
        m_publisher = publisher;
        m_tracer = tracer;
        m_propagator = propagator;
    }

    /// <inheritdoc />
    public async Task BasicPublishAsync(IChannel channel, string exchange, string routingKey, BasicProperties basicProperties, ReadOnlyMemory<byte> body, CancellationToken cancellationToken = default)
    {
        using TelemetrySpan span = StartActiveSpanWithInject(exchange, routingKey, basicProperties)!;
        // The headers are already written at this point, so the propagated context goes out with
        // the message. The caller's properties object is changed in place.
        await m_publisher.BasicPublishAsync(channel, exchange, routingKey, basicProperties, body, cancellationToken);
    }

    /// <summary>
    /// Starts the active span with inject.
    /// </summary>
    /// <param name="exchange">The exchange.</param>
    /// <param name="routingKey">The routing key.</param>
    /// <param name="props">The props.</param>
    /// <returns>Telemetry Span.</returns>
    private TelemetrySpan? StartActiveSpanWithInject(
        string exchange,
        string routingKey,
        IBasicProperties props)
    {
        string activityName = $"{routingKey} send";

        // When both CorrelationId and ReplyTo are set, the message is a request that expects a
        // reply and is traced as Client. Any other message is traced as Producer.
        var span = m_tracer.StartActiveSpan(
            activityName,
            !string.IsNullOrEmpty(props.CorrelationId) && !string.IsNullOrEmpty(props.ReplyTo)
                ? SpanKind.Client
                : SpanKind.Producer);

        var activityContext = span?.Context;

        // If the new span gives no context, the current span's context is used. If both are
        // missing, a default, empty context is injected.
        if (activityContext == null && Tracer.CurrentSpan is not null)
        {
            activityContext = Tracer.CurrentSpan.Context;
        }

        // Fresh properties may have no headers, so the dictionary is created first and the setter
        // below can write into it, overwriting keys with the same name.
        props.Headers ??= new Dictionary<string, object?>();

        m_propagator.Inject(new PropagationContext(
                                activityContext.GetValueOrDefault(),
                                Baggage.Current),
                            props,
                            (p, key, value)
                                 => p.Headers![key] = value);

        // The user tag is taken from the user_id header only when that header holds UTF-8 bytes.
        span!.AddMessagingTags(
                exchange,
                routingKey,
                props,
                props.Headers != null && props.Headers.TryGetValue("user_id", out var header) && header is byte[] bytes ? Encoding.UTF8.GetString(bytes) : null);
        return span;
    }
}
