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
/// The traced sender of the message bus (073), which nothing in the build registers: a post goes out inside a
/// "post" span, and the traced publisher's "send" span of the message is its child.
/// </summary>
public class TracedSenderTests
{
    private const string Address = "amqp://guest:guest@127.0.0.1:5672/";

    [Fact]
    public async Task TracedSenderPostsInsideAPostSpan()
    {
        var source = "traced-sender-" + Guid.NewGuid().ToString("N");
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
        var tracer = TracerProvider.Default.GetTracer(source);
        var sender = new TracedRabbitMqSender(new RabbitMqSender(new RabbitMqSettings { ConnectionFactory = factory },
            new TracedRabbitMqPublisher(new RabbitMqPublisher(), tracer, new TraceContextPropagator())), tracer);

        await sender.PostAsync(queue, "app", "u1", "8", "hello");

        BasicGetResult got = null;
        for (var i = 0; i < 300 && got == null; i++)
        {
            got = await channel.BasicGetAsync(queue, true);
            if (got == null) await Task.Delay(100);
        }
        Assert.Equal("hello", Encoding.UTF8.GetString(got!.Body.Span));
        var post = Assert.Single(spans, s => s.DisplayName == queue + " post");
        var send = Assert.Single(spans, s => s.DisplayName == queue + " send");
        Assert.Equal(post.SpanId, send.ParentSpanId);
        Assert.Equal(ActivityStatusCode.Unset, post.Status);
    }
}
