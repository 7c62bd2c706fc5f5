using Xunit;
using Allabex.Core.Data;
using System.Security.Claims;
using Allabex.Core.WebNext;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.DbClient;
using Allabex.WebNext.DbAdmin.Models;
using Autofac;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// 088's web host with the SQL administrator's models (DbAdminModule, which stays out, would register
/// some the parts lack), the old generation's session accessor and an in-memory session storage.
/// </summary>
public class DbAdminAppBuilder : WebAppBuilder
{
    protected override void ConfigureServices(IServiceCollection services, ConfigurationManager configuration)
    {
        base.ConfigureServices(services, configuration);
        services.AddScoped<Allabex.WebNext.Core.IUserSessionAccessor, OldSessionAccessor>();
    }

    protected override void ConfigureContainer(HostBuilderContext context, ContainerBuilder builder)
    {
        base.ConfigureContainer(context, builder);
        builder.RegisterType<DbAdminTests.MemoryStorage>().As<Allabex.WebNext.Core.Cache.ISessionStorage>().SingleInstance();
        builder.RegisterType<SqlAdminDataSourceStorage>();
        builder.RegisterType<DownloadFileModel>();
        builder.RegisterType<Allabex.DbAdmin.DomainModels.BlocksMonitorModel>();
        builder.RegisterType<BlocksMonitorInnerModel>();
        builder.RegisterType<Allabex.DbAdmin.DomainModels.DbListModel>();
        builder.RegisterType<Allabex.DbAdmin.DomainModels.SqlQueryManagerModel>();
        builder.RegisterType<SqlQueryManagerInnerModel>();
        builder.RegisterType<Allabex.DbAdmin.DomainObjects.Adapters.ServerJobEditAdapter>();
        builder.RegisterType<Allabex.DbAdmin.DomainModels.SqlTraceFileModel>();
        builder.RegisterType<Allabex.DbAdmin.DomainObjects.Adapters.SqlTraceFileAdapter>();
        builder.RegisterType<Allabex.DbAdmin.DomainModels.MailManager.SqlAdminMailListModel>();
        builder.RegisterType<SqlAdminMailListInnerModel>();
        builder.RegisterType<DbListInnerModel>();
        builder.RegisterType<Allabex.Core.DomainObjects.ProjectClassModel>().UsingConstructor(typeof(DbAccessProvider));
        builder.RegisterType<Allabex.Archiver.SevenZipArchiver>();
        builder.RegisterType<Allabex.DbAdmin.DomainModels.ServerErrorLogModel>();
        builder.RegisterType<ServerErrorLogInnerModel>();
    }
}

public class OldSessionAccessor : Allabex.WebNext.Core.IUserSessionAccessor
{
    public OldSessionAccessor(IUserSessionAccessor accessor)
    {
        HttpContext = accessor.HttpContext;
        var session = accessor.UserSession;
        if (session != null)
            UserSession = new Allabex.WebNext.Core.UserSession { ClientId = session.ClientId, Id = session.Id, Name = session.Name, IsAuthorized = session.Authorized, ConnectionSettings = session.ConnectionSettings, DataSource = session.DataSource };
    }

    public Allabex.WebNext.Core.UserSession UserSession { get; set; }
    public Microsoft.AspNetCore.Http.HttpContext HttpContext { get; set; }
    public string SourceDocument { get; set; }
}

/// <summary>
/// A started host on 127.0.0.1 and a client signed in as user 7, a general and system administrator.
/// </summary>
public sealed class DbAdminHost : IAsyncDisposable
{
    public WebApplication App { get; private set; }
    public HttpClient Client { get; private set; }

    /// <summary>
    /// The session's connection is the database of the settings when given (user and password from
    /// them), else a PostgreSQL server on 127.0.0.1.
    /// </summary>
    public static async Task<DbAdminHost> StartAsync(ConnectionSettings settings = null)
    {
        var host = new DbAdminHost();
        host.App = BaseWebAppBuilder.CreateBuilder<DbAdminAppBuilder>(["--urls", "http://127.0.0.1:0", "--SystemSettings:IsSignalRConnectionType=false"]).Build();
        await host.App.StartAsync();
        host.Client = new HttpClient { BaseAddress = new Uri(host.App.Urls.First()) };
        var clientId = Guid.NewGuid().ToString();
        settings ??= new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = "127.0.0.1" };
        settings.UserIsSysAdmin = settings.UserIsGeneralAdmin = true;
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
