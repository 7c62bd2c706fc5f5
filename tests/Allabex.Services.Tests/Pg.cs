/*
 * Creates a throwaway PostgreSQL database per instance, optionally loads a SQL file from the sql
 * folder next to the test binaries into it, runs scalar queries against it and drops it on
 * dispose.
 */
using Allabex.DbClient;
using Npgsql;

namespace Allabex.Services.Tests;

/// <summary>A database of its own on the test PostgreSQL (PGHOST, PGUSER, PGPASSWORD; default 127.0.0.1, postgres, postgres), dropped on dispose.</summary>
sealed class Pg : IDisposable
{
    public static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
    public static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
    public static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
    /// <summary>
    /// Twelve lower-case hex characters after a letter prefix give a valid unquoted identifier.
    /// This matters because the name goes into the create and drop statements without quoting.
    /// </summary>
    public readonly string Name = "svc_" + Guid.NewGuid().ToString("N")[..12];

    public Pg(string sqlFile = null)
    {
        // The new database does not exist yet, so the create statement runs through the postgres
        // database.
        Exec("postgres", $"create database {Name}");
        if (sqlFile != null)
            Exec(Name, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sql", sqlFile)));
    }

    /// <summary>
    /// A new object on each read, so callers may change it, for example the server, without
    /// affecting this database.
    /// </summary>
    public ConnectionSettings Settings => new() { DataSourceType = DataSourceTypes.Postgre, Server = Host, DataBase = Name, UserName = User, Password = Password };

    public object Exec(string sql, params NpgsqlParameter[] parameters) => Exec(Name, sql, parameters);

    static object Exec(string db, string sql, params NpgsqlParameter[] parameters)
    {
        // Pooling is off, so no idle connection from these helpers keeps the database in use when
        // it is dropped.
        using var connection = new NpgsqlConnection($"Host={Host};Username={User};Password={Password};Database={db};Pooling=false");
        connection.Open();
        var command = new NpgsqlCommand(sql, connection);
        command.Parameters.AddRange(parameters);
        // Returns the first column of the first row, null when there are no rows and DBNull for an
        // SQL null; a multi-statement script runs as one command.
        return command.ExecuteScalar();
    }

    public void Dispose()
    {
        // Clears pooled connections that other code in the process may hold to this database; with
        // (force) ends any remaining sessions, and if exists lets dispose succeed after the
        // database has already been dropped.
        NpgsqlConnection.ClearAllPools();
        Exec("postgres", $"drop database if exists {Name} with (force)");
    }
}
