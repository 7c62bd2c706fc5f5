using Allabex.MQ.Core.AMQP;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using RabbitMQ.Client;

namespace Allabex.MQ.RabbitMQ.Topology.Definitions;

/// <summary>
/// Хранит базовую информацию об определении очереди в RabbitMQ
/// </summary>
internal abstract class BaseQueueDefinition: IQueueDefinition
{
    private QueueOptions Options { get; }
    /// <summary>
    /// With no routing key given, the queue name is used as the routing key.
    /// </summary>
    protected BaseQueueDefinition(Type messageType, string name, string? routingKey = null, QueueOptions options = QueueOptions.Persistent)
    {
        MessageType     = messageType;
        Name            = name;
        RoutingKey      = string.IsNullOrWhiteSpace(routingKey) ? Name : routingKey;
        Options = options;
    }
    /// <summary>
    /// Имя очереди
    /// </summary>
    public string Name { get; }
    
    /// <summary>
    /// Тип сообщения, которое нужно будет использовать для очереди
    /// </summary>
    public Type MessageType { get; }
    
    /// <summary>
    /// Ключ маршрутизации
    /// </summary>
    public string RoutingKey { get; }

    /// <summary>
    /// Является ли список очередей длительным (использует хранилище)?
    /// </summary>
    public bool IsPersistent => Options.HasFlag(QueueOptions.Persistent);

    /// <summary>
    /// Можно ли использовать только в текущем соединении (сеансе), при отключении удаляется (с его подключениями)?
    /// </summary>
    public bool IsExclusive => Options.HasFlag(QueueOptions.Exclusive);

    /// <summary>
    /// Когда потребитель отключается, будет ли он автоматически удалён?
    /// </summary>
    public bool IsAutoDelete => Options.HasFlag(QueueOptions.AutoDelete);

    /// <summary>
    /// Если установка значения true, приложение пытается объявить список и возвращает ошибку, если список не существует. Список не будет создан.
    /// </summary>
    public bool IsPassive => Options.HasFlag(QueueOptions.Passive);

    /// <summary>
    /// Асинхронный режим работы
    /// </summary>
    public bool NoWait => Options.HasFlag(QueueOptions.NoWait);
}
