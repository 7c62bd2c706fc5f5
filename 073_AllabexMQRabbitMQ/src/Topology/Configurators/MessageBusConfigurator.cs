/*
 * Adds the base configurator's exchanges, with an optional callback that sets up queues through a
 * MessageQueueConfigurator, and registers each exchange's queues and consumers for dependency
 * injection. The callback runs on whatever definition the base returns, so calling again with an
 * existing name adds queues to that existing exchange. Registration handles the exchange's own
 * queues first and then recurses into every bound exchange, so nested queues are registered too.
 * The bound exchanges themselves are not registered as IExchangeDefinition.
 */
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.RabbitMQ.Topology.Definitions;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using Allabex.MQ.RabbitMQ.Topology.Queues;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.MQ.RabbitMQ.Topology.Configurators;

internal sealed class MessageBusConfigurator : BaseBusConfigurator, IMessageBusConfigurator
{
    /// <summary>
    /// The base class keeps its reference private, so this class holds its own reference to the
    /// same collection.
    /// </summary>
    private readonly IServiceCollection m_serviceCollection;
    public MessageBusConfigurator(IServiceCollection serviceCollection) : base(serviceCollection)
    {
        m_serviceCollection = serviceCollection;
    }
    
    public IExchangeDefinition AddExchange(string name, ExchangeType type = ExchangeType.Direct, ExchangeOptions options = ExchangeOptions.Persistent, Action<IMessageQueueConfigurator>? queueConfigure = null)
    {
        var exchangeDefenition = base.AddExchange(name, type, options);
        
        if (queueConfigure == null) 
            return exchangeDefenition;
        
        var configurator = new MessageQueueConfigurator(exchangeDefenition);
        queueConfigure(configurator);
        
        return exchangeDefenition;
    }
    
    public IExchangeDefinition AddExchangeFor<T>(ExchangeType type = ExchangeType.Direct, ExchangeOptions options = ExchangeOptions.Persistent, string? nameOverride = null, Action<IMessageQueueConfigurator>? queueConfigure = null) where T : class
    {
        var exchangeDefinition = base.AddExchangeFor<T>(type, options, nameOverride);
        
        if (queueConfigure == null) 
            return exchangeDefinition;
        
        var configurator = new MessageQueueConfigurator(exchangeDefinition);
        queueConfigure(configurator);
        
        return exchangeDefinition;
    }
    
    protected override void RegisterQueueDefinition(IExchangeDefinition exchangeDefinition)
    {
        // OfType skips queue definitions of any other class, so those get no registrations.
        foreach (var queueDefinition in exchangeDefinition.GetQueueDefinitions().OfType<MessageQueueDefinition>())
        {
            m_serviceCollection.AddScoped(typeof(IMessageQueueDefinition), _ => queueDefinition);
            if (queueDefinition.ConsumerDefinition != null)
            {
                m_serviceCollection.AddScoped(_ => queueDefinition.ConsumerDefinition);
                // The consumer class is registered as itself, which lets the listener resolve it
                // by type inside each message's scope.
                m_serviceCollection.AddScoped(queueDefinition.ConsumerDefinition.ConsumerType);
            }
        }

        foreach (var bindedExchangeDefenition in exchangeDefinition.GetBindedExchangeDefinitions())
        {
            RegisterQueueDefinition(bindedExchangeDefenition);
        }
    }
}
