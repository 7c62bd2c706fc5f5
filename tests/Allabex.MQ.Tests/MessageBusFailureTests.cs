using System.Diagnostics;
using System.Text;
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.Core.AMQP.Contracts;
using Allabex.MQ.RabbitMQ;
using Allabex.MQ.RabbitMQ.Extensions;
using Allabex.MQ.RabbitMQ.Publishers;
using Allabex.MQ.RabbitMQ.Topology.Consumers;
using Allabex.MQ.RabbitMQ.Topology.Definitions;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using Allabex.MQ.RabbitMQ.Tracing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using OpenTelemetry.Context.Propagation;
using OpenTelemetry.Trace;
using RabbitMQ.Client;
using Xunit;

namespace Allabex.MQ.Tests;

public abstract class AbstractNote { }

public class AbstractNoteConsumer : IConsumer<AbstractNote>
{
    public Task ConsumeAsync(ConsumerContext<AbstractNote> context, CancellationToken cancellationToken) => Task.CompletedTask;
}

public class MessageBusFailureTests
{
    private const string Address = "amqp://guest:guest@127.0.0.1:5672/";

    private static async Task<ServiceProvider> StartBusAsync(Action<IConfigurationManager, IMessageBusConfigurator> configure = null)
    {
        var configuration = new ConfigurationManager();
        configuration["MessageBroker:Enabled"] = "true";
        configuration["MessageBroker:Address"] = Address;
        var services = new ServiceCollection();
        services.AddSingleton(typeof(ILogger<>), typeof(NullLogger<>));
        services.AddRabbitMq(configuration, configure);
        var provider = services.BuildServiceProvider();
        foreach (var hosted in provider.GetServices<IHostedService>())
            await hosted.StartAsync(CancellationToken.None);
        return provider;
    }

    // A first connection attempt that is cancelled is not kept: the next send connects (every later send failed).
    [Fact]
    public async Task SenderConnectsAgainAfterACancelledFirstAttempt()
    {
        var queue = "test-bus-failure-" + Guid.NewGuid().ToString("N");
        // Its own address spelling, so no other test has cached a connection for it.
        var factory = new ConnectionFactory { Uri = new Uri("amqp://guest:guest@localhost:5672/") };
        await using var connection = await new ConnectionFactory { Uri = new Uri(Address) }.CreateConnectionAsync();
        await using var channel = await connection.CreateChannelAsync();
        await channel.ExchangeDeclareAsync("main", "direct", true, false);
        await channel.QueueDeclareAsync(queue, false, false, true);
        await channel.QueueBindAsync(queue, "main", queue);
        var sender = new RabbitMqSender(new RabbitMqSettings { ConnectionFactory = factory }, new RabbitMqPublisher());

        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => sender.PostAsync(queue, "app", "u1", "1", "x", new CancellationToken(true)));
        await sender.PostAsync(queue, "app", "u1", "2", "hello").WaitAsync(TimeSpan.FromSeconds(30));

        BasicGetResult got = null;
        for (var i = 0; i < 300 && got == null; i++)
        {
            got = await channel.BasicGetAsync(queue, true);
            if (got == null) await Task.Delay(100);
        }
        Assert.Equal("hello", Encoding.UTF8.GetString(got!.Body.Span));
    }

    // A throwing handler with automatic acknowledgement sends no nack, so the channel stays open and goes on consuming
    // (the nack of an acked delivery made the broker close the channel).
    [Fact]
    public async Task AutoAckConsumerGoesOnAfterAHandlerThrows()
    {
        var queue = "test-bus-failure-" + Guid.NewGuid().ToString("N");
        await using var provider = await StartBusAsync();
        var brokerProvider = provider.GetRequiredService<IMessageBrokerProvider>();
        await using var consumer = await brokerProvider.GetChannelAsync();
        await using var publisher = await brokerProvider.GetChannelAsync();
        await consumer.QueueDeclareAsync(queue, persistent: false, autoDelete: true);
        var first = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        var second = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        await consumer.ConsumeAsync(queue, (_, context, _) =>
        {
            var text = Encoding.UTF8.GetString(context.Body.Span);
            if (text == "first")
            {
                first.TrySetResult();
                throw new InvalidOperationException("handler failed");
            }
            second.TrySetResult(text);
            return Task.CompletedTask;
        }, autoAck: true);

        await publisher.PublishAsync("", queue, "first", new MessageProperties());
        await first.Task.WaitAsync(TimeSpan.FromSeconds(30));
        await Task.Delay(500);
        await publisher.PublishAsync("", queue, "second", new MessageProperties());

        Assert.Equal("second", await second.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        Assert.True(consumer.IsOpen);
    }

    // A body the registered type cannot be read into (here an abstract type) is nacked and dropped, not left unacknowledged.
    [Fact]
    public async Task UndeserializableMessageIsNackedNotLeftUnacknowledged()
    {
        var queue = "test-bus-failure-" + Guid.NewGuid().ToString("N");
        await using var connection = await new ConnectionFactory { Uri = new Uri(Address) }.CreateConnectionAsync();
        await using var channel = await connection.CreateChannelAsync();
        try
        {
            var provider = await StartBusAsync((_, bus) =>
                bus.AddExchange("test-bus-failure-" + queue, Core.AMQP.ExchangeType.Direct, ExchangeOptions.AutoDelete,
                    q => q.BindQueueFor<AbstractNote>(queue).AddConsumer<AbstractNoteConsumer>()));
            await using (provider)
            {
                var type = $"{typeof(AbstractNote).FullName}, {typeof(AbstractNote).Assembly.GetName().Name}";
                await channel.BasicPublishAsync("", queue, false, new BasicProperties { Type = type }, Encoding.UTF8.GetBytes("{}"));
                for (var i = 0; i < 300 && (await channel.QueueDeclarePassiveAsync(queue)).MessageCount > 0; i++)
                    await Task.Delay(50);
                await Task.Delay(1000);
            }

            // The listener's channel is closed now: a delivery it never settled is back in the queue.
            Assert.Equal(0u, (await channel.QueueDeclarePassiveAsync(queue)).MessageCount);
        }
        finally
        {
            await channel.QueueDeleteAsync(queue);
        }
    }

    // The span of a traced delivery lasts until an asynchronous handler ends and records its exception.
    [Fact]
    public async Task TracedConsumerSpanCoversTheAsyncHandlerAndItsError()
    {
        var source = "bus-failure-" + Guid.NewGuid().ToString("N");
        var spans = new List<Activity>();
        using var listener = new ActivityListener
        {
            ShouldListenTo = s => s.Name == source,
            Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.AllDataAndRecorded,
            ActivityStopped = a => { lock (spans) spans.Add(a); }
        };
        ActivitySource.AddActivityListener(listener);
        await using var connection = await new ConnectionFactory { Uri = new Uri(Address) }.CreateConnectionAsync();
        await using var channel = await connection.CreateChannelAsync();
        var consumer = new TracedAsyncEventingBasicConsumer(channel, TracerProvider.Default.GetTracer(source), new TraceContextPropagator());
        var spanOpenAtTheEnd = false;
        consumer.ReceivedAsync += async (_, _) =>
        {
            await Task.Delay(50);
            lock (spans) spanOpenAtTheEnd = spans.Count == 0;
            throw new InvalidOperationException("late failure");
        };

        await Assert.ThrowsAsync<InvalidOperationException>(() =>
            consumer.HandleBasicDeliverAsync("tag", 1, false, "", "bus-failure", new BasicProperties(), Encoding.UTF8.GetBytes("x")));

        Assert.True(spanOpenAtTheEnd);
        var span = Assert.Single(spans);
        Assert.Equal(ActivityStatusCode.Error, span.Status);
    }
}
