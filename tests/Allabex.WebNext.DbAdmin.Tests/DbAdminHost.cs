using Xunit;
using Allabex.Core.Data;
using System.Security.Claims;
using Allabex.Core.WebNext;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.DbClient;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The program's own start (081 DbAdminWebAppBuilder) on 127.0.0.1 and a client signed in as user 7, a general and system administrator.
/// </summary>
public sealed class DbAdminHost : IAsyncDisposable
{
    public WebApplication App { get; private set; }
    public HttpClient Client { get; private set; }

    /// <summary>
    /// The session's connection is the database of the settings when given (user and password from
    /// them), else a PostgreSQL server on 127.0.0.1; the user has the administrator flags unless admin is false.
    /// </summary>
    public static async Task<DbAdminHost> StartAsync(ConnectionSettings settings = null, bool admin = true)
    {
        var host = new DbAdminHost();
        host.App = BaseWebAppBuilder.CreateBuilder<Allabex.WebNext.DbAdmin.DbAdminWebAppBuilder>(["--urls", "http://127.0.0.1:0", "--SystemSettings:IsSignalRConnectionType=false"]).Build();
        await host.App.StartAsync();
        host.Client = new HttpClient { BaseAddress = new Uri(host.App.Urls.First()) };
        var clientId = Guid.NewGuid().ToString();
        settings ??= new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = "127.0.0.1" };
        settings.UserIsSysAdmin = settings.UserIsGeneralAdmin = admin;
        host.App.Services.GetRequiredService<IUserSessionStorage>().PutOrUpdate(clientId,
            new UserSession { Id = 7, ClientId = clientId, Name = "ivanov", Authorized = true, ConnectionSettings = settings, DataSource = new DataSource(settings) });
        var scheme = CookieAuthenticationDefaults.AuthenticationScheme;
        var cookie = host.App.Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(scheme);
        var principal = new ClaimsPrincipal(new ClaimsIdentity([new Claim(UserSessionAccessor.CLIENT_ID_CLAIM, clientId)], scheme));
        host.Client.DefaultRequestHeaders.Add("Cookie", $"{cookie.Cookie.Name}={cookie.TicketDataFormat.Protect(new AuthenticationTicket(principal, scheme))}");
        return host;
    }

    public async ValueTask DisposeAsync()
    {
        Client.Dispose();
        await App.StopAsync();
        await App.DisposeAsync();
    }
}
