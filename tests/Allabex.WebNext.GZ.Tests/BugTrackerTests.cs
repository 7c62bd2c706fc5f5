using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using StorageServiceStub;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The bug tracker (043) the 049 host registers: a bug's links to its file and screenshot, and the bugs of an executer.
/// </summary>
public class BugTrackerTests
{
    /// <summary>
    /// A bug sent with a file and a screenshot gets their links in its text: the file's in the attachments storage and
    /// the screenshot's at the screenshot service of the platform setting ScreenshotService, reached as 045's provider
    /// reaches it (its data URI to "/api/UpdateScreen", the link "_get" and the part it answers; 088's provider read
    /// another setting, posted the file to the address itself and gave the bare part).
    /// </summary>
    [Fact]
    public async Task Bug_with_a_file_and_a_screenshot_links_them_in_its_text()
    {
        var folder = Directory.CreateTempSubdirectory("gz-storage").FullName;
        try
        {
            var (storage, address) = await StorageServer.StartAsync(Path.Combine(folder, "server"), "Bearer t");
            await using var _ = storage;
            await using var screenshots = await Stub.StartAsync(args =>
            {
                var app = WebApplication.CreateBuilder(args).Build();
                app.MapPost("/shots/api/UpdateScreen", (HttpRequest request) => request.Form["files"].ToString() == "data:image/png;base64,iVBORw=="
                    ? Results.Json(new { urls = new[] { "/7.png" } }) : Results.BadRequest());
                return app;
            });
            await using var tracker = await Stub.StartAsync(BugzillaStub.BugzillaServer.Create);
            await using var host = await TorgiHost.StartAsync(null, "--BugzillaService:Url=" + tracker.Url, "--ImagesSettings:StorageAddress", address,
                "--ImagesSettings:Schema", "Bearer", "--ImagesSettings:AccessToken", "t", "--ImagesSettings:PrimaryImagesDirectoryPath", Path.Combine(folder, "cache"),
                "--SystemSettings:Settings:ScreenshotService=" + screenshots.Url + "/shots");
            var form = new MultipartFormDataContent
            {
                { new StringContent("1"), "productId" }, { new StringContent("10"), "componentId" }, { new StringContent("101"), "assignedToId" },
                { new StringContent("Не печатается отчет"), "bugName" }, { new StringContent("Шаги"), "bugDescription" }, { new StringContent("25.01"), "version" },
                { new ByteArrayContent("отчет"u8.ToArray()), "file", "report log.txt" }, { new ByteArrayContent([137, 80, 78, 71]), "shot", "screenshot.png" }
            };

            var bugId = (int)JObject.Parse(await (await host.Client.PostAsync("Bugzilla/SubmitBug", form)).Content.ReadAsStringAsync())["bugId"];

            var lines = ((string)JObject.Parse((await host.PostAsync("Bugzilla/GetBugById", new { bugId })).Text)["longDesc"]).Split('\n');
            Assert.Equal(["Шаги", "Файлы:"], lines[..2]);
            var fileLink = lines[2][(address + "/ViewFile?fileLink=").Length..];
            Assert.Equal("отчет", await File.ReadAllTextAsync(Path.Combine(folder, "server", fileLink + ".data")));
            Assert.Equal(screenshots.Url + "/shots_get/7.png", lines[3]);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// The employee's bugs report of a document (BugTracker/GetData: the executer's login of its outcome) lists the
    /// tracker's bugs assigned to that employee (the tracker stand-in served no reports).
    /// </summary>
    [Fact]
    public async Task BugTracker_GetData_lists_the_bugs_assigned_to_the_executer()
    {
        await using var tracker = await Stub.StartAsync(BugzillaStub.BugzillaServer.Create);
        await using var host = await TorgiHost.StartAsync(null, "--BugzillaService:Url=" + tracker.Url);
        foreach (var (assignee, name) in new[] { ("100", "Не печатается отчет"), ("101", "Не сохраняется") })
            await host.Client.PostAsync("Bugzilla/SubmitBug", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["productId"] = "1", ["componentId"] = "10", ["assignedToId"] = assignee, ["bugName"] = name, ["version"] = "25.01"
            }));

        var (status, text) = await host.PostAsync("BugTracker/GetData", new { outcome = new { data = new { Table = new[] { new { date = "2026-12-01", executer_login = "ivanov" } } } } });

        Assert.True(status == 200, text);
        Assert.Equal("Не печатается отчет", (string)JObject.Parse(text)["data"]!["bugs"]!.Single()["short_desc"]);
    }
}
