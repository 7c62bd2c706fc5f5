/*
 * Starts the program's host against Stub servers or test databases and drives each joined module
 * over HTTP: a bug tracker, a chat bot, the task scheduler, SCIM user provisioning and the file
 * clean-up hosted service. Each test starts its outside server first, because the host receives
 * that server's URL as a command-line setting such as "--ChatBot:Url=".
 */
using System.Text;
using Allabex.TaskSchedulerService.Common.Responses;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.WebNext.GZ.HostedService;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The modules the program's host joins (043, 044, 053, 076; 067 in GarTests) and its background file clean-up.
/// </summary>
public class ModuleTests
{
    [Fact]
    public async Task BugReport_IsSubmitted_AndUpdatedByAComment()
    {
        await using var tracker = await Stub.StartAsync(BugzillaStub.BugzillaServer.Create);
        await using var host = await TorgiHost.StartAsync(null, "--BugzillaService:Url=" + tracker.Url);

        // The submit is a form post, and the bugId it returns is passed to both the update and the
        // lookup, so all three calls work on one bug.
        var submitted = JObject.Parse(await (await host.Client.PostAsync("Bugzilla/SubmitBug", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["productId"] = "1", ["componentId"] = "10", ["assignedToId"] = "101", ["bugName"] = "Не печатается отчет", ["bugDescription"] = "Шаги", ["version"] = "25.01"
        }))).Content.ReadAsStringAsync());
        var updated = JObject.Parse(await (await host.Client.PostAsync("Bugzilla/UpdateBug", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["bugId"] = (string)submitted["bugId"], ["comment"] = "Проверено", ["assignee"] = "100", ["version"] = "25.02"
        }))).Content.ReadAsStringAsync());
        var bug = JObject.Parse((await host.PostAsync("Bugzilla/GetBugById", new { bugId = (int)submitted["bugId"] })).Text);

        Assert.True((bool)updated["success"]);
        // The submit set assignee 101 and version 25.01, and the update sent 100 and 25.02, so a
        // lookup showing 100 and 25.02 proves the update's values were written.
        Assert.Equal((100, "25.02"), ((int)bug["assignedTo"], (string)bug["version"]));
    }

    [Fact]
    public async Task ChatBot_AnswersAsAStream()
    {
        await using var bot = await Stub.StartAsync(ChatbotStub.ChatbotServer.Create);
        await using var host = await TorgiHost.StartAsync(null, "--ChatBot:Url=" + bot.Url, "--ChatBot:Enabled=true");
        // The chat must exist before streaming, since its returned id is passed as chatId to
        // SendMessageStream.
        var chat = JObject.Parse(await host.Client.GetStringAsync("ChatBot/CreateChatChatBot?name=help&chatBotName=kb"));

        var response = await host.Client.GetAsync($"ChatBot/SendMessageStream?chatId={chat["id"]}&query=Как распечатать документ&chatBotName=kb");

        Assert.Equal("text/event-stream", response.Content.Headers.ContentType?.MediaType);
        // The streamed body holds JSON events with a "chunk" field, and one piece of the answer
        // text is checked among them.
        Assert.Contains("\"chunk\":\"Печать \"", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task TaskScheduler_LoadsCategoriesAndTasks_AndRunsATask()
    {
        var tree = Path.GetTempFileName();
        try
        {
            // TypeNameHandling.All writes a $type entry for every object, which lets the reader
            // rebuild CategoryNodeData and TaskNodeData from the one Nodes list; task 11 sits
            // under category 10 through ParentLink.
            File.WriteAllText(tree, JsonConvert.SerializeObject(new TaskSchedulerTreeOutcome { Nodes = [new CategoryNodeData("Ночные", [], false, []) { Link = 10 },
                new TaskNodeData("EXPORT", "Выгрузка", "", [], []) { Link = 11, ParentLink = 10, AllowPerformTask = true, TaskSettings = new DataSourceTaskSettings() }] },
                new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All }));
            await using var service = await Stub.StartAsync(TaskSchedulerServiceStub.TaskSchedulerServer.Create, "--Tree", tree);
            await using var host = await TorgiHost.StartAsync(null, "--TaskScheduler:Url=" + service.Url);

            Assert.Equal("true", (await host.PostAsync("TaskScheduler/Authenticate", new { Login = "admin", Password = "admin" })).Text);
            var loaded = JObject.Parse((await host.PostAsync("TaskScheduler/loadCategories", new { })).Text);
            var task = JObject.Parse((await host.PostAsync("TaskScheduler/loadTask", new { CategoryLink = 10, TaskLink = 11 })).Text);
            var run = JObject.Parse((await host.PostAsync("TaskScheduler/ManualTaskRun", new { TaskLink = 11 })).Text);

            // The category's display text comes back as "text". ManualTaskRun for link 11 is
            // expected to answer with the not-found message for task EXPORT, while loadTask still
            // returns that task.
            Assert.Equal(("Ночные", "Задача EXPORT не найдена"), ((string)loaded["categories"]![0]!["text"], (string)run["result"]));
            Assert.Equal("EXPORT", (string)task["taskID"]);
        }
        finally
        {
            File.Delete(tree);
        }
    }

    [Fact]
    public async Task ScimUsers_AreCreated_AndListedWithTheirGroups()
    {
        await using var db = await TestDatabase.CreateAsync("089_AllabexScim/sql/scim.sql");
        await db.ScalarAsync("insert into app_groups values ('OPR', 'Операторы')");
        await using var host = await TorgiHost.StartAsync(null, "--Scim:Allow=true", "--Scim:AuthType=Basic", "--Scim:AuthBasic=idm:secret", "--ConnectionStrings:Application=" + db.ConnectionString);
        // The Basic header encodes the same user and password pair given in --Scim:AuthBasic, so
        // every SCIM call below is authorized.
        host.Client.DefaultRequestHeaders.Authorization = new("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("idm:secret")));

        var created = await host.Client.PostAsync("api/scim/users", new StringContent("""{"userName":"petrov","active":true,"groups":[{"value":"OPR"}]}""", Encoding.UTF8, "application/json"));
        var group = JObject.Parse(await host.Client.GetStringAsync("api/scim/groups/OPR"));
        // The SCIM filter contains spaces and quotes, so it is escaped before it goes into the
        // query string.
        var found = JObject.Parse(await host.Client.GetStringAsync("api/scim/users?filter=" + Uri.EscapeDataString("userName eq \"petrov\"")));

        Assert.Equal(201, (int)created.StatusCode);
        // The group's display name is read from the group itself and from the user's groups list
        // in the filtered search, which shows that the user was linked to OPR on creation.
        Assert.Equal(("Операторы", "Операторы"), ((string)group["displayName"], (string)found["Resources"]![0]!["groups"]![0]!["display"]));
    }

    [Fact]
    public async Task FileCleanup_RunsAsTheHostsBackgroundService_AndKeepsQueuedFilesWhenStopped()
    {
        var file = Path.GetTempFileName();
        try
        {
            await using (var host = await TorgiHost.StartAsync())
            {
                var cleanup = host.App.Services.GetRequiredService<FileCleanupService>();
                Assert.Contains(cleanup, host.App.Services.GetServices<IHostedService>());
                // The file is queued while the host runs. Leaving the using block disposes the
                // host, and the file still existing afterwards shows that stopping keeps queued
                // files.
                cleanup.AddFile(file);
            }
            Assert.True(File.Exists(file));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
