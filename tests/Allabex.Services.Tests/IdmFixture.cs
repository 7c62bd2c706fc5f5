/*
 * InitializeAsync starts the database, the fake identity service and the SMTP listener first,
 * because the configuration is built from their address and port. It then builds and starts the
 * host on a free loopback port. ProcessAsync inserts an event row and polls until the IDM service
 * gives it a status. DisposeAsync stops the host before the services it calls.
 */
using System.Net;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.IdentityModel.Extensions;
using Allabex.IDM;
using Allabex.IDM.Controllers;
using Allabex.Services.Common.SslPolicy;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Allabex.Services.Tests;

/// <summary>
/// A web host joined as a host of the IDM module would join it (AddIdmService, the identity client, the
/// typed client of the identity service, the IDM controller), over its own IDM database, the fake
/// identity service and the SMTP listener.
/// </summary>
public sealed class IdmFixture : IAsyncLifetime
{
    /// <summary>
    /// All fields are set in InitializeAsync and hold nothing before it runs.
    /// </summary>
    internal Pg Db;
    internal FakeIdentityService Id;
    internal SmtpListener Smtp;
    internal WebApplication App;
    internal string Url;
    internal Dictionary<string, string> Config;

    public async Task InitializeAsync()
    {
        Db = new Pg("idm.sql");
        Id = await FakeIdentityService.StartAsync();
        Smtp = new SmtpListener();
        // Config is kept so other tests can build services from the same settings; sync and
        // cleaner intervals are set to 1.
        Config = new()
        {
            ["OpenIdConnect:Authority"] = Id.Url, ["OpenIdConnect:ClientId"] = "web", ["OpenIdConnect:ClientSecret"] = "secret",
            ["OpenIdConnect:RequireHttpsMetadata"] = "false",
            ["IdmService:Enabled"] = "true", ["IdmService:BaseUrl"] = "http://app.local/", ["IdmService:IdSyncInterval"] = "1",
            ["IdmService:TempLinkCleanerInterval"] = "1", ["IdmService:MailSettings:Host"] = "127.0.0.1",
            ["IdmService:MailSettings:Port"] = Smtp.Port.ToString(), ["IdmService:MailSettings:SecureSocketOptions"] = "None",
            ["IdmService:ServiceIdSettings:Address"] = Id.Url, ["IdmService:ServiceIdSettings:ClientId"] = "web",
        };
        var builder = WebApplication.CreateBuilder(["--hostBuilder:reloadConfigOnChange=false"]);
        builder.Logging.ClearProviders();
        builder.Configuration.AddInMemoryCollection(Config);
        builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 0));
        var services = builder.Services;
        // AddApplicationPart makes the host find the controllers in the IDM controller's assembly.
        services.AddControllers().AddApplicationPart(typeof(IdmController).Assembly);
        services.AddMemoryCache().AddSingleton<IServerCertificateValidator, ServerCertificateValidator>()
            .AddIdentityClient(builder.Configuration.GetSection("OpenIdConnect"))
            .AddSingleton(new SqlClientSettings(Db.Settings)).AddSingleton<DbAccessProvider>();
        services.AddDefaultKsIdHttpClient();
        services.AddIdmService();
        App = builder.Build();
        App.MapControllers();
        await App.StartAsync();
        // The real address is known only after start, because port 0 was requested.
        Url = App.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
    }

    /// <summary>Puts an event into the pool and waits until the IDM service has processed it: (status, error).</summary>
    internal async Task<(int Status, string Error)> ProcessAsync(string events, string login, string url = "", string email = null)
    {
        // The insert returns the new row's link, which the loop below polls by.
        var link = Db.Exec("insert into dbo.idm_events (events, url, loginame, fio, surname, name, email, entity_code) values " +
            "(@events, @url, @login, 'Иванов Иван', 'Иванов', 'Иван', @email, 'USERS') returning link", new Npgsql.NpgsqlParameter("events", events),
            new Npgsql.NpgsqlParameter<string>("url", url == null ? null : Id.Url), new Npgsql.NpgsqlParameter("login", login), new Npgsql.NpgsqlParameter<string>("email", email));
        // Polls up to 300 times, 100 ms apart, so it waits about 30 seconds at most.
        for (var i = 0; i < 300; i++)
        {
            // An int result means the status is set and the event is processed; its error_msg is
            // then read as a string.
            if (Db.Exec("select status from dbo.idm_events where link = @link", new Npgsql.NpgsqlParameter("link", link)) is int status)
                return (status, Db.Exec("select error_msg from dbo.idm_events where link = @link", new Npgsql.NpgsqlParameter("link", link)) as string);
            await Task.Delay(100);
        }
        throw new TimeoutException("The event was not processed.");
    }

    public async Task DisposeAsync()
    {
        // The host stops first, so the background services stop calling the identity service and
        // the database before those are disposed.
        await App.StopAsync();
        await App.DisposeAsync();
        await Id.DisposeAsync();
        Smtp.Dispose();
        Db.Dispose();
    }
}
