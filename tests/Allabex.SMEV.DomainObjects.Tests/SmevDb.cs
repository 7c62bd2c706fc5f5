/*
 * Creates a uniquely named PostgreSQL database for each instance, loads the schema script copied
 * beside the test binaries, runs single SQL batches against any database on the same server
 * through Run, and drops the database on Dispose. Tests build their adapters from Settings, so
 * each test class instance starts from an empty schema of its own.
 */
using Allabex.DbClient;
using Npgsql;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// A fresh PostgreSQL database with the SMEV schema (009_Allabex/sql/smev.sql), dropped on
/// dispose. Server and login come from PGHOST, PGUSER, PGPASSWORD (default 127.0.0.1, postgres,
/// postgres).
/// </summary>
public sealed class SmevDb : IDisposable
{
    public SmevDb()
    {
        Settings = new ConnectionSettings
        {
            DataSourceType = DataSourceTypes.PostgreSql,
            Server = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1",
            UserName = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres",
            Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres",
            DataBase = "smev_test_" + Guid.NewGuid().ToString("N")[..12]
        };
        Run("postgres", $"create database {Settings.DataBase}");
        var schema = Path.Combine(AppContext.BaseDirectory, "smev.sql");
        Run(Settings.DataBase, File.ReadAllText(schema));
    }

    public ConnectionSettings Settings { get; }

    public object? Run(string database, string sql, params NpgsqlParameter[] parameters)
    {
        using var connection = new NpgsqlConnection(
            $"Host={Settings.Server};Username={Settings.UserName};Password={Settings.Password};Database={database};Pooling=false");
        connection.Open();
        var command = new NpgsqlCommand(sql, connection);
        command.Parameters.AddRange(parameters);
        return command.ExecuteScalar();
    }

    public void Dispose()
    {
        // Connections the code under test opened may still sit in Npgsql pools. Clearing them
        // first, together with "with (force)", lets the drop go through.
        NpgsqlConnection.ClearAllPools();
        Run("postgres", $"drop database if exists {Settings.DataBase} with (force)");
    }
}
