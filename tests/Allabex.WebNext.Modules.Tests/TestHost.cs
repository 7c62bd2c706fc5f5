/*
 * Builds the web host the module tests run against and the PostgreSQL database they use.
 * TestAppBuilder layers the EOD, task scheduler and Bugzilla services and several Autofac modules
 * on top of the base builder. TestHost.StartAsync builds and starts that host on a free local port
 * and stores an authorized user session in the session storage. It then returns an HttpClient
 * whose cookie names that session. TestDatabase creates a uniquely named database, runs schema
 * files from the repository root into it and drops it on dispose; TestHost copies its settings
 * into the session.
 */
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.WebNext;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.DbClient;
using Allabex.Security.Signing;
using Allabex.Services.Common.Proxy;
using Allabex.WebNext.Crypto.WebSigner;
using Allabex.WebNext.EOD;
using Allabex.WebNext.EOD.Modules;
using Allabex.WebNext.FileArchive;
using Allabex.WebNext.Bugzilla;
using Allabex.WebNext.TaskScheduler;
using Autofac;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Npgsql;

// The hosts keep process-wide state (web root, application context, EOD folder, settings), as a
// host process does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// The web host as 041's WebNextAppBuilder joins the modules (AddEod, AddTaskScheduler, AddBugzilla, DocumentProviderModule, WebEodModule, FileArchiveModule,
/// the signing service and provider), with the registrations of the old host's start (its session
/// accessor, the signing and settings adapters).
/// </summary>
public class TestAppBuilder : WebAppBuilder
{
    /// <summary>Services a test puts in place of the host's (e.g. the attachments storage); null: none.</summary>
    public static Action<IServiceCollection> Services { get; set; }

    protected override void ConfigureServices(IServiceCollection services, ConfigurationManager configuration)
    {
        // The base registrations come first, so the module registrations that follow are added
        // after the host's own.
        base.ConfigureServices(services, configuration);
        services.AddEod(configuration);
        services.AddTaskScheduler(configuration);
        services.AddBugzilla(configuration);
        // The second-generation IUserSessionAccessor is built per request scope from the host's
        // own accessor.
        services.AddScoped<Allabex.WebNext.Core.IUserSessionAccessor, OldSessionAccessor>();
        // Invoked last, so a test's registration of a service already present comes after the
        // host's and is the one Microsoft DI resolves for a single service; null changes nothing.
        Services?.Invoke(services);
    }

    protected override void ConfigureContainer(HostBuilderContext context, ContainerBuilder builder)
    {
        base.ConfigureContainer(context, builder);
        builder.RegisterType<SettingsAdapter>();
        builder.RegisterType<SignAdapter>();
        builder.RegisterType<LocalDomainProxy>().As<IDomainProxy>();
        builder.Register(_ => new ProxyProvider(null));
        builder.RegisterType<CryptoProDssService>().AsSelf().SingleInstance();
        builder.RegisterType<SignDataProviderCore>().As<ISignDataProvider>();
        builder.RegisterModule(new WebEodModule(AppEnvironment));
        builder.RegisterModule<Allabex.Core.WebNext.AutofacModules.DocumentProviderModule>();
        builder.RegisterModule<FileArchiveModule>();
    }
}

/// <summary>
/// The old generation's session accessor over the session of the request.
/// </summary>
public class OldSessionAccessor : Allabex.WebNext.Core.IUserSessionAccessor
{
    /// <summary>
    /// Copies the request's HttpContext and, when a session exists, maps its fields onto the other
    /// UserSession type (Authorized becomes IsAuthorized). With no session, UserSession stays null
    /// and SourceDocument is never set here.
    /// </summary>
    public OldSessionAccessor(IUserSessionAccessor accessor)
    {
        HttpContext = accessor.HttpContext;
        var session = accessor.UserSession;
        if (session != null)
            UserSession = new Allabex.WebNext.Core.UserSession { ClientId = session.ClientId, Id = session.Id, Name = session.Name, IsAuthorized = session.Authorized, ConnectionSettings = session.ConnectionSettings };
    }

    public Allabex.WebNext.Core.UserSession UserSession { get; set; }
    public Microsoft.AspNetCore.Http.HttpContext HttpContext { get; set; }
    public string SourceDocument { get; set; }
}

/// <summary>
/// A started host on 127.0.0.1 and a client signed in to a session of user "ivanov" (id 7) on the database.
/// </summary>
public sealed class TestHost : IAsyncDisposable
{
    public WebApplication App { get; }
    public HttpClient Client { get; }
    public UserSession Session { get; private init; }

    private TestHost(WebApplication app, HttpClient client) { App = app; Client = client; }

    public static async Task<TestHost> StartAsync(TestDatabase db, params string[] settings)
    {
        // Port 0 lets the OS pick a free port, known only from app.Urls after StartAsync, so the
        // client is made afterwards. Caller settings follow the fixed ones, and for a repeated key
        // the later command-line value wins.
        var app = BaseWebAppBuilder.CreateBuilder<TestAppBuilder>(["--urls", "http://127.0.0.1:0", "--SystemSettings:IsSignalRConnectionType=false", .. settings]).Build();
        await app.StartAsync();
        var client = new HttpClient { BaseAddress = new Uri(app.Urls.First()) };
        var clientId = Guid.NewGuid().ToString();
        // User "ivanov", id 7, is marked authorized; when db is null, as in the voucher tests,
        // ConnectionSettings and DataSource are both null.
        var session = new UserSession { Id = 7, ClientId = clientId, Name = "ivanov", Authorized = true, ConnectionSettings = db?.Settings, DataSource = db == null ? null : new DataSource(db.Settings) };
        // A fresh client id per host keeps each client mapped to its own stored session.
        app.Services.GetRequiredService<IUserSessionStorage>().PutOrUpdate(clientId, session);
        var scheme = CookieAuthenticationDefaults.AuthenticationScheme;
        var cookie = app.Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(scheme);
        // The ticket carries only the client-id claim, the same key under which the session was
        // just stored.
        var principal = new ClaimsPrincipal(new ClaimsIdentity([new Claim(UserSessionAccessor.CLIENT_ID_CLAIM, clientId)], scheme));
        // The cookie is protected with the scheme's own name and TicketDataFormat, so the host
        // reads it like one issued at sign-in. As a default header, it goes with every request
        // this client sends.
        client.DefaultRequestHeaders.Add("Cookie", $"{cookie.Cookie.Name}={cookie.TicketDataFormat.Protect(new AuthenticationTicket(principal, scheme))}");
        return new TestHost(app, client) { Session = session };
    }

    public async Task<string> PostAsync(string path, string json)
    {
        // A failing status does not throw; the body comes back as is, so tests that check status
        // use Client.
        var response = await Client.PostAsync(path, new StringContent(json, Encoding.UTF8, "application/json"));
        return await response.Content.ReadAsStringAsync();
    }

    public async ValueTask DisposeAsync()
    {
        // The client is disposed first, then the app is stopped before it is disposed.
        Client.Dispose();
        await App.StopAsync();
        await App.DisposeAsync();
    }
}

/// <summary>
/// A scratch PostgreSQL database (PGHOST/PGUSER/PGPASSWORD, default 127.0.0.1/postgres/postgres),
/// made from schema files of the repository and dropped at the end.
/// </summary>
public sealed class TestDatabase : IAsyncDisposable
{
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
    /// <summary>
    /// Each value falls back when its variable is unset. Static initializers run in textual order,
    /// so these three are set before Server is built from them.
    /// </summary>
    private static readonly string Host = Env("PGHOST", "127.0.0.1"), User = Env("PGUSER", "postgres"), Password = Env("PGPASSWORD", "postgres");
    private static readonly string Server = $"Host={Host};Username={User};Password={Password}";
    /// <summary>
    /// The "N" format gives 32 hex digits without hyphens, making a name unique per instance and
    /// usable unquoted in the create and drop statements.
    /// </summary>
    private readonly string m_name = "webnext_modules_" + Guid.NewGuid().ToString("N");

    /// <summary>
    /// A new ConnectionSettings object on every read.
    /// </summary>
    public ConnectionSettings Settings => new() { DataSourceType = DataSourceTypes.PostgreSql, Server = Host, DataBase = m_name, UserName = User, Password = Password };

    public static async Task<TestDatabase> CreateAsync(params string[] schemaFiles)
    {
        var db = new TestDatabase();
        // Issued through the postgres maintenance database, since the new database cannot be
        // connected to before it exists.
        await ExecuteAsync(Server + ";Database=postgres", $"create database {db.m_name}");
        // Runs in the given order, each file as one command, with paths relative to RepoRoot; with
        // no files, the database stays empty.
        foreach (var file in schemaFiles)
            await db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(RepoRoot, file)));
        return db;
    }

    public Task ExecuteAsync(string sql, params NpgsqlParameter[] parameters) => ExecuteAsync($"{Server};Database={m_name}", sql, parameters);

    /// <summary>
    /// Opens its own connection and returns the first column of the first row.
    /// </summary>
    public async Task<object> ScalarAsync(string sql)
    {
        await using var connection = new NpgsqlConnection($"{Server};Database={m_name}");
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        return await command.ExecuteScalarAsync();
    }

    private static async Task ExecuteAsync(string connectionString, string sql, params NpgsqlParameter[] parameters)
    {
        await using var connection = new NpgsqlConnection(connectionString);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        command.Parameters.AddRange(parameters);
        await command.ExecuteNonQueryAsync();
    }

    public async ValueTask DisposeAsync()
    {
        // Pooled connections would keep sessions open on the database; clearing them, and "with
        // (force)" ending any still connected, lets the drop go through.
        NpgsqlConnection.ClearAllPools();
        await ExecuteAsync(Server + ";Database=postgres", $"drop database if exists {m_name} with (force)");
    }

    public static string RepoRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test binaries' folder to the first folder holding Allabex.sln.
            while (!File.Exists(Path.Combine(dir.FullName, "Allabex.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
