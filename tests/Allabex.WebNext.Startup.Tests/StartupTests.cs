using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data.Sanitizer;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Allabex.Licensing.Client;
using Allabex.SafeListFilter.Interfaces;
using Allabex.SysTableCleaner;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.ModelBinders.Sanitizing;
using Allabex.WebNext.Core.Models.Mail;
using Allabex.WebNext.Core.Services.Authentication;
using Allabex.WebNext.Core.WebStartup;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using OpenTelemetry.Trace;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.WebNext.Startup.Tests;

/// <summary>A model the sanitizing binder cleans.</summary>
public class ProbeModel : ISanitizable
{
    public string Name { get; set; }
    public void Sanitize(IHtmlSanitizer sanitizer) => Name = sanitizer.Sanitize(Name);
}

public class ProbeController : Controller
{
    public string Echo(ProbeModel model) => model.Name;
}

/// <summary>
/// Jobs: the start-up services of the old-generation web host (ServiceProviderInitializerCore as
/// 084's Main runs it, with OpenIdInitializer after it), the licence check at its start, and the
/// sanitizing of bound models.
/// </summary>
public class StartupTests
{
    private static WebApplication BuildHost(LicensingMode licensingMode, params string[] settings)
    {
        var args = new[] { "--urls=http://127.0.0.1:0", "--Authentication:OpenIdConnect:Authority=https://127.0.0.1/idp",
            "--Authentication:OpenIdConnect:ClientId=webnext" }.Concat(settings).ToArray();
        var builder = HostBuilderCore.CreateBuilderCore(args);
        WebApplicationContext.Current = new WebApplicationContext { ProjectNumber = ProjectNumbers.Revizor, LicensingMode = licensingMode };
        StaticInitializerCore.Init(builder.Configuration);
        new PathConfigInitializerCore<PlatformConfigSection>(builder).Init(args);
        new HostServiceInitializerCore(builder.Services).Init();
        new ServiceProviderInitializerCore(builder.Configuration, builder.Services).ConfigureServices();
        builder.Services.AddMvc().AddApplicationPart(typeof(ProbeController).Assembly);
        builder.Services.AddTransient<ProbeController>();
        new OpenIdInitializer(builder.Configuration).AddAuthenticationAndAuthorization(builder.Services);
        var app = builder.Build();
        new WebAppBuilder(app, builder.Configuration).Init();
        return app;
    }

    [Fact]
    public async Task StartUpRegistersItsServicesAndSanitizesBoundModels()
    {
        await using var app = BuildHost(LicensingMode.None);
        var sp = app.Services;
        Assert.NotNull(sp.GetRequiredService<ISafeListService>());
        Assert.NotNull(sp.GetRequiredService<ISysCleanerService>());
        Assert.NotNull(sp.GetRequiredService<ILicensingClient>());
        Assert.NotNull(sp.GetRequiredService<Tracer>());
        Assert.IsType<UserSessionTicketStore>(sp.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get("Cookies").SessionStore);
        var oidc = sp.GetRequiredService<IOptionsMonitor<OpenIdConnectOptions>>().Get("OpenIdConnect");
        Assert.Equal(("/signin-oidc", typeof(CustomOpenIdConnectEvents)), (oidc.CallbackPath.Value, oidc.EventsType));
        var schemes = await sp.GetRequiredService<IAuthenticationSchemeProvider>().GetAllSchemesAsync();
        Assert.Equal(new[] { "Cookies", "OpenIdConnect" }, schemes.Select(s => s.Name).OrderBy(n => n));
        Assert.True(sp.GetRequiredService<IServiceProviderIsService>().IsService(typeof(IDefaultMailManager)));

        await app.StartAsync();
        try
        {
            var address = sp.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
            using var client = new HttpClient { BaseAddress = new Uri(address) };
            var name = await client.GetStringAsync("/Probe/Echo?Name=" + Uri.EscapeDataString("<b>ok</b><script>alert(1)</script>"));
            Assert.Equal("<b>ok</b>", name);
        }
        finally
        {
            await app.StopAsync();
        }
    }

    [Theory]
    [InlineData(true, "Лицензия на продукт 3")]
    [InlineData(false, "недоступен")]
    public async Task LicensedStartIsRefusedWithoutLicence(bool serverRuns, string reason)
    {
        var url = $"http://127.0.0.1:{Listeners.FreePort()}/licence";
        using var server = serverRuns ? Listeners.StartLicenceServer(out url) : null;
        try
        {
            await using var app = BuildHost(LicensingMode.Activation | LicensingMode.Localhost, "--LicensingService:Url=" + url);
            var refusal = await Assert.ThrowsAsync<SoftException>(() => app.StartAsync());
            Assert.Contains(reason, refusal.Message);
        }
        finally
        {
            server?.Kill();
            server?.WaitForExit();
        }
    }
}
