using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// Jobs of the audit host's core controllers through the host, on a list cached in SQLite.
/// </summary>
public sealed partial class ProgramTests
{
    /// <summary>
    /// The users' list (045/sql/users_list.sql) opened and shown as the users' tree (UsersTreeList: its adapter registered by 084);
    /// a group expanded shows its users (the tree read the group of a row from link_up, which the users' list names link_self);
    /// the users' tree of the groups without a mode, its NASTR_PM_ADDRESS unset (read as nothing, which the tree split).
    /// </summary>
    [Fact]
    public Task UsersListIsShownAsUsersTree() => WithAppDatabase(CoreSql("users_list.sql")
        + "; insert into dbo.users values (1, null, 'Ревизоры', true, false), (2, 1, 'Иванов', false, false)", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var cache = JsonNode.Parse(await Post(client, "Init", new { identifier = new { Mode = "Full" } }))!["idCache"]!.GetValue<string>();
        var tree = JsonNode.Parse(await Post(client, "UsersTreeList/GetData", new { cache, linkSelf = "0" }))!.AsArray();
        var group = JsonNode.Parse(await Post(client, "UsersTreeList/GetData", new { cache, linkSelf = "1" }))!.AsArray();
        var groups = await Post(client, "UsersGroups/GetUsersTree", new { objCode = "USERS" });

        Assert.Equal(["Иванов", "Ревизоры"], tree.Select(node => node!["text"]!.GetValue<string>()).Order());
        Assert.Equal("Иванов", group.Single()!["text"]!.GetValue<string>());
        Assert.Contains("Ревизоры", groups);
    }, "--ListCache:SqlCache=DataSourceType=SQLite;Data Source=" + Path.Combine(m_dataPath, "listcache.db3"));

    /// <summary>
    /// A business-process list (BPMSList) refreshed for the links given, with the page shown: a changed and an added row are in the cache.
    /// </summary>
    [Fact]
    public Task BpmsListRefreshBringsRowsUpToDate() => WithAppDatabase(ObjectsSql()
        + "; create table dbo.towns (link integer, name text, checked integer default 0); insert into dbo.towns values (1, 'Тверь'), (2, 'Псков');"
        + " create function dbo.towns_list() returns table (link integer, name text, checked integer) language sql as $$ select link, name, checked from dbo.towns $$;"
        + " insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('TOWNS', 'Города', 'link', 'dbo.towns_list');"
        + " grant select, update, insert on all tables in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var cache = JsonNode.Parse(await Post(client, "BPMSList/Init", new { identifier = new { ObjectCode = "TOWNS" } }))!["idCache"]!.GetValue<string>();
        await using (var connection = new Npgsql.NpgsqlConnection($"Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"};Database={name}"))
        {
            await connection.OpenAsync();
            await new Npgsql.NpgsqlCommand("update dbo.towns set name = 'Тверь-2' where link = 1; insert into dbo.towns values (3, 'Рязань')", connection).ExecuteNonQueryAsync();
        }
        var refreshed = JsonNode.Parse(await Post(client, "BPMSList/Refresh", new { cache, identifier = new { ObjectCode = "TOWNS", Links = new[] { "1", "3" } }, start = 1, limit = 5 }))!;
        var page = await Post(client, "BPMSList/Load", new { cache, start = 0, limit = 5 });

        Assert.Equal(3, refreshed["totalCount"]!.GetValue<int>());
        Assert.Contains("Тверь-2", page);
        Assert.Contains("Рязань", page);
    }, "--ListCache:SqlCache=DataSourceType=SQLite;Data Source=" + Path.Combine(m_dataPath, "listcache.db3"));
}
