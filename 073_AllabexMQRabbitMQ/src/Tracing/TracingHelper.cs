/*
 * Adds RabbitMQ messaging attributes to an OpenTelemetry span: system, destination kind, exchange,
 * routing key, message id and user id.
 */
using OpenTelemetry.Trace;
using RabbitMQ.Client;

namespace Allabex.MQ.RabbitMQ.Tracing;

public static class TracingHelper
{
    public static void AddMessagingTags(this TelemetrySpan span, string exchange, string routingKey,
        IReadOnlyBasicProperties properties, string userId)
    {
        // When span is null the whole chain is skipped, including the read of
        // properties.MessageId.
        span?.SetAttribute("messaging.system", "rabbitmq")
            .SetAttribute("messaging.destination_kind", "queue")
            .SetAttribute("messaging.destination", exchange)
            .SetAttribute("messaging.rabbitmq.routing_key", routingKey)
            .SetAttribute("messaging.message_id", properties.MessageId)
            .SetAttribute("user_id", userId);
    }
}
