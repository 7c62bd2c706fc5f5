/*
 * Two disposable helpers shared by the tests. Stub starts a stub web app on a loopback port picked
 * by the OS and stops it on dispose. TestDatabase creates a uniquely named PostgreSQL database,
 * runs the repository's schema files into it, answers scalar queries and force-drops it on
 * dispose.
 */
using Microsoft.AspNetCore.Builder;
using Npgsql;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// A stand-in server (stubs/) started on 127.0.0.1 with the given settings.
/// </summary>
public sealed class Stub : IAsyncDisposable
{
    public WebApplication App { get; private init; }
    /// <summary>
    /// Reads back the first bound address, so it is valid only after StartAsync has started the
    /// app.
    /// </summary>
    public string Url => App.Urls.First();

    public static async Task<Stub> StartAsync(Func<string[], WebApplication> create, params string[] settings)
    {
        // Port 0 lets the OS pick a free port, so parallel or leftover servers don't clash.
        var app = create(["--urls", "http://127.0.0.1:0", .. settings]);
        await app.StartAsync();
        return new Stub { App = app };
    }

    public async ValueTask DisposeAsync()
    {
        await App.StopAsync();
        await App.DisposeAsync();
    }
}

/// <summary>
/// A scratch PostgreSQL database (PGHOST/PGUSER/PGPASSWORD, default 127.0.0.1/postgres/postgres) made
/// from schema files of the repository and dropped at the end.
/// </summary>
public sealed class TestDatabase : IAsyncDisposable
{
    /// <summary>
    /// Each part falls back when its variable is unset; no database is named here, since each use
    /// appends its own.
    /// </summary>
    private static readonly string Server = $"Host={Env("PGHOST", "127.0.0.1")};Username={Env("PGUSER", "postgres")};Password={Env("PGPASSWORD", "postgres")}";
    /// <summary>
    /// Format "N" gives 32 hex digits without hyphens, so the name needs no quoting and every
    /// instance gets its own database.
    /// </summary>
    private readonly string m_name = "gz_test_" + Guid.NewGuid().ToString("N");

    public string ConnectionString => $"{Server};Database={m_name}";

    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    public static async Task<TestDatabase> CreateAsync(params string[] schemaFiles)
    {
        var db = new TestDatabase();
        // Runs against the maintenance database postgres, since the new one doesn't exist yet.
        await ExecuteAsync(Server + ";Database=postgres", $"create database {db.m_name}");
        // Files run in the given order, each as one batch, so a later file may use objects from an
        // earlier one.
        foreach (var file in schemaFiles)
            await ExecuteAsync(db.ConnectionString, await File.ReadAllTextAsync(Path.Combine(RepoRoot, file)));
        return db;
    }

    public async Task<object> ScalarAsync(string sql, params NpgsqlParameter[] parameters)
    {
        await using var connection = new NpgsqlConnection(ConnectionString);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        command.Parameters.AddRange(parameters);
        // Returns the first column of the first row; count(*) comes back as a long, hence 1L in
        // the asserts.
        return await command.ExecuteScalarAsync();
    }

    private static async Task ExecuteAsync(string connectionString, string sql)
    {
        await using var connection = new NpgsqlConnection(connectionString);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        await command.ExecuteNonQueryAsync();
    }

    public async ValueTask DisposeAsync()
    {
        // Pooled connections would keep the database open; clearing them together with "with
        // (force)" lets the drop go through.
        NpgsqlConnection.ClearAllPools();
        await ExecuteAsync(Server + ";Database=postgres", $"drop database if exists {m_name} with (force)");
    }

    private static string RepoRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test binaries until a folder holds the solution file; schema paths
            // are relative to that folder.
            while (!File.Exists(Path.Combine(dir.FullName, "Allabex.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
