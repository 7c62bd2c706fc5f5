using Allabex.BugzillaService.Client;
using Allabex.BugzillaService.Common;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.Tests;

public class BugzillaTests : IAsyncLifetime
{
    private WebApplication m_tracker;

    public async Task InitializeAsync()
    {
        m_tracker = BugzillaStub.BugzillaServer.Create([]);
        m_tracker.Urls.Add("http://127.0.0.1:0");
        await m_tracker.StartAsync();
    }

    public async Task DisposeAsync() => await m_tracker.StopAsync();

    private static BugModel Bug(int component) => new()
    {
        Product = 1, Component = component, Reporter = 100, AssignedTo = 100, ShortDesc = "Не печатается отчет", LongDesc = "Шаги", Priority = "P3"
    };

    [Fact]
    public async Task Bug_is_submitted_and_then_updated_by_a_comment()
    {
        await using var host = await TestHost.StartAsync("--BugzillaService:Url=" + m_tracker.Urls.First());
        var client = host.App.Services.GetRequiredService<HttpBugzillaServiceClient>();

        var bugId = await client.SubmitBug(Bug(10));
        var commentId = await client.AddCommentToBugAsync(new BugCommentModel { BugId = bugId, Reporter = 101, LongDesc = "Файлы", AssignedTo = 101, Version = "25.02" });
        var bug = await client.GetBugById(bugId);

        Assert.True(commentId > bugId);
        Assert.Equal((101, "25.02", "Не печатается отчет"), (bug.AssignedTo, bug.Version, bug.ShortDesc));
    }

    [Fact]
    public async Task Bug_the_tracker_refuses_raises_its_message()
    {
        await using var host = await TestHost.StartAsync("--BugzillaService:Url=" + m_tracker.Urls.First());
        var client = host.App.Services.GetRequiredService<HttpBugzillaServiceClient>();

        var error = await Assert.ThrowsAsync<HttpRequestException>(() => client.SubmitBug(Bug(20)));

        Assert.Contains("нет компонента 20", error.Message);
    }

    [Fact]
    public async Task Tracker_without_address_is_off()
    {
        await using var host = await TestHost.StartAsync();

        Assert.Null(host.App.Services.GetService<HttpBugzillaServiceClient>());
    }
}
