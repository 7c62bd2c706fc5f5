/*
 * Registers the message bus in a service collection. The caller's callback fills a configurator
 * with the topology, and that topology is registered. Then come the RabbitMQ publisher, the
 * channel factory, the broker provider and the hosted service that declares the topology and
 * listens to queues. The TryAdd calls keep any earlier registration of the same service.
 */
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.Core.AMQP.Contracts;
using Allabex.MQ.RabbitMQ.Publishers;
using Allabex.MQ.RabbitMQ.Rmq;
using Allabex.MQ.RabbitMQ.Topology.Configurators;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using Allabex.MQ.RabbitMQ.Topology.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Allabex.MQ.RabbitMQ.Extensions;

/// <summary>
/// Регистрация шины сообщений: топология, публикатор, фабрика каналов и служба прослушивания очередей
/// </summary>
public static class MessageBusRegistrationExtensions
{
    public static IServiceCollection AddMessageBus(
        this IServiceCollection services,
        IConfigurationManager configurationManager,
        Action<IConfigurationManager, IMessageBusConfigurator>? busConfigure = null)
    {
        var configurator = new MessageBusConfigurator(services);
        // The callback runs before RegisterMessageBusTopology so everything it defines is
        // included; a null callback leaves the configurator empty.
        busConfigure?.Invoke(configurationManager, configurator);
        configurator.RegisterMessageBusTopology();

        // Each publisher and the hosted service own their connection builder.
        services.TryAddTransient<RmqConnectionBuilder>();
        services.TryAddSingleton<IMessagePublisher, RmqMessagePublisher>();
        services.TryAddSingleton<IMessageBrokerFactory, RmqFactory>();
        services.TryAddSingleton<IMessageBrokerProvider, MessageBrokerProvider>();
        services.AddHostedService<MessageBusHostedService>();

        return services;
    }
}
