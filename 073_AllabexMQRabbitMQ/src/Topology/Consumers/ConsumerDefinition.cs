namespace Allabex.MQ.RabbitMQ.Topology.Consumers;

/// <summary>
/// Записывает информацию о определении потребителя
/// </summary>
public sealed class ConsumerDefinition
{
    public ConsumerDefinition(string queueName, Type messageType, Type consumerType)
    {
        QueueName = queueName;
        MessageType = messageType;
        ConsumerType = consumerType;
    }

    public string QueueName { get; }
    
    /// <summary>
    /// Тип сообщения, которое возвращает конечное событие
    /// </summary>
    public Type MessageType { get; }
    
    /// <summary>
    /// Тип, который должен быть зарегистрирован в зависимости
    /// </summary>
    public Type ConsumerType { get; }
}
