/*
 * Polls and then cancels a long task id the host never started: polling answers 404 with a message
 * naming the id, and cancelling the same id still answers 200.
 */
using System.Net;

namespace Allabex.WebNext.GZ.Tests;

public class LongTaskTests
{
    [Fact]
    public async Task Polling_AnUnknownTask_GetsNotFound_AndCancelIgnoresIt()
    {
        await using var host = await TorgiHost.StartAsync();

        var polling = await host.Client.GetAsync("/GzLongTask/Polling?id=t-1");
        Assert.Equal(HttpStatusCode.NotFound, polling.StatusCode);
        Assert.Contains("Отсутствуют данные по задаче с id 't-1'", await polling.Content.ReadAsStringAsync());

        var cancel = await host.Client.GetAsync("/GzLongTask/Cancel?id=t-1");
        Assert.Equal(HttpStatusCode.OK, cancel.StatusCode);
    }
}
