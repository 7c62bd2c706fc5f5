/*
 * Builds the test fixtures: a web host on WebAppBuilder with the SCIM connector and two more
 * service modules added, a client that already carries a session cookie, and a scratch PostgreSQL
 * database built from schema files. StartAsync stores a session first and then sends a cookie
 * whose ticket names that session's client id, so cookie authentication resolves each request to
 * it. Tests create the database before the host, pass its connection string as a setting, and
 * release both through await using.
 */
using System.Net.Http.Headers;
using System.Security.Claims;
using Allabex.Authorization.Policies;
using Allabex.Core.WebNext;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Scim.Connector.Authorization;
using Allabex.Scim.Service.Autofac;
using Allabex.WebNext.Bugzilla;
using Allabex.WebNext.ChatbotCore;
using Autofac;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Npgsql;

// Each host sets the process-wide ApplicationContext.Current, Serilog's Log.Logger and BaseServiceContext.WebRootPath.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.WebNext.Tests;

/// <summary>
/// The web host as 041's WebNextAppBuilder joins the modules under test.
/// </summary>
public class TestAppBuilder : WebAppBuilder
{
    protected override void ConfigureServices(IServiceCollection services, ConfigurationManager configuration)
    {
        base.ConfigureServices(services, configuration);
        services.AddBugzilla(configuration);
        services.AddChatbot(configuration);
    }

    protected override void ConfigureContainer(HostBuilderContext context, ContainerBuilder builder)
    {
        base.ConfigureContainer(context, builder);
        builder.RegisterModule(new ScimServiceModule(context.Configuration));
        // The policy is registered as IAuthorizationPolicy under the key "scim", so a keyed lookup
        // with that name yields it.
        builder.RegisterType<ScimScopeAuthorizationPolicy>().Keyed<IAuthorizationPolicy>("scim");
    }
}

/// <summary>
/// A started host on 127.0.0.1 and a client signed in to a session of user "ivanov".
/// </summary>
public sealed class TestHost : IAsyncDisposable
{
    public WebApplication App { get; }
    public HttpClient Client { get; }

    private TestHost(WebApplication app, HttpClient client) { App = app; Client = client; }

    public static async Task<TestHost> StartAsync(params string[] settings)
    {
        // Port 0 lets the OS pick a free port, and the caller's settings follow --urls as further
        // command-line arguments.
        var app = BaseWebAppBuilder.CreateBuilder<TestAppBuilder>(["--urls", "http://127.0.0.1:0", .. settings]).Build();
        await app.StartAsync();
        // Once the host has started, Urls holds the address actually bound, including the chosen
        // port, so the client can only be built after StartAsync.
        var client = new HttpClient { BaseAddress = new Uri(app.Urls.First()) };

        var clientId = Guid.NewGuid().ToString();
        // The session goes into storage under a fresh client id before the cookie is made, so the
        // cookie's claim points at an existing authorized session.
        app.Services.GetRequiredService<IUserSessionStorage>().PutOrUpdate(clientId,
            new UserSession { Id = 7, ClientId = clientId, Name = "ivanov", Authorized = true });
        var scheme = CookieAuthenticationDefaults.AuthenticationScheme;
        var cookie = app.Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(scheme);
        var principal = new ClaimsPrincipal(new ClaimsIdentity([new Claim(UserSessionAccessor.CLIENT_ID_CLAIM, clientId)], scheme));
        // The ticket is protected with the cookie handler's own TicketDataFormat and sent under
        // its cookie name, so the handler reads it as a ticket it issued itself.
        client.DefaultRequestHeaders.Add("Cookie", $"{cookie.Cookie.Name}={cookie.TicketDataFormat.Protect(new AuthenticationTicket(principal, scheme))}");
        return new TestHost(app, client);
    }

    public async ValueTask DisposeAsync()
    {
        Client.Dispose();
        await App.StopAsync();
        await App.DisposeAsync();
    }
}

/// <summary>
/// A scratch PostgreSQL database (PGHOST/PGUSER/PGPASSWORD, default 127.0.0.1/postgres/postgres as
/// .ci/run sets up), made from the given schema files of the repository and dropped at the end.
/// </summary>
public sealed class TestDatabase : IAsyncDisposable
{
    /// <summary>
    /// PGHOST, PGUSER and PGPASSWORD each fall back to their default when unset. The string names
    /// no database, so callers append one.
    /// </summary>
    private static readonly string Server = $"Host={Env("PGHOST", "127.0.0.1")};Username={Env("PGUSER", "postgres")};Password={Env("PGPASSWORD", "postgres")}";
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
    /// <summary>
    /// An N-format GUID is 32 lowercase hex digits, making a 45-character name that is valid
    /// unquoted in create and drop and within PostgreSQL's 63-byte identifier limit.
    /// </summary>
    private readonly string m_name = "webnext_test_" + Guid.NewGuid().ToString("N");

    public string ConnectionString => $"{Server};Database={m_name}";

    public static async Task<TestDatabase> CreateAsync(params string[] schemaFiles)
    {
        var db = new TestDatabase();
        // The new database cannot be connected to yet, so it is created through the postgres
        // maintenance database.
        await db.ExecuteAsync(Server + ";Database=postgres", $"create database {db.m_name}");
        // Schema files run in the given order, each sent as one command text, with paths taken
        // from the repository root.
        foreach (var file in schemaFiles)
            await db.ExecuteAsync(db.ConnectionString, await File.ReadAllTextAsync(Path.Combine(RepoRoot, file)));
        return db;
    }

    public Task ExecuteAsync(string sql) => ExecuteAsync(ConnectionString, sql);

    private async Task ExecuteAsync(string connectionString, string sql)
    {
        await using var connection = new NpgsqlConnection(connectionString);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        await command.ExecuteNonQueryAsync();
    }

    public async ValueTask DisposeAsync()
    {
        // Pooled connections to the scratch database are cleared first, and with (force) ends any
        // still open, so the drop is not blocked.
        NpgsqlConnection.ClearAllPools();
        await ExecuteAsync(Server + ";Database=postgres", $"drop database if exists {m_name} with (force)");
    }

    private static string RepoRoot
    {
        get
        {
            // Walks up from the test output directory to the nearest folder that holds
            // Allabex.sln.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Allabex.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}

public static class HttpExtensions
{
    public static void UseBasic(this HttpClient client, string user, string password) =>
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
            Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes($"{user}:{password}")));
}
