/*
 * Gives each test its own temporary data folder and platform settings, and builds a container the
 * way the host does for session storage. The constructor sets the process-wide ApplicationDataPath
 * and CustomSettings config, which is why tests in this assembly do not run in parallel.
 * BuildContainer then reads those statics when it creates SqlCacheSettings.
 * TestUserSessionAccessor serves one session through two accessor interfaces. ScratchPostgres
 * creates a uniquely named PostgreSQL database for a test and drops it on disposal.
 */
using Allabex.Core.Configuration;
using Allabex.DbClient;
using Allabex.DbClient.Caching;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.ServiceModuleRegistration;
using Autofac;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Npgsql;
using System.Security.Claims;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// The platform settings and a temporary application data folder for one test; the container is
/// built the way the host builds it for the session storage (SessionStorageModule with the SQL
/// cache settings, the database access and logging it needs).
/// </summary>
public sealed class TestEnvironment : IDisposable
{
    /// <summary>
    /// Default SQL cache setting for tests: SQLite with a relative data source under the cache
    /// folder.
    /// </summary>
    public const string SqliteCache = "DataSourceType=SQLite;Data Source=cache/cache.db3";

    /// <summary>
    /// A new GUID per instance keeps tests from sharing a folder.
    /// </summary>
    public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "webnext_core_" + Guid.NewGuid().ToString("N"));

    public TestEnvironment(string sessionStorage = "sql", string sqlCache = SqliteCache, string noSqlCache = null)
    {
        // The cache folder is created up front because the SQLite cache files are written into it.
        Directory.CreateDirectory(Path.Combine(DataPath, "cache"));
        PathProvider.ApplicationDataPath = DataPath;
        CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection
        {
            SqlCache = sqlCache,
            NoSqlCache = noSqlCache,
            SessionStorage = sessionStorage,
            SessionExpiration = "ExpirationMode=Default, ExpirationTimeout=3600"
        };
        // Only SessionStorage and NoSqlCache reach the module through IConfiguration; the SQL
        // cache is read from CustomSettings.
        Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["SystemSettings:SessionStorage"] = sessionStorage,
            ["SystemSettings:NoSqlCache"] = noSqlCache
        }).Build();
    }

    public IConfiguration Configuration { get; }

    public IContainer BuildContainer(Action<ContainerBuilder> register = null)
    {
        var builder = new ContainerBuilder();
        builder.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance);
        builder.RegisterType<DbAccessProvider>().SingleInstance();
        // Reads CustomSettings.Config when first resolved, so it sees the SQL cache set by this
        // environment's constructor.
        builder.Register(c => new SqlCacheSettings(c.Resolve<DbAccessProvider>(), CustomSettings.Config.SqlCache)).SingleInstance();
        builder.RegisterModule(new SessionStorageModule(Configuration));
        // Added last, so a test's registrations override the defaults.
        register?.Invoke(builder);
        return builder.Build();
    }

    public void Dispose()
    {
        // Pooled SQLite connections keep the cache files open, so the pools are cleared before the
        // folder is deleted.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(DataPath, true);
    }
}

/// <summary>
/// Session of the request as the web host's accessor gives it (to the web core's callers too).
/// </summary>
public class TestUserSessionAccessor : IUserSessionAccessor, Allabex.Core.WebNext.Models.Core.IUserSessionAccessor
{
    public UserSession UserSession { get; set; }

    Allabex.Core.WebNext.Models.Core.UserSession Allabex.Core.WebNext.Models.Core.IUserSessionAccessor.UserSession
    {
        get => UserSession;
        // The setter casts, so a session of the core type that is not this UserSession throws
        // InvalidCastException.
        set => UserSession = (UserSession)value;
    }

    public HttpContext HttpContext { get; set; }
    public string SourceDocument { get; set; }

    /// <summary>
    /// The identity has an authentication type, so it counts as authenticated, with the client id
    /// carried as a "clientId" claim.
    /// </summary>
    public static HttpContext SignedIn(string clientId) =>
        new DefaultHttpContext { User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("clientId", clientId) }, "test")) };
}

/// <summary>
/// A scratch PostgreSQL database (PGHOST/PGUSER/PGPASSWORD, default 127.0.0.1/postgres/postgres as
/// .ci/run sets up), dropped at the end.
/// </summary>
public sealed class ScratchPostgres : IAsyncDisposable
{
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
    /// <summary>
    /// Environment variables override the local defaults. Built once per process and shared by
    /// every scratch database.
    /// </summary>
    private static readonly string Server = $"Host={Env("PGHOST", "127.0.0.1")};Username={Env("PGUSER", "postgres")};Password={Env("PGPASSWORD", "postgres")}";
    /// <summary>
    /// The GUID in "N" form has no hyphens, so the name works unquoted in the create and drop
    /// statements.
    /// </summary>
    public string Name { get; } = "webnext_core_test_" + Guid.NewGuid().ToString("N");
    public string SqlCache => $"DataSourceType=PostgreSQL;{Server};Database={Name}";

    public static async Task<ScratchPostgres> CreateAsync()
    {
        var db = new ScratchPostgres();
        // Run against the "postgres" database, because the scratch database does not exist yet.
        await ExecuteAsync($"create database {db.Name}");
        return db;
    }

    public string ConnectionString => $"{Server};Database={Name}";

    /// <summary>
    /// Runs the script in the scratch database.
    /// </summary>
    public Task RunAsync(string sql, params NpgsqlParameter[] parameters) => ExecuteAsync(sql, Name, parameters);

    private static async Task ExecuteAsync(string sql, string database = "postgres", params NpgsqlParameter[] parameters)
    {
        await using var connection = new NpgsqlConnection(Server + ";Database=" + database);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        // The parameters let a script take values without putting them into the SQL text.
        command.Parameters.AddRange(parameters);
        await command.ExecuteNonQueryAsync();
    }

    public async ValueTask DisposeAsync()
    {
        // Pooled connections to the scratch database are released first, and "with (force)" drops
        // it even if sessions remain.
        NpgsqlConnection.ClearAllPools();
        await ExecuteAsync($"drop database if exists {Name} with (force)");
    }
}
