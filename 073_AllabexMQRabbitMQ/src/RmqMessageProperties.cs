/*
 * Holds a routing key and AMQP message properties; the routing key and the read-only flag are
 * fixed at construction, and the rest can be set.
 */
namespace Allabex.MQ.RabbitMQ;

/// <summary>
/// Свойства публикуемого сообщения с ключом маршрутизации. Для readOnly экземпляра методы With*
/// возвращают изменённую копию, иначе меняют сам экземпляр.
/// </summary>
public sealed class RmqMessageProperties
{
    public RmqMessageProperties(bool readOnly, string routingKey)
    {
        ReadOnly = readOnly;
        RoutingKey = routingKey;
    }

    /// <summary>
    /// Same as the first constructor, with the arguments swapped.
    /// </summary>
    public RmqMessageProperties(string routingKey, bool readOnly) : this(readOnly, routingKey)
    {
    }

    public bool ReadOnly { get; }

    public string RoutingKey { get; }

    public bool IsPersistent { get; set; }

    public string Expiration { get; set; }

    public string ApplicationId { get; set; }

    public string CorrelationId { get; set; }

    public string MessageId { get; set; }

    public string ReplyTo { get; set; }

    public IDictionary<string, object> Headers { get; set; }

    public RmqMessageProperties WithCorrelationId(string correlationId)
    {
        // MemberwiseClone makes a shallow copy: the clone keeps ReadOnly true and shares the same
        // Headers dictionary, so a header change through one is seen by the other.
        var target = ReadOnly ? (RmqMessageProperties)MemberwiseClone() : this;
        target.CorrelationId = correlationId;
        return target;
    }
}
