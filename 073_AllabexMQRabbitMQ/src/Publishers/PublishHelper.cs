/*
 * Turns library message properties into RabbitMQ basic properties and writes a message to a
 * channel. Persistence, expiration, ids, reply-to and headers map across, and the body is built
 * from the message before it is published.
 */
using System;
using RabbitMQ.Client;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.MQ.RabbitMQ.Publishers
{
    // ------------------------------
    // Helper
    // ------------------------------
    internal static class PublishHelper
    {
        /// <summary>
        /// A null properties object still yields a usable result: delivery is transient and every
        /// copied field is null, while content type and type are always set from the arguments.
        /// </summary>
        internal static BasicProperties AsBasicProperties(this RmqMessageProperties properties, string type, 
            string contentType = "application/json")
        {
            return new BasicProperties()
            {
                DeliveryMode = properties?.IsPersistent == true ? DeliveryModes.Persistent : DeliveryModes.Transient,
                Expiration = properties?.Expiration,
                AppId = properties?.ApplicationId,
                CorrelationId = properties?.CorrelationId,
                MessageId = properties?.MessageId,
                ReplyTo = properties?.ReplyTo,
                Headers = properties?.Headers,
                ContentType = contentType,
                Type = type
            };
        }

        internal static async ValueTask PublishToChannelAsync<TMessage>(this IChannel channel, string exchangeName, string routingKey,
            BasicProperties props, TMessage message, CancellationToken cancellationToken) where TMessage : class
        {
            byte[] body;

            if (message == null)
            {
                // A null message is sent as the four UTF-8 bytes of the JSON literal null, so
                // consumers receive valid JSON rather than an empty body.
                ReadOnlySpan<byte> span = "null"u8;
                body = span.ToArray();
            }
            else
            {
                // A string goes as it is, as RmqChannel sends it: the queue listener hands it to a string consumer unread.
                var serializedMessage = message as string ?? JsonSerializer.Serialize(message);
                // UTF-8 encoding pairs with the default application/json content type set by
                // AsBasicProperties.
                body = Encoding.UTF8.GetBytes(serializedMessage);
            }

            // Null, empty or whitespace keys all become the empty string; for example a key of
            // three spaces is published with an empty key.
            routingKey = string.IsNullOrWhiteSpace(routingKey) ? string.Empty : routingKey;

            // With mandatory false the broker drops a message that no queue binding matches
            // instead of returning it to the sender.
            await channel.BasicPublishAsync(exchangeName, routingKey, mandatory: false,
                basicProperties: props, body: body, cancellationToken: cancellationToken);
        }
    }
}
