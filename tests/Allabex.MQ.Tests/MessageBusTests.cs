using System.Text;
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.Core.AMQP.Common;
using Allabex.MQ.Core.AMQP.Contracts;
using Allabex.MQ.RabbitMQ;
using Allabex.MQ.RabbitMQ.Extensions;
using Allabex.MQ.RabbitMQ.Publishers;
using Allabex.MQ.RabbitMQ.Topology.Consumers;
using Allabex.MQ.RabbitMQ.Topology.Definitions;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using Allabex.Telemetry;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using RabbitMQ.Client;
using Xunit;

namespace Allabex.MQ.Tests;

public class OrderCreated { public string Id { get; set; } }
public class PriceRequest { public int Qty { get; set; } }
public class PriceReply { public int Total { get; set; } public string User { get; set; } }

public class OrderConsumer : IConsumer<OrderCreated>
{
    public static readonly TaskCompletionSource<string> Received = new(TaskCreationOptions.RunContinuationsAsynchronously);
    public Task ConsumeAsync(ConsumerContext<OrderCreated> context, CancellationToken cancellationToken)
    {
        Received.TrySetResult(context.Message.Id);
        return Task.CompletedTask;
    }
}

public class PriceConsumer : IConsumer<PriceRequest>
{
    public Task ConsumeAsync(ConsumerContext<PriceRequest> context, CancellationToken cancellationToken)
        => context.PublishReplyAsync(new RpcResponse<PriceReply>
        {
            IsSuccess = true,
            Data = new PriceReply { Total = context.Message.Qty * 10, User = context.GetUserDefinition().UserName }
        }, cancellationToken);
}

public class TextConsumer : IConsumer<string>
{
    public static readonly TaskCompletionSource<string> Received = new(TaskCreationOptions.RunContinuationsAsynchronously);
    public Task ConsumeAsync(ConsumerContext<string> context, CancellationToken cancellationToken)
    {
        Received.TrySetResult(context.Message);
        return Task.CompletedTask;
    }
}

public class MessageBusTests
{
    private const string Address = "amqp://guest:guest@127.0.0.1:5672/";

    private static async Task<ServiceProvider> StartBusAsync(Action<IConfigurationManager, IMessageBusConfigurator> configure, Action<IServiceCollection> more = null,
        bool traced = false)
    {
        var configuration = new ConfigurationManager();
        configuration["MessageBroker:Enabled"] = "true";
        configuration["MessageBroker:Traced"] = traced.ToString();
        configuration["MessageBroker:Address"] = Address;
        var services = new ServiceCollection();
        services.AddSingleton(typeof(ILogger<>), typeof(NullLogger<>));
        if (traced)
            services.AddTelemetry(configuration, "mq-tests", "1.0");
        services.AddRabbitMq(configuration, configure);
        more?.Invoke(services);
        var provider = services.BuildServiceProvider();
        foreach (var hosted in provider.GetServices<IHostedService>())
            await hosted.StartAsync(CancellationToken.None);
        return provider;
    }

    [Fact]
    public async Task DeclaredTopologyDeliversPublishedMessageToConsumer()
    {
        var queue = "test-orders-" + Guid.NewGuid().ToString("N");
        await using var provider = await StartBusAsync((_, bus) =>
            bus.AddExchangeFor<OrderCreated>(Core.AMQP.ExchangeType.FanOut, ExchangeOptions.AutoDelete,
                queueConfigure: q => q.BindQueue(queue, options: QueueOptions.AutoDelete).AddConsumer<OrderConsumer>()));

        await provider.GetRequiredService<IMessagePublisher>().PublishAsync(new OrderCreated { Id = "42" }, CancellationToken.None);

        Assert.Equal("42", await OrderConsumer.Received.Task.WaitAsync(TimeSpan.FromSeconds(30)));
    }

    [Fact]
    public async Task StringMessageReachesItsStringConsumerAsSent()
    {
        var queue = "test-text-" + Guid.NewGuid().ToString("N");
        await using var provider = await StartBusAsync((_, bus) =>
            bus.AddExchange("test-text-" + queue, Core.AMQP.ExchangeType.Direct, ExchangeOptions.AutoDelete,
                q => q.BindQueue(queue, options: QueueOptions.AutoDelete).AddStringMessageConsumer<TextConsumer>()));

        await provider.GetRequiredService<IMessagePublisher>().PublishAsync("hello", "test-text-" + queue, queue, CancellationToken.None);

        Assert.Equal("hello", await TextConsumer.Received.Task.WaitAsync(TimeSpan.FromSeconds(30)));
    }

    // Traced: the reply consumer is traced with the propagator the host's telemetry (125) registers (it had none: every call failed).
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task RpcClientGetsReplyFromConsumer(bool traced)
    {
        var queue = "test-price-" + Guid.NewGuid().ToString("N");
        await using var provider = await StartBusAsync((_, bus) =>
            bus.AddExchange("test-rpc-" + queue, Core.AMQP.ExchangeType.Direct, ExchangeOptions.AutoDelete,
                q => q.BindQueueFor<PriceRequest>(queue, options: QueueOptions.AutoDelete).AddConsumer<PriceConsumer>()),
            s => s.AddRpcClient<PriceRequest, PriceReply>(TimeSpan.FromSeconds(30)), traced);

        using var scope = provider.CreateScope();
        var client = scope.ServiceProvider.GetRequiredService<ITypedRpcClient<PriceRequest, PriceReply>>();
        var response = await client.SendRequestAsync(new PriceRequest { Qty = 3 }, new UserData { UserName = "ivanov" },
            "test-rpc-" + queue, queue);

        Assert.True(response.IsSuccess);
        Assert.Equal(30, response.Data.Total);
        Assert.Equal("ivanov", response.Data.User);
    }

    [Fact]
    public async Task RpcClientTimesOutWithoutConsumer()
    {
        var queue = "test-noone-" + Guid.NewGuid().ToString("N");
        await using var provider = await StartBusAsync((_, bus) =>
            bus.AddExchange("test-rpc-" + queue, Core.AMQP.ExchangeType.Direct, ExchangeOptions.AutoDelete,
                q => q.BindQueue(queue, options: QueueOptions.AutoDelete)),
            s => s.AddRpcClient(TimeSpan.FromMilliseconds(500)));

        using var scope = provider.CreateScope();
        var client = scope.ServiceProvider.GetRequiredService<IRpcClient>();
        await Assert.ThrowsAsync<TimeoutException>(() =>
            client.SendRequestAsync<PriceReply>("{}", new UserData(), "test-rpc-" + queue, queue));
    }

    [Fact]
    public async Task TypedRpcClientTakesItsTimeoutFromItsSection()
    {
        var queue = "test-noone-" + Guid.NewGuid().ToString("N");
        var rpc = new ConfigurationManager();
        rpc["RpcClients:PriceRequest_PriceReply:Timeout"] = "00:00:00.5";
        await using var provider = await StartBusAsync((_, bus) =>
            bus.AddExchange("test-rpc-" + queue, Core.AMQP.ExchangeType.Direct, ExchangeOptions.AutoDelete,
                q => q.BindQueue(queue, options: QueueOptions.AutoDelete)),
            s => s.AddRpcClient<PriceRequest, PriceReply>(rpc));

        using var scope = provider.CreateScope();
        var client = scope.ServiceProvider.GetRequiredService<ITypedRpcClient<PriceRequest, PriceReply>>();
        var call = client.SendRequestAsync(new PriceRequest(), new UserData(), "test-rpc-" + queue, queue);
        Assert.Same(call, await Task.WhenAny(call, Task.Delay(10000)));
        await Assert.ThrowsAsync<TimeoutException>(() => call);
    }

    [Fact]
    public async Task SenderPostsToNamedQueueAndRejectsMissingQueue()
    {
        var queue = "test-sender-" + Guid.NewGuid().ToString("N");
        var factory = new ConnectionFactory { Uri = new Uri(Address) };
        await using var connection = await factory.CreateConnectionAsync();
        await using var channel = await connection.CreateChannelAsync();
        await channel.ExchangeDeclareAsync("main", "direct", true, false);
        await channel.QueueDeclareAsync(queue, false, false, true);
        await channel.QueueBindAsync(queue, "main", queue);

        var sender = new RabbitMqSender(new RabbitMqSettings { ConnectionFactory = factory }, new RabbitMqPublisher());
        await sender.PostAsync(queue, "app", "u1", "7", "hello");

        BasicGetResult got = null;
        for (var i = 0; i < 300 && got == null; i++)
        {
            got = await channel.BasicGetAsync(queue, true);
            if (got == null) await Task.Delay(100);
        }
        Assert.Equal("hello", Encoding.UTF8.GetString(got!.Body.Span));
        Assert.Equal("u1", RabbitMqSender.GetUserId(got.BasicProperties));

        // With RabbitMQ.Client 7.2 the missing queue surfaces as a QueueException carrying the broker's 404.
        var ex = await Assert.ThrowsAnyAsync<Core.Exceptions.QueueException>(() => sender.PostAsync("missing-" + queue, "app", "u1", "8", "x"));
        Assert.Contains("NOT_FOUND", ex.Message);
    }

    [Fact]
    public async Task SenderGetsTheReplyAndNotifiesThroughNotificator()
    {
        var queue = "test-get-" + Guid.NewGuid().ToString("N");
        var factory = new ConnectionFactory { Uri = new Uri(Address) };
        await using var connection = await factory.CreateConnectionAsync();
        await using var channel = await connection.CreateChannelAsync();
        await channel.ExchangeDeclareAsync("main", "direct", true, false);
        await channel.ExchangeDeclareAsync("notificator", "direct", true, false);
        await channel.QueueDeclareAsync(queue, false, false, true);
        await channel.QueueBindAsync(queue, "main", queue);
        await channel.QueueDeclareAsync("n-" + queue, false, false, true);
        await channel.QueueBindAsync("n-" + queue, "notificator", "n-" + queue);
        var worker = new global::RabbitMQ.Client.Events.AsyncEventingBasicConsumer(channel);
        worker.ReceivedAsync += (_, ea) => channel.BasicPublishAsync("", ea.BasicProperties.ReplyTo, false,
            new BasicProperties { CorrelationId = ea.BasicProperties.CorrelationId }, Encoding.UTF8.GetBytes("re: " + Encoding.UTF8.GetString(ea.Body.Span))).AsTask();
        await channel.BasicConsumeAsync(queue, true, worker);

        var sender = new RabbitMqSender(new RabbitMqSettings { ConnectionFactory = factory }, new RabbitMqPublisher());
        Assert.Equal("re: ping", await sender.GetAsync(queue, "app", "u1", "9", "ping", 30000));

        await sender.NotifyAsync("n-" + queue, "u2", "note");
        BasicGetResult got = null;
        for (var i = 0; i < 300 && got == null; i++)
        {
            got = await channel.BasicGetAsync("n-" + queue, true);
            if (got == null) await Task.Delay(100);
        }
        Assert.Equal("note", Encoding.UTF8.GetString(got!.Body.Span));
        Assert.Equal("u2", RabbitMqSender.GetUserId(got.BasicProperties));
    }

    [Fact]
    public async Task DisabledBrokerGivesTheNoOpPublisher()
    {
        var configuration = new ConfigurationManager();
        configuration["MessageBroker:Enabled"] = "false";
        await using var provider = new ServiceCollection().AddRabbitMq(configuration).BuildServiceProvider();
        await provider.GetRequiredService<IMessagePublisher>().PublishAsync(new OrderCreated { Id = "1" }, CancellationToken.None);
    }

    [Fact]
    public void TopologyRulesRejectBadDefinitions()
    {
        var configuration = new ConfigurationManager();
        configuration["MessageBroker:Enabled"] = "true";
        new ServiceCollection().AddRabbitMq(configuration, (_, bus) =>
        {
            var fanout = bus.AddExchange("x", Core.AMQP.ExchangeType.FanOut);
            Assert.ThrowsAny<ArgumentException>(() => fanout.BindExchange("child", null));

            IMessageQueueDefinition queue = null;
            bus.AddExchangeFor<OrderCreated>(queueConfigure: q => queue = q.BindQueue("q"));
            Assert.Throws<ArgumentException>(() => queue.AddConsumer<PriceConsumer>());
            queue.AddConsumer<OrderConsumer>();
            Assert.Throws<InvalidOperationException>(() => queue.AddConsumer<OrderConsumer>());
        });
    }

    // an exchange added or bound through the interfaces without options is durable, as the classes' default is
    [Fact]
    public void ExchangesWithoutOptionsArePersistent()
    {
        var configuration = new ConfigurationManager();
        configuration["MessageBroker:Enabled"] = "true";
        var checkedAll = false;
        new ServiceCollection().AddRabbitMq(configuration, (_, bus) =>
        {
            var exchange = bus.AddExchange("p");
            Assert.True(exchange.IsPersistent);
            Assert.True(bus.AddExchangeFor<PriceRequest>().IsPersistent);
            Assert.True(exchange.BindExchange("p-child", "k").IsPersistent);
            checkedAll = true;
        });
        Assert.True(checkedAll);
    }
}
