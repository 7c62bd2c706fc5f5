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
using Npgsql;

// Each host sets the process-wide ApplicationContext.Current, Serilog's Log.Logger and BaseServiceContext.WebRootPath.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The program's own host (Program.Main's TorgiWebAppBuilder over 041's WebNextAppBuilder) on
/// 127.0.0.1, with a scratch database made from the core's and 049's schema and the given seed, and a
/// client signed in as user 7 ("ivanov") on it. Everything is dropped at the end.
/// </summary>
public sealed class TorgiHost : IAsyncDisposable
{
    private TestDatabase m_database;

    public WebApplication App { get; private set; }
    public HttpClient Client { get; private set; }
    public UserSession Session { get; private set; }
    public TestDatabase Database => m_database;

    public static Task<TorgiHost> StartAsync(string seed = null, params string[] args) => StartAsync<TorgiWebAppBuilder>(seed, args);

    /// <summary>
    /// The program's host, the seed run with the given parameters.
    /// </summary>
    public static Task<TorgiHost> StartAsync(string seed, NpgsqlParameter[] seedParameters, params string[] args) => StartAsync<TorgiWebAppBuilder>(seed, seedParameters, args);

    /// <summary>
    /// The host made by the given builder (the program's, with a test's storage).
    /// </summary>
    public static Task<TorgiHost> StartAsync<TBuilder>(string seed = null, params string[] args) where TBuilder : TorgiWebAppBuilder, new() =>
        StartAsync<TBuilder>(seed, Array.Empty<NpgsqlParameter>(), args);

    private static async Task<TorgiHost> StartAsync<TBuilder>(string seed, NpgsqlParameter[] seedParameters, params string[] args) where TBuilder : TorgiWebAppBuilder, new()
    {
        var host = new TorgiHost { m_database = await TestDatabase.CreateAsync("087_AllabexCore/sql/objects.sql", "087_AllabexCore/sql/images.sql", "049_AllabexWebNextGZ/sql/gz.sql") };
        if (seed != null)
            await host.m_database.ScalarAsync(seed, seedParameters);

        host.App = BaseWebAppBuilder.CreateBuilder<TBuilder>(["--urls", "http://127.0.0.1:0", .. args]).Build();
        await host.App.StartAsync();
        host.Client = new HttpClient { BaseAddress = new Uri(host.App.Urls.First()) };

        var settings = new NpgsqlDbAccess().BuildConnectionSettings(host.m_database.ConnectionString);
        settings.UserId = 7;
        var clientId = Guid.NewGuid().ToString();
        host.Session = new UserSession { Id = 7, ClientId = clientId, Name = "ivanov-" + clientId, Authorized = true, ConnectionSettings = settings, DataSource = new DataSource(settings) };
        host.App.Services.GetRequiredService<IUserSessionStorage>().PutOrUpdate(clientId, host.Session);
        var scheme = CookieAuthenticationDefaults.AuthenticationScheme;
        var cookie = host.App.Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(scheme);
        var principal = new ClaimsPrincipal(new ClaimsIdentity([new Claim(UserSessionAccessor.CLIENT_ID_CLAIM, clientId)], scheme));
        host.Client.DefaultRequestHeaders.Add("Cookie", $"{cookie.Cookie.Name}={cookie.TicketDataFormat.Protect(new AuthenticationTicket(principal, scheme))}");
        return host;
    }

    /// <summary>
    /// Posts the object as JSON; the status and the answer's text.
    /// </summary>
    public async Task<(int Status, string Text)> PostAsync(string path, object body)
    {
        var response = await Client.PostAsync(path, new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));
        return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Connects the signed-in client to the host's SignalR hub (JSON protocol over a WebSocket), as
    /// the pages do to hear of their long tasks.
    /// </summary>
    public async Task<System.Net.WebSockets.ClientWebSocket> ConnectSignalRAsync()
    {
        var socket = new System.Net.WebSockets.ClientWebSocket();
        socket.Options.SetRequestHeader("Cookie", Client.DefaultRequestHeaders.GetValues("Cookie").First());
        await socket.ConnectAsync(new Uri(Client.BaseAddress!.ToString().Replace("http", "ws") + "signalr"), CancellationToken.None);
        await socket.SendAsync(Encoding.UTF8.GetBytes("{\"protocol\":\"json\",\"version\":1}\u001e"), System.Net.WebSockets.WebSocketMessageType.Text, true, CancellationToken.None);
        await socket.ReceiveAsync(new byte[1024], CancellationToken.None);
        // The hub registers the connection (OnConnectedAsync) only after its handshake answer.
        for (var i = 0; i < 600 && Allabex.Core.WebNext.Models.Core.Hub.SignalRHub.GetClientProxy(Session.ClientId) == null; i++)
            await Task.Delay(50);
        return socket;
    }

    /// <summary>
    /// A service of the host as a request of the signed-in user gets it.
    /// </summary>
    public (IServiceScope Scope, T Service) Resolve<T>()
    {
        var scope = App.Services.CreateScope();
        scope.ServiceProvider.GetRequiredService<IUserSessionAccessor>().UserSession = Session;
        return (scope, scope.ServiceProvider.GetRequiredService<T>());
    }

    public async ValueTask DisposeAsync()
    {
        Client?.Dispose();
        if (App != null)
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }
        var userFolder = Path.Combine(Allabex.Core.WebNext.Models.PathProvider.PhysicalPath, "temp", "UserCommon", Session?.Name ?? "-");
        if (Directory.Exists(userFolder))
            Directory.Delete(userFolder, true);
        await m_database.DisposeAsync();
    }
}
