using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// Wrong or empty input the code checks gets the code's own answer.
/// </summary>
public sealed partial class ProgramTests
{
    /// <summary>
    /// An error the code throws answers with the web core's error report and the code's own message (045's pipeline):
    /// the control panel asked for without its sign-in.
    /// </summary>
    [Fact]
    public async Task ThrownErrorAnswersWithItsOwnMessage()
    {
        var port = FreePort();
        using var process = StartHost(port);
        using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
        HttpResponseMessage response = null;
        for (var i = 0; i < 120 && response == null && !process.HasExited; i++)
        {
            try { response = await client.GetAsync("CPanel/GetAppConfig"); }
            catch (HttpRequestException) { await Task.Delay(500); }
        }
        kill(process.Id, 15);
        process.WaitForExit(30000);

        Assert.Equal(HttpStatusCode.BadRequest, response?.StatusCode);
        Assert.Contains("\"message\":\"Нет доступа.\"", await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// A role of the database that dbo.sys_users does not know is refused the sign-in as not registered.
    /// </summary>
    [Fact]
    public Task RoleNotInSysUsersIsRefusedTheSignIn() => WithAppDatabase("delete from dbo.sys_users", async (client, name) =>
    {
        var answer = await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });

        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
        Assert.Contains("\"connectionResult\":5", await answer.Content.ReadAsStringAsync());
    });

    /// <summary>
    /// A dictionary without a checked column, cached on SQLite, has no record checked in its page's summary.
    /// </summary>
    [Fact]
    public Task DictionaryWithoutCheckedColumnHasNoneChecked()
    {
        m_workingDirectory = Directory.CreateDirectory(Path.Combine(m_dataPath, "cwd")).FullName;
        return WithAppDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/objects.sql"))
            + "; create function dbo.cities_list() returns table (link integer, name text) language sql as $$ values (5, 'Тверь'), (6, 'Псков') $$;"
            + " insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('CITIES', 'Города', 'link', 'dbo.cities_list');"
            + " grant select on all tables in schema dbo to public", async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var opened = JsonNode.Parse(await (await client.PostAsJsonAsync("BPMSDictionary/Init", new { identifier = new { ObjectCode = "CITIES" } })).Content.ReadAsStringAsync())!;
            var page = await (await client.PostAsJsonAsync("BPMSDictionary/Load", new { cache = opened["idCache"]!.GetValue<string>(), start = 0, limit = 2 })).Content.ReadAsStringAsync();

            Assert.Contains("\"summaryData\":{\"checked\":0}", page);
        }, "--ListCache:SqlCache=DataSourceType=SQLite;Data Source=" + Path.Combine(m_dataPath, "listcache.db3"));
    }
}
