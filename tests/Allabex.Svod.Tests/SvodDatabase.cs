/*
 * Gives each test class its own PostgreSQL database. xUnit calls InitializeAsync first, which
 * creates the database through the maintenance database postgres, runs the two setup scripts
 * copied beside the tests, and only then builds the application's DataSource over it. The helper
 * methods run statements and read one column over fresh, unpooled connections. DisposeAsync drops
 * the database and forces off any sessions still connected to it.
 */
using Allabex.Core.Data;
using Allabex.DbClient;
using Npgsql;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// A fresh PostgreSQL database with the settings of objects (045's login.sql and
    /// user_settings.sql) the application's options live in, dropped on dispose.
    /// </summary>
    public sealed class SvodDatabase : IAsyncLifetime
    {
        static readonly string s_host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        static readonly string s_user = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        static readonly string s_password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
        /// <summary>
        /// Unique per fixture: "svod_" plus 32 lower-case hex digits, so the unquoted name used in
        /// create and drop matches what PostgreSQL stores.
        /// </summary>
        readonly string m_name = "svod_" + Guid.NewGuid().ToString("N");

        public DataSource DataSource { get; private set; }

        public async Task InitializeAsync()
        {
            await ExecuteAsync("postgres", $"create database {m_name}");
            foreach (var script in new[] { "login.sql", "user_settings.sql" })
                await ExecuteAsync(m_name, await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, script)));
            DataSource = new DataSource(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = s_host, DataBase = m_name, UserName = s_user, Password = s_password });
        }

        public Task ExecuteAsync(string sql, params NpgsqlParameter[] parameters) => ExecuteAsync(m_name, sql, parameters);

        static async Task ExecuteAsync(string database, string sql, params NpgsqlParameter[] parameters)
        {
            // Pooling is off, so disposing the connection closes the server session instead of
            // leaving it idle in a pool.
            await using var connection = new NpgsqlConnection($"Host={s_host};Username={s_user};Password={s_password};Database={database};Pooling=false");
            await connection.OpenAsync();
            await using var command = new NpgsqlCommand(sql, connection);
            command.Parameters.AddRange(parameters);
            await command.ExecuteNonQueryAsync();
        }

        /// <summary>The first column of the rows of <paramref name="sql"/>, as text.</summary>
        public async Task<List<string>> QueryAsync(string sql)
        {
            await using var connection = new NpgsqlConnection($"Host={s_host};Username={s_user};Password={s_password};Database={m_name};Pooling=false");
            await connection.OpenAsync();
            await using var command = new NpgsqlCommand(sql, connection);
            var values = new List<string>();
            await using var reader = await command.ExecuteReaderAsync();
            while (await reader.ReadAsync())
                values.Add(reader.IsDBNull(0) ? null : reader.GetValue(0).ToString());
            return values;
        }

        /// <summary>
        /// "with (force)" ends other sessions on the database, so the drop does not fail while one
        /// is still open.
        /// </summary>
        public Task DisposeAsync() => ExecuteAsync("postgres", $"drop database if exists {m_name} with (force)");
    }
}
