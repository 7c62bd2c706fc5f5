using Allabex.TaskSchedulerService.Common.Responses;
using Allabex.TaskSchedulerService.Common.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// Jobs of the program's host: the control panel's news, a category's task list, the users' tree and the modules' protocol.
/// </summary>
public class NewsSchedulerUsersLogTests
{
    /// <summary>
    /// A news item the control panel writes as the news account's mail is read back by the panel and, before sign-in, by the news page; the panel deletes it.
    /// </summary>
    [Fact]
    public async Task ControlPanelNews_AreWrittenToTheNewsAccount_Listed_AndDeleted()
    {
        await using var db = await TestDatabase.CreateAsync("045_AllabexWebNextCore/sql/login.sql", "087_AllabexCore/sql/mail.sql");
        await db.ScalarAsync("insert into dbo.sys_users (id, login) values (5, 'postgres')");
        await using var host = await TorgiHost.StartAsync(null, "--ConnectionProfiles:gz", "DataSourceType=PostgreSql;" + db.ConnectionString,
            "--SystemSettings:DbNewsAccount=postgres", "--SystemSettings:DbNewsPassword=postgres", "--SystemSettings:Settings:AdminCPLogin=admin",
            "--SystemSettings:Settings:AdminCPPassword=cp-secret", "--SystemSettings:Settings:AdminCPAllowedIP=127.0.0.1");
        using var client = new HttpClient { BaseAddress = host.Client.BaseAddress };
        await client.PostAsync("/CPanel/FormAdminCPLogin", new StringContent("{\"login\":\"admin\",\"password\":\"cp-secret\"}", System.Text.Encoding.UTF8, "application/json"));

        var created = await client.PostAsync("/CPanel/CreateNews", new StringContent("{\"key\":\"k\",\"theme\":\"Плановые работы\",\"body\":\"В субботу\"}", System.Text.Encoding.UTF8, "application/json"));
        var panel = await client.GetStringAsync("/CPanel/GetNews");
        var page = await client.GetStringAsync("/News/DeprecatedGetNews");

        Assert.Contains("\"result\":0", await created.Content.ReadAsStringAsync());
        Assert.Contains("Плановые работы", panel);
        Assert.Contains("Плановые работы", page);
        var id = (string)JObject.Parse(panel)["data"]![0]!["id"];
        await client.PostAsync("/CPanel/DeleteNews", new StringContent($$"""{"key":"k","id":"{{id}}"}""", System.Text.Encoding.UTF8, "application/json"));
        Assert.DoesNotContain("Плановые работы", await client.GetStringAsync("/CPanel/GetNews"));
    }

    /// <summary>
    /// A task saved from the page whose task id registers no settings type (so it has none) is listed with its category.
    /// </summary>
    [Fact]
    public async Task TaskScheduler_CategoryTasks_ListATaskSavedWithoutSettings()
    {
        var tree = Path.GetTempFileName();
        try
        {
            File.WriteAllText(tree, JsonConvert.SerializeObject(new TaskSchedulerTreeOutcome { Nodes = [new CategoryNodeData("Ночные", [], false, []) { Link = 10 }] },
                new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All }));
            await using var service = await Stub.StartAsync(TaskSchedulerServiceStub.TaskSchedulerServer.Create, "--Tree", tree);
            await using var host = await TorgiHost.StartAsync(null, "--TaskScheduler:Url=" + service.Url);
            await host.PostAsync("TaskScheduler/Authenticate", new { Login = "admin", Password = "admin" });

            var saved = await host.PostAsync("TaskScheduler/RemoteAddOrUpdateNodeData",
                JObject.Parse("""{"ParentLink":10,"IsCreate":true,"Nodes":[{"link":12,"taskId":"NIGHT_REPORT","name":"Отчет","triggersData":[]}]}"""));
            var (status, text) = await host.PostAsync("TaskScheduler/GetCategoryTasks", new { CategoryLink = 10 });

            Assert.Equal((200, "true"), (saved.Status, saved.Text));
            Assert.Equal((200, "NIGHT_REPORT"), (status, (string)JArray.Parse(text).Single()["taskId"]));
        }
        finally
        {
            File.Delete(tree);
        }
    }

    /// <summary>
    /// The core's users' tree answers on this host: the groups with their users under them.
    /// </summary>
    [Fact]
    public async Task CoreUsersTree_GivesTheGroupsWithTheirUsers()
    {
        await using var host = await TorgiHost.StartAsync("insert into dbo.users (link, link_up, name, is_group) values (1, null, 'Отдел закупок', true), (7, 1, 'ivanov', false)");

        var (status, text) = await host.PostAsync("/UsersGroups/GetUsersTree", new { objCode = "doc", mode = "UsersGroupCollapsed" });

        Assert.Equal(200, status);
        Assert.Contains("Отдел закупок", text);
        Assert.Contains("ivanov", text);
    }

    /// <summary>
    /// The core's registration log of a service module answers on this host: its protocol shown by the object's xslt.
    /// </summary>
    [Fact]
    public async Task CoreNrdLog_ShowsTheModulesProtocolByItsTemplate()
    {
        var schema = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/nrd_log.sql"));
        await using var host = await TorgiHost.StartAsync(schema + """
            insert into dbo.nrd_log values ('SERVICE_MODULE', 3, '<protocol><step>Загружено</step></protocol>');
            insert into dbo.nrd_xslt values ('SERVICE_MODULE', '<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"><xsl:template match="/"><p><xsl:value-of select="//step"/></p></xsl:template></xsl:stylesheet>');
            """);

        var (status, text) = await host.PostAsync("/NrdLog/ServiceModule", new { Links = "3", ObjCode = "SERVICE_MODULE" });

        Assert.Equal(200, status);
        Assert.Contains("<p>Загружено</p>", text);
    }
}
