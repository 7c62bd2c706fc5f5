using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.IdentityModel.Tests;

/// <summary>Kestrel app on a free 127.0.0.1 port, for the connector hosts and the fake outside services.</summary>
static class LocalHost
{
    public static async Task<(WebApplication App, string Url)> StartAsync(Action<WebApplication> map,
        Action<IServiceCollection, IConfiguration> services = null, Dictionary<string, string> config = null, X509Certificate2 cert = null)
    {
        // No watching of the bin folder for appsettings: many short-lived hosts start here.
        var builder = WebApplication.CreateBuilder(["--hostBuilder:reloadConfigOnChange=false"]);
        builder.Logging.ClearProviders();
        builder.Configuration.AddInMemoryCollection(config ?? new());
        builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 0, o => { if (cert != null) o.UseHttps(cert); }));
        services?.Invoke(builder.Services, builder.Configuration);
        var app = builder.Build();
        map(app);
        await app.StartAsync();
        return (app, app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First());
    }
}
