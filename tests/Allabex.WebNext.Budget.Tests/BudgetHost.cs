/*
 * Runs the real program against a scratch PostgreSQL database for the budget tests. StartAsync
 * first creates the database, then runs the registry and budget scripts from the repository and
 * the seed rows. It then starts the web host on a free local port and stores a signed-in session.
 * Every request sends a cookie carrying that session's client id. PostAsync and PostJsonAsync talk
 * to the host, while ExecuteAsync and ScalarAsync go to the database directly. DisposeAsync stops
 * the host, clears pooled connections and drops the database.
 */
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.WebNext;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.DbClient;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using Npgsql;

// Each host sets the process-wide ApplicationContext.Current, Serilog's Log.Logger and BaseServiceContext.WebRootPath.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// A scratch PostgreSQL database (PGHOST/PGUSER/PGPASSWORD, default 127.0.0.1/postgres/postgres) with
/// the object registry, the budget schema and the seed rows, and the program's host (049's TorgiWebAppBuilder,
/// which registers BudgetModule and WebBudgetModule) on 127.0.0.1 with a client signed in as user 7 ("ivanov")
/// on it. Everything is dropped at the end.
/// </summary>
public sealed class BudgetHost : IAsyncDisposable
{
    /// <summary>
    /// An environment variable, when set, replaces the fallback.
    /// </summary>
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
    /// <summary>
    /// The string has no database; each use appends one.
    /// </summary>
    private static readonly string Server = $"Host={Env("PGHOST", "127.0.0.1")};Username={Env("PGUSER", "postgres")};Password={Env("PGPASSWORD", "postgres")}";

    /// <summary>
    /// Seeds user 7 in group 1, budget 2 under budget 1, accounts 10 and 11, correspondent 20 and
    /// document 30. The test files rely on these ids.
    /// </summary>
    private const string Seed = """
        insert into dbo.users (link, link_up, name, is_group) values (1, null, 'Бухгалтерия', true), (7, 1, 'ivanov', false), (8, 1, 'petrov', false);
        insert into budget.budgets (link, link_up, code, name) values (1, null, '01', 'Город'), (2, 1, '0101', 'Район');
        insert into budget.accounts (link, budget_link, account, name, handler) values (10, 1, '03001', 'Счет города', 'ivanov'), (11, 2, '03002', 'Счет района', null);
        insert into budget.corrs (link, name, inn) values (20, 'ООО Ромашка', '7701000001');
        insert into budget.documents (link, obj_code, doc_number, doc_date, amount, payer, payee, note, okato)
            values (30, 'DOCUMENTS_PAY', '1', '2024-03-01', 100, 'Город', 'ООО Ромашка', 'Оплата по счету 12 от 01.03.2024', '45000000000');
        """;

    /// <summary>
    /// A GUID without dashes keeps the name a valid unquoted identifier and unique, so hosts never
    /// share a database.
    /// </summary>
    private readonly string m_name = "budget_test_" + Guid.NewGuid().ToString("N");

    public WebApplication App { get; private set; }
    public HttpClient Client { get; private set; }
    public UserSession Session { get; private set; }

    public static async Task<BudgetHost> StartAsync(bool isAdmin = true)
    {
        var host = new BudgetHost();
        // The new database is created through the postgres database, since it does not exist yet.
        await ExecuteAsync(Server + ";Database=postgres", $"create database {host.m_name}");
        // The schema scripts must run before the seed, which inserts into their tables.
        foreach (var file in new[] { "087_AllabexCore/sql/objects.sql", "042_AllabexWebNextBudget/sql/budget.sql" })
            await host.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(RepoRoot, file)));
        await host.ExecuteAsync(Seed);

        // Port 0 lets the system choose a free port; App.Urls then holds the bound address.
        host.App = BaseWebAppBuilder.CreateBuilder<Allabex.WebNext.GZ.TorgiWebAppBuilder>(["--urls", "http://127.0.0.1:0"]).Build();
        await host.App.StartAsync();
        host.Client = new HttpClient { BaseAddress = new Uri(host.App.Urls.First()) };

        var settings = new NpgsqlDbAccess().BuildConnectionSettings($"{Server};Database={host.m_name}");
        // The connection settings carry user 7, matching the seeded user.
        settings.UserId = 7;
        var clientId = Guid.NewGuid().ToString();
        host.Session = new UserSession { Id = 7, ClientId = clientId, Name = "ivanov", Authorized = true, IsAdmin = isAdmin, ConnectionSettings = settings, DataSource = new DataSource(settings) };
        // The session is stored before any request, so the cookie's client id resolves to it.
        host.App.Services.GetRequiredService<IUserSessionStorage>().PutOrUpdate(clientId, host.Session);
        var scheme = CookieAuthenticationDefaults.AuthenticationScheme;
        var cookie = host.App.Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(scheme);
        var principal = new ClaimsPrincipal(new ClaimsIdentity([new Claim(UserSessionAccessor.CLIENT_ID_CLAIM, clientId)], scheme));
        // The ticket is protected with the host's own cookie options, so the app reads it back as
        // a cookie-scheme principal holding the client id claim.
        host.Client.DefaultRequestHeaders.Add("Cookie", $"{cookie.Cookie.Name}={cookie.TicketDataFormat.Protect(new AuthenticationTicket(principal, scheme))}");
        return host;
    }

    /// <summary>
    /// Posts the JSON body (none when null) and returns the status and the answer's text.
    /// </summary>
    public async Task<(int Status, string Text)> PostAsync(string path, object body = null)
    {
        // A string body is sent as it is; any other object is serialized with Newtonsoft.Json.
        var content = body == null ? null : new StringContent(body as string ?? Newtonsoft.Json.JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        var response = await Client.PostAsync(path, content);
        return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Posts and reads the answer (status 200 expected) as JSON.
    /// </summary>
    public async Task<JToken> PostJsonAsync(string path, object body = null)
    {
        var (status, text) = await PostAsync(path, body);
        // On failure the message carries the path, status and answer text.
        Assert.True(status == 200, $"{path}: {status} {text}");
        return JToken.Parse(text);
    }

    /// <summary>
    /// Runs the SQL against this host's own database.
    /// </summary>
    public Task ExecuteAsync(string sql) => ExecuteAsync($"{Server};Database={m_name}", sql);

    public async Task<object> ScalarAsync(string sql)
    {
        await using var connection = new NpgsqlConnection($"{Server};Database={m_name}");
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
        Client?.Dispose();
        if (App != null)
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }
        // Pooled connections would keep the scratch database open. "with (force)" also ends any
        // remaining sessions so the drop succeeds.
        NpgsqlConnection.ClearAllPools();
        await ExecuteAsync(Server + ";Database=postgres", $"drop database if exists {m_name} with (force)");
    }

    private static string RepoRoot
    {
        get
        {
            // Walks up from the test binaries until it finds the solution file; the script paths
            // are relative to that folder.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Allabex.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
