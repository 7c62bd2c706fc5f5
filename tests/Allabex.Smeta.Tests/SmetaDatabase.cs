/*
 * Creates one PostgreSQL database per fixture instance under a random name, loads objects.sql and
 * then smeta.sql from the test output directory, and builds an AdapterContext on it for the
 * adapters under test. The database is dropped with force when the fixture is disposed. Host, user
 * and password come from PGHOST, PGUSER and PGPASSWORD, with local defaults. ExecuteAsync and
 * ScalarAsync each open their own unpooled connection per call.
 */
using Xunit;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Npgsql;

namespace Allabex.Smeta.Tests;

/// <summary>
/// A fresh PostgreSQL database with the part's schema (sql/smeta.sql), dropped on dispose.
/// </summary>
public sealed class SmetaDatabase : IAsyncLifetime
{
    private static readonly string s_host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
    private static readonly string s_user = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
    private static readonly string s_password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens. The name is therefore a plain unquoted
    /// identifier, different for each fixture, and can be spliced into create and drop.
    /// </summary>
    private readonly string m_name = "smeta_" + Guid.NewGuid().ToString("N");

    public AdapterContext Context { get; private set; }

    public async Task InitializeAsync()
    {
        // The create statement runs in the "postgres" maintenance database because the test
        // database does not exist yet.
        await ExecuteAsync("postgres", $"create database {m_name}");
        await ExecuteAsync(m_name, await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "objects.sql")));
        await ExecuteAsync(m_name, await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "smeta.sql")));
        // The adapters reach the test database through these settings rather than through the
        // Npgsql connection strings used by the helpers below.
        var settings = new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = s_host, DataBase = m_name, UserName = s_user, Password = s_password };
        Context = new AdapterContext(new DataSource(settings), new DbAccessProvider());
    }

    public Task ExecuteAsync(string sql) => ExecuteAsync(m_name, sql);

    public async Task<object> ScalarAsync(string sql)
    {
        // Pooling is off so that no idle connection to the test database stays open after the
        // call.
        await using var connection = new NpgsqlConnection($"Host={s_host};Username={s_user};Password={s_password};Database={m_name};Pooling=false");
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        return await command.ExecuteScalarAsync();
    }

    private static async Task ExecuteAsync(string database, string sql)
    {
        await using var connection = new NpgsqlConnection($"Host={s_host};Username={s_user};Password={s_password};Database={database};Pooling=false");
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        await command.ExecuteNonQueryAsync();
    }

    /// <summary>
    /// The force option ends any sessions still attached, such as those opened through the
    /// AdapterContext, so the drop does not wait on them.
    /// </summary>
    public Task DisposeAsync() => ExecuteAsync("postgres", $"drop database if exists {m_name} with (force)");
}
