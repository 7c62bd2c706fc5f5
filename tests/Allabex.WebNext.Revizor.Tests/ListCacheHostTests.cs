using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// The audit host's PostgreSQL list cache, with data made for the tests.
/// </summary>
public sealed partial class ProgramTests
{
    private static string ListCachePgServer => $"Host={PgHost};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"}";

    /// <summary>
    /// A sign-in gives the PostgreSQL list cache (050/sql/listcache.sql) the database's version, on which a new version
    /// renews its cached lists: the sign-in's cache was the error fallback, which set nothing.
    /// </summary>
    [Fact]
    public Task SignInSetsTheDatabaseVersionOfThePostgreSqlListCache() => WithAppDatabase(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../050_AllabexWebNextListCache/sql/listcache.sql")), async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });

        await using var connection = new Npgsql.NpgsqlConnection($"{ListCachePgServer};Database={name}");
        await connection.OpenAsync();
        Assert.Equal("3.2.1", await new Npgsql.NpgsqlCommand("select version from ls_databases", connection).ExecuteScalarAsync());
    }, $"--ListCache:SqlCache=DataSourceType=PostgreSQL;{ListCachePgServer};Database={{db}}");

    /// <summary>
    /// A list of an object without a marks column, opened on the PostgreSQL list cache with a row checked on the client,
    /// counts the checked row (the cache marks it in a column of its own, which its sums left out: the count was 0).
    /// </summary>
    [Fact]
    public Task ListWithoutMarksColumnCountsItsCheckedRowsOnPostgreSql() => WithAppDatabase(ObjectsSql()
        + ";" + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../050_AllabexWebNextListCache/sql/listcache.sql"))
        + "; create function dbo.cities_list() returns table (link integer, name text) language sql as $$ values (1, 'Тверь'), (2, 'Псков') $$;"
        + " insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('CITIES', 'Города', 'link', 'dbo.cities_list'); grant select on all tables in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var cache = JsonNode.Parse(await Post(client, "BPMSList/Init", new { identifier = new { ObjectCode = "CITIES" }, checkedOnClient = "[{\"link\":2}]" }))!["idCache"]!.GetValue<string>();

        Assert.Contains("\"summaryData\":{\"checked\":1}", await Post(client, "BPMSList/Load", new { cache, start = 0, limit = 5 }));
    }, $"--ListCache:SqlCache=DataSourceType=PostgreSQL;{ListCachePgServer};Database={{db}}");
}
