using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// The audit host's tree list and object list on the list cache, and the service account of a session, with data made for them.
/// </summary>
public sealed partial class ProgramTests
{
    /// <summary>
    /// A list of an object shown as a tree (TreeList/GetData) on the PostgreSQL list cache (050/sql/listcache.sql), which gives
    /// a node's branch without the node: the branch under a node was empty.
    /// </summary>
    [Fact]
    public Task TreeBranchIsReadFromThePostgreSqlCache() => WithAppDatabase(ObjectsSql()
        + ";" + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../050_AllabexWebNextListCache/sql/listcache.sql"))
        + "; create function dbo.cities_list() returns table (link integer, link_up integer, name text) language sql as $$ values (1, null, 'Область'), (2, 1, 'Псков') $$;"
        + " insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('CITIES', 'Города', 'link', 'dbo.cities_list'); grant select on all tables in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var cache = JsonNode.Parse(await Post(client, "TreeList/Init", new { identifier = new { ObjectCode = "CITIES", RelKey = "link", RelUp = "link_up" } }))!["idCache"]!.GetValue<string>();
        var root = JsonNode.Parse(await Post(client, "TreeList/GetData", new { cache, linkSelf = "0", rkey = "link", rup = "link_up" }))!["rows"]!;
        var branch = JsonNode.Parse(await Post(client, "TreeList/GetData", new { cache, linkSelf = "1", rkey = "link", rup = "link_up" }))!["rows"]!;

        Assert.Equal("Область", root.AsArray().Single()!["text"]!.GetValue<string>());
        Assert.Equal("Псков", branch.AsArray().Single()!["text"]!.GetValue<string>());
    }, "--ListCache:SqlCache=DataSourceType=PostgreSQL;Host=" + (Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1") + ";Username="
        + (Environment.GetEnvironmentVariable("PGUSER") ?? "postgres") + ";Password=" + (Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres") + ";Database={db}");

    /// <summary>
    /// A list of an object (BPMSList) opened with a row checked on the client shows it checked: the generic list's opening
    /// dropped the client's checked rows.
    /// </summary>
    [Fact]
    public Task ObjectListOpensWithTheRowsCheckedOnTheClient() => WithAppDatabase(ObjectsSql()
        + "; create function dbo.cities_list() returns table (link integer, name text, checked integer) language sql as $$ values (1, 'Тверь', 0), (2, 'Псков', 0) $$;"
        + " insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('CITIES', 'Города', 'link', 'dbo.cities_list'); grant select on all tables in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var cache = JsonNode.Parse(await Post(client, "BPMSList/Init", new { identifier = new { ObjectCode = "CITIES" }, checkedOnClient = "[{\"link\":2}]" }))!["idCache"]!.GetValue<string>();
        var page = await Post(client, "BPMSList/Load", new { cache, start = 0, limit = 5 });

        Assert.Contains("\"summaryData\":{\"checked\":1}", page);
        Assert.Contains("\"name\":\"Псков\",\"checked\":1", page);
    }, "--ListCache:SqlCache=DataSourceType=SQLite;Data Source=" + Path.Combine(m_dataPath, "listcache.db3"));

    /// <summary>
    /// The service account of a password session (usersession/updateUserContext) is saved in the host's session storage
    /// (SQLite): a later choice is told as not changed. The session read from the storage had none to save to.
    /// </summary>
    [Fact]
    public Task ServiceAccountOfTheSessionIsSaved() => WithAppDatabase("", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var chosen = await Post(client, "usersession/updateUserContext", new { accountName = "svc" });
        var again = await Post(client, "usersession/updateUserContext", new { accountName = "svc2" });

        Assert.Equal("{\"success\":true,\"updated\":true}", chosen);
        Assert.Equal("{\"success\":true,\"updated\":false}", again);
    });
}
