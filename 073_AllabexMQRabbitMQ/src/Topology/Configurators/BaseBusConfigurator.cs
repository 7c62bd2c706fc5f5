/*
 * Collects root exchange definitions by name during setup and later turns them into
 * dependency-injection registrations. The Add methods fill one name-keyed dictionary and return
 * the stored definition, so a repeated name gets back the first definition unchanged.
 * RegisterMessageBusTopology registers each exchange and passes it to the subclass's
 * RegisterQueueDefinition for its queues. All exchanges and queues should be configured before
 * that call, because only what exists at that moment is registered.
 */
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.RabbitMQ.Topology.Definitions;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using Allabex.MQ.RabbitMQ.Topology.Queues;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.MQ.RabbitMQ.Topology.Configurators;

internal abstract class BaseBusConfigurator 
{
    private readonly IServiceCollection                           serviceCollection;
    private readonly Dictionary<string, ExchangeDefinition>       m_rootExchanges;

    protected BaseBusConfigurator(IServiceCollection serviceCollection)
    {
        this.serviceCollection = serviceCollection;
        m_rootExchanges        = new Dictionary<string, ExchangeDefinition>();
    }

    protected ExchangeDefinition AddExchange(string name, ExchangeType exchangeType = ExchangeType.Direct, ExchangeOptions options = ExchangeOptions.Persistent)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(name);
        
        // A second call with the same name returns the earlier definition, and the type and
        // options passed this time are ignored.
        if (m_rootExchanges.TryGetValue(name, out var queue))
            return queue;
        
        queue = new ExchangeDefinition(name, options, exchangeType);
        m_rootExchanges[name] = queue;
        
        return queue;
    }

    protected ExchangeDefinition AddExchangeFor<T>(ExchangeType exchangeType = ExchangeType.Direct, ExchangeOptions options = ExchangeOptions.Persistent, string? nameOverride = null) where T : class
    {
        var type           = typeof(T);
        var messageTypeName = type.FullName;
        // Without a full name there is no default exchange name, so this throws before any lookup.
        ArgumentNullException.ThrowIfNull(messageTypeName);
        // An empty or whitespace override falls back to the type name, so a message class
        // Orders.Created gives the exchange name "Orders.Created".
        var name = string.IsNullOrWhiteSpace(nameOverride) ? messageTypeName : nameOverride;    
        
        if (m_rootExchanges.TryGetValue(name, out var queue))
            return queue;
        
        var definition = new ExchangeDefinition(name, options, exchangeType, type);
        m_rootExchanges[name] = definition;
        
        return definition;
    }

    protected abstract void RegisterQueueDefinition(IExchangeDefinition exchangeDefinition);

    private void RegisterExchangeDefinition(ExchangeDefinition exchangeDefinition)
    {
        // The factory gives this same instance to every scope.
        serviceCollection.AddScoped<IExchangeDefinition>(_ => exchangeDefinition);
        RegisterQueueDefinition(exchangeDefinition);
    }
    
    /// <summary>
    /// Регистрация типов в DI
    /// </summary>
    internal void RegisterMessageBusTopology()
    {
        foreach (var exchangeDefinition in m_rootExchanges)
        {
            RegisterExchangeDefinition(exchangeDefinition.Value);
        }
    }
}
