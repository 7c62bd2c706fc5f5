using System.Security.Claims;
using Allabex.Core.WebNext;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.GarKs.Connector.Extender;
using Allabex.IdentityModel.Jwt;
using Allabex.Poib.Connector;
using Allabex.Services.Common.Models;
using Allabex.WebNext.ChatBot.Extender;
using Allabex.WebNext.GZ.HostedService;
using Allabex.WebNext.GZ.Service.DocValidationService;
using Allabex.WebNext.GZ.Service.Long;
using Allabex.WebNext.GZ.Service.RtsZmo;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.Options;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The web host as 049's TorgiWebAppBuilder (Program.cs) joins the parts now in the build: its
/// ConfigureServices and AddMiddlewares over the web core.
/// </summary>
public class GzTestAppBuilder : WebAppBuilder
{
    protected override void ConfigureServices(IServiceCollection services, ConfigurationManager configuration)
    {
        base.ConfigureServices(services, configuration);
        if (configuration.PoibEnabled())
        {
            services.AddPoib(configuration);
            // What the host's database connection and 041's JwtGeneratorsModule give POIB sign-in.
            services.AddSingleton<Func<string, SqlClientSettings>>(_ => new SqlClientSettings(
                new NpgsqlDbAccess().BuildConnectionSettings(configuration["ConnectionStrings:Db"])));
            services.AddSingleton<IDbmsJwtGenerator, LoginJwtGenerator>();
        }

        DocValidationStartup.ConfigureServices(services, configuration);
        services.AddHttpGarKsServiceClient(configuration);
        services.AddHttpGarServiceClient(configuration);
        services.AddHttpChatBotServiceClient(configuration);

        var rtsZmoServiceSettingsSection = configuration.GetSection(RtsZmoServiceSettings.NAME);
        if (rtsZmoServiceSettingsSection.Exists())
            services.Configure<RtsZmoServiceSettings>(rtsZmoServiceSettingsSection);
        services.AddScoped<RtsZmoService>();
        services.AddSingleton<LongService>();
        services.AddSingleton<FileCleanupService>();
        services.AddHostedService(sp => sp.GetRequiredService<FileCleanupService>());
    }

    protected override void AddMiddlewares(IApplicationBuilder app)
    {
        base.AddMiddlewares(app);
        if (app is WebApplication webApplication && webApplication.Configuration.PoibEnabled())
            app.UsePoib(new Poib.Connector.Configuration.PoibOptions
            {
                Authorization = new Poib.Connector.Authentication.PoibAuthorizationData { AuthenticationSchemes = "Poib", Policy = "API_MIXED" },
            });
    }
}

/// <summary>
/// Issues an access token for the login (as a database login token generator does).
/// </summary>
public class LoginJwtGenerator : DbmsJwtGenerator
{
    public override Task<TokenResponseModel> GetTokenAsync(string userName, string password, string profile = null, int? dataSourceType = null,
        string server = null, string database = null, string scope = null, CancellationToken cancellationToken = default) =>
        Task.FromResult(new TokenResponseModel("token-" + userName, null, null));

    public override Task<TokenResponseModel> GetDelegationTokenAsync(string subjectToken, string scope, CancellationToken cancellationToken) =>
        throw new NotSupportedException();
}

/// <summary>
/// The host started on 127.0.0.1 with the given settings, and a client of it.
/// </summary>
public sealed class GzHost : IAsyncDisposable
{
    public WebApplication App { get; private init; }
    public HttpClient Client { get; private init; }

    public static async Task<GzHost> StartAsync(params string[] settings)
    {
        var app = BaseWebAppBuilder.CreateBuilder<GzTestAppBuilder>(["--urls", "http://127.0.0.1:0", .. settings]).Build();
        await app.StartAsync();
        return new GzHost { App = app, Client = new HttpClient { BaseAddress = new Uri(app.Urls.First()) } };
    }

    /// <summary>
    /// Signs the client in to a session of user "ivanov" (as the web core's sign-in leaves it).
    /// </summary>
    public string SignIn()
    {
        var clientId = Guid.NewGuid().ToString();
        App.Services.GetRequiredService<IUserSessionStorage>().PutOrUpdate(clientId,
            new UserSession { Id = 7, ClientId = clientId, Name = "ivanov", Authorized = true });
        var scheme = CookieAuthenticationDefaults.AuthenticationScheme;
        var cookie = App.Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(scheme);
        var principal = new ClaimsPrincipal(new ClaimsIdentity([new Claim(UserSessionAccessor.CLIENT_ID_CLAIM, clientId)], scheme));
        Client.DefaultRequestHeaders.Add("Cookie", $"{cookie.Cookie.Name}={cookie.TicketDataFormat.Protect(new AuthenticationTicket(principal, scheme))}");
        return clientId;
    }

    public async ValueTask DisposeAsync()
    {
        Client.Dispose();
        await App.StopAsync();
        await App.DisposeAsync();
    }
}

/// <summary>
/// A stand-in server (stubs/) started on 127.0.0.1 with the given settings.
/// </summary>
public sealed class Stub : IAsyncDisposable
{
    public WebApplication App { get; private init; }
    public string Url => App.Urls.First();

    public static async Task<Stub> StartAsync(Func<string[], WebApplication> create, params string[] settings)
    {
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
    private static readonly string Server = $"Host={Env("PGHOST", "127.0.0.1")};Username={Env("PGUSER", "postgres")};Password={Env("PGPASSWORD", "postgres")}";
    private readonly string m_name = "gz_test_" + Guid.NewGuid().ToString("N");

    public string ConnectionString => $"{Server};Database={m_name}";

    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    public static async Task<TestDatabase> CreateAsync(params string[] schemaFiles)
    {
        var db = new TestDatabase();
        await ExecuteAsync(Server + ";Database=postgres", $"create database {db.m_name}");
        foreach (var file in schemaFiles)
            await ExecuteAsync(db.ConnectionString, await File.ReadAllTextAsync(Path.Combine(RepoRoot, file)));
        return db;
    }

    public async Task<object> ScalarAsync(string sql)
    {
        await using var connection = new NpgsqlConnection(ConnectionString);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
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
        NpgsqlConnection.ClearAllPools();
        await ExecuteAsync(Server + ";Database=postgres", $"drop database if exists {m_name} with (force)");
    }

    private static string RepoRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Allabex.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
