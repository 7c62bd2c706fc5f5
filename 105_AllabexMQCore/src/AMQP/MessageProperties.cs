namespace Allabex.MQ.Core.AMQP;

/// <summary>
/// Свойства публикуемого сообщения
/// </summary>
public class MessageProperties
{
    public bool IsPersistent { get; set; }

    /// <summary>
    /// Время жизни сообщения в миллисекундах
    /// </summary>
    public int? Expiration { get; set; }

    public string ApplicationId { get; set; }

    public string CorrelationId { get; set; }

    public string MessageId { get; set; }

    public string ReplyTo { get; set; }

    public IDictionary<string, object> Headers { get; set; }

    /// <summary>
    /// Сообщение, которое нельзя доставить ни в одну очередь, возвращается отправителю
    /// </summary>
    public bool IsMandatory { get; set; }
}
