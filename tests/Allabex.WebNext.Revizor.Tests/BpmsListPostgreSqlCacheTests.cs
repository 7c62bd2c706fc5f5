/*
 * Checks that a BPMSList refresh inserts new rows into a list cache held on PostgreSQL. A scratch
 * cache database is created, given 050's cache schema, and passed to the host as
 * ListCache:SqlCache; the app database gets a town list. A row is then added straight to the
 * database, refreshed by its link and looked up in a page; the finally block drops the cache
 * database.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// The audit host's business-process list cached on PostgreSQL, with data made for the test.
/// </summary>
public sealed partial class ProgramTests
{
    /// <summary>
    /// A business-process list (BPMSList) keyed by its close code alone, cached on PostgreSQL (050/sql/listcache.sql) and
    /// refreshed for a row added in the database: the new row was never inserted into the cache.
    /// </summary>
    [Fact]
    public async Task BpmsListRefreshAddsNewRowsOnPostgreSql()
    {
        var server = $"Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"}";
        // The "N" format drops the hyphens, so the name is usable unquoted in create and drop
        // database.
        var cacheDb = "revizor_cache_" + Guid.NewGuid().ToString("N");
        // Opens a fresh connection per call, because each statement targets a different database.
        async Task Sql(string database, string sql)
        {
            await using var connection = new Npgsql.NpgsqlConnection(server + ";Database=" + database);
            await connection.OpenAsync();
            await new Npgsql.NpgsqlCommand(sql, connection).ExecuteNonQueryAsync();
        }
        // create database cannot run inside the database it creates, so it goes through the
        // postgres maintenance database.
        await Sql("postgres", "create database " + cacheDb);
        try
        {
            await Sql(cacheDb, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../050_AllabexWebNextListCache/sql/listcache.sql")));
            await WithAppDatabase(ObjectsSql()
                + "; create table dbo.towns (link integer, name text, checked integer default 0); insert into dbo.towns values (1, 'Тверь'), (2, 'Псков');"
                + " create function dbo.towns_list() returns table (link integer, name text, checked integer) language sql as $$ select link, name, checked from dbo.towns $$;"
                + " insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('TOWNS', 'Города', 'link', 'dbo.towns_list');"
                + " grant select, update, insert on all tables in schema dbo to public", async (client, name) =>
            {
                await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
                var cache = JsonNode.Parse(await Post(client, "BPMSList/Init", new { identifier = new { ObjectCode = "TOWNS" } }))!["idCache"]!.GetValue<string>();
                // The row goes in behind the host's back, so only the refresh can bring it into
                // the cache.
                await Sql(name, "insert into dbo.towns values (3, 'Рязань')");
                // A totalCount of 3 (two seeded towns plus Рязань) shows that the refresh added
                // the new link rather than ignoring it.
                var refreshed = JsonNode.Parse(await Post(client, "BPMSList/Refresh", new { cache, identifier = new { ObjectCode = "TOWNS", Links = new[] { "3" } }, start = 1, limit = 5 }))!;
                var page = await Post(client, "BPMSList/Load", new { cache, start = 0, limit = 5 });

                Assert.Equal(3, refreshed["totalCount"]!.GetValue<int>());
                Assert.Contains("Рязань", page);
            }, $"--ListCache:SqlCache=DataSourceType=PostgreSQL;{server};Database={cacheDb}");
        }
        finally
        {
            // Pooled connections to the cache database are closed first, so the drop below is not
            // held up by them.
            Npgsql.NpgsqlConnection.ClearAllPools();
            await Sql("postgres", $"drop database if exists {cacheDb} with (force)");
        }
    }
}
