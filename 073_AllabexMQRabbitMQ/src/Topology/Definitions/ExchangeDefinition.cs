using Allabex.MQ.Core.AMQP;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using Allabex.MQ.RabbitMQ.Topology.Queues;

namespace Allabex.MQ.RabbitMQ.Topology.Definitions;

/// <summary>
/// Хранит информацию об определении обменника в RabbitMQ + обо всех очередях и настройку обменника и очередей
/// </summary>
internal sealed class ExchangeDefinition: IExchangeDefinition
{
    /// <summary>
    /// Keyed by name, so each name appears at most once per exchange.
    /// </summary>
    private readonly Dictionary<string, ExchangeDefinition>         m_bindedExchanges;
    private readonly Dictionary<string, BaseQueueDefinition>        m_queues;
    
    public ExchangeDefinition(string name, ExchangeOptions exchangeOptions = ExchangeOptions.Persistent, ExchangeType exchangeType = ExchangeType.Direct, Type? messageType = null, string? routingKey = null)
    {
        MessageType                = messageType;
        Name                       = name;
        ExchangeType               = exchangeType;
        // May be null. Only bound exchanges get a routing key here.
        RoutingKey                 = routingKey;
        Options = exchangeOptions;
        
        m_bindedExchanges = new Dictionary<string, ExchangeDefinition>();
        m_queues               = new Dictionary<string, BaseQueueDefinition>();
    }
    /// <summary>
    /// Тип сообщения, которое нужно будет использовать для обмена
    /// </summary>
    public Type? MessageType { get; }
    
    /// <summary>
    /// Название обменника
    /// </summary>
    public string Name { get; }
    
    /// <summary>
    /// Тип обменника
    /// </summary>
    public ExchangeType ExchangeType { get; }

    /// <summary>
    /// Ключ маршрутизации
    /// </summary>
    public string? RoutingKey { get; }

    /// <summary>
    /// Является ли обменник длительным (использует хранилище)?
    /// </summary>
    public bool IsPersistent => Options.HasFlag(ExchangeOptions.Persistent);
    
    /// <summary>
    /// Когда потребитель отключается, будет ли он автоматически удалён?
    /// </summary>
    public bool IsAutoDelete => Options.HasFlag(ExchangeOptions.AutoDelete);

    /// <summary>
    /// Если установка значения true, приложение пытается объявить обмен и возвращает ошибку, если обмен не существует. Обменник создан не будет.
    /// </summary>
    public bool IsPassive => Options.HasFlag(ExchangeOptions.Passive);

    /// <summary>
    /// Асинхронный режим работы
    /// </summary>
    public bool NoWait => Options.HasFlag(ExchangeOptions.NoWait);
    
    private ExchangeOptions Options { get; }

    /// <summary>
    /// A queue name that is empty defaults to the exchange name. A queue with no message type of
    /// its own uses this exchange's type, or string when the exchange has none.
    /// </summary>
    internal IMessageQueueDefinition BindMessageQueue(string? queueName = null, QueueOptions options = QueueOptions.Persistent, string? routingKey = null)
    {
        var messageTypeName = MessageType ?? typeof(string);
        var name            = string.IsNullOrWhiteSpace(queueName) ? Name : queueName;
        
        var queueDefinition    = new MessageQueueDefinition(messageTypeName, name, routingKey, options);
        // Binding the same name again replaces the earlier queue definition, including any
        // consumer already added to it.
        m_queues[name] = queueDefinition;
        
        return queueDefinition;
    }

    internal IMessageQueueDefinition BindMessageQueue<TMessage>(string? queueName = null, QueueOptions options = QueueOptions.Persistent, string? routingKey = null) where TMessage : class
    {
        var name               = string.IsNullOrWhiteSpace(queueName) ? Name : queueName;
        var queueDefinition    = new MessageQueueDefinition(typeof(TMessage), name, routingKey, options);
        m_queues[name]         = queueDefinition;
        return queueDefinition;
    }
    
    public IExchangeDefinition BindExchange(string exchangeName, string routingKey, ExchangeType exchangeType = ExchangeType.Direct, ExchangeOptions options = ExchangeOptions.Persistent, Action<IMessageQueueConfigurator>? queueConfigure = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(exchangeName);
        
        // Only non-direct parent exchanges require a routing key. Under a direct parent, an empty
        // key is allowed.
        if (ExchangeType != ExchangeType.Direct)
            ArgumentException.ThrowIfNullOrWhiteSpace(routingKey);

        // A repeated name returns the existing binding, and the new type, options and
        // queueConfigure are ignored.
        if (m_bindedExchanges.TryGetValue(exchangeName, out var queue))
            return queue;

        // The child exchange inherits this exchange's message type.
        var exchangeDefinition = new ExchangeDefinition(exchangeName, options, exchangeType, MessageType, routingKey);
        m_bindedExchanges[exchangeName] = exchangeDefinition;

        if (queueConfigure == null)
            return exchangeDefinition;
        
        var configurator       = new MessageQueueConfigurator(exchangeDefinition);
        queueConfigure(configurator);
        
        return exchangeDefinition;
    }

    public IEnumerable<IExchangeDefinition> GetBindedExchangeDefinitions() => m_bindedExchanges.Values;

    public IEnumerable<IQueueDefinition> GetQueueDefinitions() => m_queues.Values;
}
