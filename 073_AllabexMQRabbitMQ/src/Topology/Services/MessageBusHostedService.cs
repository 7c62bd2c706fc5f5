/*
 * Hosted service that declares the registered exchanges, with their queues and bound exchanges, on
 * the broker when it starts. It then opens one channel per queue that has consumers and starts a
 * listener on it. Definitions come from a scope that lives only during StartAsync, and the
 * connection comes from a builder this service holds. The listener channels stay open until
 * StopAsync or DisposeAsync closes them.
 */
using Allabex.MQ.RabbitMQ.Extensions;
using Allabex.MQ.RabbitMQ.Topology.Consumers;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using Allabex.MQ.RabbitMQ.Topology.Queues;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using RabbitMQ.Client;

namespace Allabex.MQ.RabbitMQ.Topology.Services;

/// <summary>
/// Объявляет на брокере зарегистрированную топологию (обменники, привязки, очереди) и запускает
/// прослушивание очередей, для которых определены консьюмеры (по каналу на очередь).
/// </summary>
public sealed class MessageBusHostedService : IHostedService, IAsyncDisposable
{
    private readonly IServiceScopeFactory m_serviceScopeFactory;
    private readonly RmqConnectionBuilder m_connectionBuilder;
    private readonly ILogger<MessageBusHostedService> m_logger;
    /// <summary>
    /// Listener channels, one per queue; StopAsync disposes and clears them.
    /// </summary>
    private readonly List<IChannel> m_channels = [];

    public MessageBusHostedService(IServiceScopeFactory serviceScopeFactory, RmqConnectionBuilder connectionBuilder,
        ILogger<MessageBusHostedService> logger)
    {
        m_serviceScopeFactory = serviceScopeFactory;
        m_connectionBuilder = connectionBuilder;
        m_logger = logger;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        using var scope = m_serviceScopeFactory.CreateScope();
        var exchanges = scope.ServiceProvider.GetServices<IExchangeDefinition>().ToList();
        // Distinct keeps consumer definitions that are equal by that type's equality only once.
        var consumers = scope.ServiceProvider.GetServices<ConsumerDefinition>().Distinct().ToList();

        var connection = await m_connectionBuilder.GetConnectionAsync(cancellationToken);

        // Declaration uses a short-lived channel that is disposed once every exchange is declared;
        // it runs before the listeners so their queues exist.
        await using (var channel = await connection.CreateChannelAsync(cancellationToken: cancellationToken))
        {
            foreach (var exchange in exchanges)
            {
                await DeclareExchangeAsync(channel, exchange, null, cancellationToken);
            }
        }

        // Consumers that share a queue name go to one listener, e.g. three consumers on two queues
        // give two channels.
        foreach (var queueConsumers in consumers.GroupBy(x => x.QueueName))
        {
            var channel = await connection.CreateChannelAsync(cancellationToken: cancellationToken);
            m_channels.Add(channel);
            var listener = new QueueListener(m_serviceScopeFactory, m_logger, channel, queueConsumers.Key, queueConsumers.ToList());
            await listener.ListenQueueAsync(cancellationToken);
            m_logger.LogInformation("Запущено прослушивание очереди {QueueName}", queueConsumers.Key);
        }
    }

    /// <summary>
    /// Declares the exchange, binds it to its parent if there is one, then declares and binds its
    /// queues. It then recurses into its bound exchanges with itself as parent, so an exchange is
    /// declared before anything is bound to it.
    /// </summary>
    private static async Task DeclareExchangeAsync(IChannel channel, IExchangeDefinition exchange, IExchangeDefinition parent,
        CancellationToken cancellationToken)
    {
        await channel.ExchangeDeclareAsync(exchange.Name, exchange.ExchangeType.ToRmqExchangeType(), exchange.IsPersistent,
            exchange.IsAutoDelete, null, exchange.IsPassive, exchange.NoWait, cancellationToken);

        // ExchangeBindAsync takes the destination first, so messages flow from the parent into
        // this exchange; a null routing key binds with the empty key.
        if (parent != null)
            await channel.ExchangeBindAsync(exchange.Name, parent.Name, exchange.RoutingKey ?? string.Empty, cancellationToken: cancellationToken);

        foreach (var queue in exchange.GetQueueDefinitions())
        {
            await channel.QueueDeclareAsync(queue.Name, queue.IsPersistent, queue.IsExclusive, queue.IsAutoDelete, null,
                queue.IsPassive, queue.NoWait, cancellationToken);
            await channel.QueueBindAsync(queue.Name, exchange.Name, queue.RoutingKey, cancellationToken: cancellationToken);
        }

        foreach (var binded in exchange.GetBindedExchangeDefinitions())
        {
            await DeclareExchangeAsync(channel, binded, exchange, cancellationToken);
        }
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        foreach (var channel in m_channels)
        {
            await channel.DisposeAsync();
        }
        // Clearing the list lets DisposeAsync call StopAsync again without disposing the channels
        // twice.
        m_channels.Clear();
    }

    public async ValueTask DisposeAsync()
    {
        await StopAsync(CancellationToken.None);
        // The connection builder is registered as transient, so this instance alone holds it and
        // closes its connection here.
        await m_connectionBuilder.DisposeAsync();
    }
}
