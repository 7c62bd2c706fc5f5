namespace Allabex.MQ.Core.AMQP;

/// <summary>
/// Полученное из очереди сообщение со свойствами доставки
/// </summary>
public class MessageContext
{
    public MessageContext(string queue, string consumerTag, ulong deliveryTag, string exchange, string routingKey,
        ReadOnlyMemory<byte> body, bool redelivered)
    {
        Queue = queue;
        ConsumerTag = consumerTag;
        DeliveryTag = deliveryTag;
        Exchange = exchange;
        RoutingKey = routingKey;
        Body = body;
        Redelivered = redelivered;
    }

    public string Queue { get; }
    public string ConsumerTag { get; }
    public ulong DeliveryTag { get; }
    public string Exchange { get; }
    public string RoutingKey { get; }
    public ReadOnlyMemory<byte> Body { get; }
    public bool Redelivered { get; }

    public IDictionary<string, object> Headers { get; init; }
    public string ContentType { get; init; }
    public string ContentEncoding { get; init; }
    public string MessageId { get; init; }
    public string CorrelationId { get; init; }
    public string ReplyTo { get; init; }
    public string Type { get; init; }
    public string UserId { get; init; }
    public string AppId { get; init; }
    public DateTime? TimeStamp { get; set; }
}
