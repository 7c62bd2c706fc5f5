/*
 * Per test, starts a tracker stub on a free loopback port and a TestHost whose BugzillaService:Url
 * points at it, and disposes the host before the tracker. SubmitBug and UpdateBug take form
 * fields, which PostFormAsync sends and parses as JSON.
 */
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

public partial class BugzillaControllerTests : IAsyncLifetime
{
    private WebApplication m_tracker;
    private TestHost m_host;

    /// <summary>
    /// xUnit calls this on each new instance before its test runs.
    /// </summary>
    public async Task InitializeAsync()
    {
        m_tracker = BugzillaStub.BugzillaServer.Create(["--urls", "http://127.0.0.1:0"]);
        await m_tracker.StartAsync();
        // The tracker must already be started, so that Urls holds its bound port.
        m_host = await TestHost.StartAsync(null, "--BugzillaService:Url=" + m_tracker.Urls.First());
    }

    public async Task DisposeAsync()
    {
        // The host goes first, while the tracker it calls is still up.
        await m_host.DisposeAsync();
        await m_tracker.DisposeAsync();
    }

    /// <summary>
    /// Parses the body as JSON whatever the status code.
    /// </summary>
    private async Task<JObject> PostFormAsync(string path, Dictionary<string, string> fields)
    {
        var response = await m_host.Client.PostAsync(path, new FormUrlEncodedContent(fields));
        return JObject.Parse(await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Bug_is_submitted_as_the_signed_in_user_and_updated_by_a_comment()
    {
        // The bug is filed under product 1, component 10, for user 101, at version 25.01.
        var submitted = await PostFormAsync("Bugzilla/SubmitBug", new()
        {
            ["productId"] = "1", ["componentId"] = "10", ["assignedToId"] = "101", ["bugName"] = "Не печатается отчет", ["bugDescription"] = "Шаги", ["version"] = "25.01"
        });
        var bugId = (int)submitted["bugId"];
        // The update reassigns the bug to 100 and moves it to 25.02, which is why the bug read
        // back shows 100 and 25.02.
        var updated = await PostFormAsync("Bugzilla/UpdateBug", new() { ["bugId"] = bugId.ToString(), ["comment"] = "Проверено", ["assignee"] = "100", ["version"] = "25.02" });
        // With $$ only double braces interpolate, so the single braces stay literal JSON.
        var bug = JObject.Parse(await m_host.PostAsync("Bugzilla/GetBugById", $$"""{"bugId":{{bugId}}}"""));

        Assert.True((bool)submitted["success"]);
        Assert.True((bool)updated["success"]);
        // The reporter is the tracker user of the session's user (ivanov@corp.example).
        Assert.Equal((100, 100, "25.02", "Не печатается отчет"), ((int)bug["reporter"], (int)bug["assignedTo"], (string)bug["version"], (string)bug["shortDesc"]));
    }

    [Fact]
    public async Task A_bug_without_product_is_refused_before_the_tracker_is_called()
    {
        // The form has no productId, and the test expects a 500 whose text names the empty
        // productId.
        var response = await m_host.Client.PostAsync("Bugzilla/SubmitBug", new FormUrlEncodedContent(new Dictionary<string, string> { ["componentId"] = "10", ["assignedToId"] = "101" }));

        Assert.Equal(500, (int)response.StatusCode);
        Assert.Contains("productId=,", await response.Content.ReadAsStringAsync());
    }
}
