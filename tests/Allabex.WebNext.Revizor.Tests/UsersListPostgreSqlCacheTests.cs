using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// The audit host's users' list cached on PostgreSQL, with data made for the test.
/// </summary>
public sealed partial class ProgramTests
{
    /// <summary>
    /// The users' list (a list of a procedure, no object code) opened into a list cache on PostgreSQL (050/sql/listcache.sql)
    /// and paged sorted; the cache loaded nothing for a list without an object code, and the list failed.
    /// </summary>
    [Fact]
    public async Task UsersListIsCachedOnPostgreSql()
    {
        var server = $"Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"}";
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
            await WithAppDatabase(CoreSql("users_list.sql") + "; insert into dbo.users values (1, null, 'Ревизоры', true, false), (2, 1, 'Иванов', false, false), (3, 1, 'Петров', false, false)", async (client, name) =>
            {
                await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
                var cache = JsonNode.Parse(await Post(client, "Init", new { identifier = new { Mode = "Full" } }))?["idCache"]?.GetValue<string>();
                Assert.NotNull(cache);
                await Post(client, "UsersList/Sort", new { cache, sorters = new[] { new { property = "name", direction = "DESC" } } });
                var rows = JsonNode.Parse(await Post(client, "UsersList/Load", new { cache, start = 0, limit = 5 }))!["rows"]!.AsArray();

                Assert.Equal(["Ревизоры", "Петров", "Иванов"], rows.Select(row => row!["name"]!.GetValue<string>()));
            }, $"--ListCache:SqlCache=DataSourceType=PostgreSQL;{server};Database={cacheDb}");
        }
        finally
        {
            Npgsql.NpgsqlConnection.ClearAllPools();
            await Sql("postgres", $"drop database if exists {cacheDb} with (force)");
        }
    }
}
