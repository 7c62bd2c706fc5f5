using System.Diagnostics;
using System.Text;
using Allabex.MQ.RabbitMQ;
using Allabex.MQ.RabbitMQ.Publishers;
using Allabex.MQ.RabbitMQ.Tracing;
using OpenTelemetry.Context.Propagation;
using OpenTelemetry.Trace;
using RabbitMQ.Client;
using Xunit;

namespace Allabex.MQ.Tests;

/// <summary>
/// The traced publisher and consumer of the message bus (073): a message is sent inside a
/// "send" span whose trace context travels in the message's headers, and a message is received inside a
/// "receive" span that continues the trace its headers carry.
/// </summary>
public class TracedPublisherAndConsumerTests
{
    private const string Address = "amqp://guest:guest@127.0.0.1:5672/";

    [Fact]
    public async Task TracedPublisherSendsTheSpansContextInTheHeaders()
    {
        var source = "traced-" + Guid.NewGuid().ToString("N");
        var spans = new List<Activity>();
        using var listener = new ActivityListener
        {
            ShouldListenTo = s => s.Name == source,
            Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.AllDataAndRecorded,
            ActivityStopped = spans.Add
        };
        ActivitySource.AddActivityListener(listener);
        var queue = "test-traced-" + Guid.NewGuid().ToString("N");
        var factory = new ConnectionFactory { Uri = new Uri(Address) };
        await using var connection = await factory.CreateConnectionAsync();
        await using var channel = await connection.CreateChannelAsync();
        await channel.ExchangeDeclareAsync("main", "direct", true, false);
        await channel.QueueDeclareAsync(queue, false, false, true);
        await channel.QueueBindAsync(queue, "main", queue);
        var publisher = new TracedRabbitMqPublisher(new RabbitMqPublisher(), TracerProvider.Default.GetTracer(source), new TraceContextPropagator());

        await new RabbitMqSender(new RabbitMqSettings { ConnectionFactory = factory }, publisher).PostAsync(queue, "app", "u1", "7", "hello");

        BasicGetResult got = null;
        for (var i = 0; i < 300 && got == null; i++)
        {
            got = await channel.BasicGetAsync(queue, true);
            if (got == null) await Task.Delay(100);
        }
        Assert.Equal("hello", Encoding.UTF8.GetString(got!.Body.Span));
        var span = Assert.Single(spans, s => s.DisplayName == queue + " send");
        var traceparent = Encoding.UTF8.GetString((byte[])got.BasicProperties.Headers!["traceparent"]!);
        Assert.StartsWith($"00-{span.TraceId}-{span.SpanId}-", traceparent);
    }

    [Fact]
    public async Task TracedConsumerContinuesTheTraceOfTheHeaders()
    {
        var source = "traced-" + Guid.NewGuid().ToString("N");
        var spans = new List<Activity>();
        using var listener = new ActivityListener
        {
            ShouldListenTo = s => s.Name == source,
            Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.AllDataAndRecorded,
            ActivityStopped = a => { lock (spans) spans.Add(a); }
        };
        ActivitySource.AddActivityListener(listener);
        var queue = "test-traced-in-" + Guid.NewGuid().ToString("N");
        var factory = new ConnectionFactory { Uri = new Uri(Address) };
        await using var connection = await factory.CreateConnectionAsync();
        await using var channel = await connection.CreateChannelAsync();
        await channel.QueueDeclareAsync(queue, false, false, true);
        var received = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        var consumer = new TracedAsyncEventingBasicConsumer(channel, TracerProvider.Default.GetTracer(source), new TraceContextPropagator());
        consumer.ReceivedAsync += (_, e) => { received.TrySetResult(Encoding.UTF8.GetString(e.Body.Span)); return Task.CompletedTask; };
        await channel.BasicConsumeAsync(queue, true, consumer);
        var traceId = ActivityTraceId.CreateRandom();
        var parentId = ActivitySpanId.CreateRandom();
        var properties = new BasicProperties { Headers = new Dictionary<string, object> { ["traceparent"] = Encoding.UTF8.GetBytes($"00-{traceId}-{parentId}-01") } };

        await channel.BasicPublishAsync("", queue, false, properties, Encoding.UTF8.GetBytes("hello"));

        Assert.Equal("hello", await received.Task.WaitAsync(TimeSpan.FromSeconds(30)));
        Activity span = null;
        for (var i = 0; i < 100 && span == null; i++)
        {
            lock (spans) span = spans.SingleOrDefault(s => s.DisplayName == queue + " receive");
            if (span == null) await Task.Delay(50);
        }
        Assert.NotNull(span);
        Assert.Equal((traceId, parentId), (span.TraceId, span.ParentSpanId));
    }
}
