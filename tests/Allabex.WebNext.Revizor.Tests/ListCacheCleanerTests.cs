using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// The host runs 050's cleaner of the list cache on the schedule of "ListCache" (here every second, the cache's
    /// entries valid for thirty seconds, PostgreSQL): a dictionary opened into the cache is gone at the next clean.
    /// </summary>
    [Fact]
    public async Task ListCacheCleanerDropsTheExpiredCacheOnItsSchedule()
    {
        var server = $"Host={PgHost};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"}";
        var cacheDb = "revizor_cache_" + Guid.NewGuid().ToString("N");
        async Task Sql(string database, string sql)
        {
            await using var connection = new Npgsql.NpgsqlConnection(server + ";Database=" + database);
            await connection.OpenAsync();
            await new Npgsql.NpgsqlCommand(sql, connection).ExecuteNonQueryAsync();
        }
        await Sql("postgres", "create database " + cacheDb);
        try
        {
            await Sql(cacheDb, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../050_AllabexWebNextListCache/sql/listcache.sql")));
            await WithAppDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/objects.sql"))
                + "; create function dbo.cities_list() returns table (link integer, name text) language sql as $$ values (1, 'Тверь'), (2, 'Псков') $$;"
                + " insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('CITIES', 'Города', 'link', 'dbo.cities_list');"
                + " grant select on all tables in schema dbo to public", async (client, name) =>
            {
                await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
                string cache = null, page = "";
                // a clean that runs while a list is being opened may take its new cache (the clean runs every second here)
                for (var i = 0; i < 5 && !page.Contains("Псков"); i++)
                {
                    cache = JsonNode.Parse(await (await client.PostAsJsonAsync("BPMSDictionary/Init", new { identifier = new { ObjectCode = "CITIES" } })).Content.ReadAsStringAsync())!["idCache"]?.GetValue<string>();
                    page = await (await client.PostAsJsonAsync("BPMSDictionary/Load", new { cache, start = 0, limit = 2 })).Content.ReadAsStringAsync();
                }
                var gone = page;
                for (var i = 0; i < 120 && gone.Contains("Псков"); i++)
                {
                    await Task.Delay(500);
                    gone = await (await client.PostAsJsonAsync("BPMSDictionary/Load", new { cache, start = 0, limit = 2 })).Content.ReadAsStringAsync();
                }

                Assert.True(page.Contains("Псков"), page);
                Assert.DoesNotContain("Псков", gone);
            }, "--ListCache:Interval=1", $"--ListCache:SqlCache=DataSourceType=PostgreSQL;{server};Database={cacheDb};ExpirationMode=AbsoluteTimeout;ExpirationTimeout=30");
        }
        finally
        {
            Npgsql.NpgsqlConnection.ClearAllPools();
            await Sql("postgres", $"drop database if exists {cacheDb} with (force)");
        }
    }
}
