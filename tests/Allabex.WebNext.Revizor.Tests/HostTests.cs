using System.Globalization;
using System.Net.Http.Json;
using System.Text;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Allabex.DbClient.Caching;
using Allabex.Revizor.Misc;
using Allabex.Revizor.WebLight_core.Models;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Extensions;
using Allabex.WebNext.Core.ServiceModuleRegistration;
using Allabex.WebNext.Core.Services.CaptchaGenerator;
using Allabex.WebNext.Core.Services.TempCleaner;
using Allabex.WebNext.Core.WebStartup;
using Autofac;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// Jobs of the audit web host that are in the build: its start-up steps as Program.Main runs them
/// (builder, application context, static start-up, settings and paths, logging, background
/// services, session, container with the session storage, pipeline and path base) and a 045
/// controller served by it. The services ServiceProviderInitializerCore/ModuleRegistrationsCore
/// would add are added here as far as the served controller needs them (those two are not in the
/// build yet).
/// </summary>
public sealed class HostTests : IDisposable
{
    private readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "revizor_" + Guid.NewGuid().ToString("N"));

    private WebApplication BuildHost(params string[] settings)
    {
        var args = new[] { "--urls=http://127.0.0.1:0", "--SystemSettings:AppDataPath=" + m_dataPath }.Concat(settings).ToArray();
        var builder = HostBuilderCore.CreateBuilderCore(args);
        var configuration = builder.Configuration;
        WebApplicationContext.Current = new RWebApplicationContext { ProjectNumber = ProjectNumbers.Revizor };
        StaticInitializerCore.Init(configuration);
        new PathConfigInitializerCore<RevizorConfigSection>(builder).Init(args);
        new HostBuilderLogger(builder.Host).Init();
        var services = builder.Services;
        new HostServiceInitializerCore(services).Init();

        services.AddNextSession(configuration);
        services.AddScoped<IUserSessionAccessor, UserSessionAccessor>();
        services.AddHttpContextAccessor().AddResponseCompression().AddResponseCaching();
        services.AddMvc().AddNewtonsoftJson().AddApplicationPart(typeof(UserSession).Assembly).AddControllersAsServices();
        services.AddSignalR();
        builder.Host.ConfigureContainer<ContainerBuilder>(container =>
        {
            container.RegisterType<DbAccessProvider>().SingleInstance();
            container.Register(c => new SqlCacheSettings(c.Resolve<DbAccessProvider>(), CustomSettings.Config.SqlCache)).SingleInstance();
            container.RegisterModule(new SessionStorageModule(configuration));
            container.RegisterType<DefaultCaptchaGenerator>().As<ICaptchaGenerator>().SingleInstance();
        });

        var app = builder.Build();
        app.InitPathBase(configuration);
        new WebAppBuilder(app, configuration).Init();
        return app;
    }

    [Theory]
    [InlineData(null, "/Captcha/GetCaptcha")]
    [InlineData("web", "/web/Captcha/GetCaptcha")]
    public async Task HostStartsAndServesCoreController(string pathBase, string url)
    {
        Directory.CreateDirectory(Path.Combine(m_dataPath, "cache"));
        await using var app = BuildHost("--SystemSettings:SessionStorage=sql", "--SystemSettings:UseNoSqlDataCache=true",
            "--SystemSettings:SqlCache=DataSourceType=SQLite;Data Source=cache/cache.db3", "--ServiceSettings:PathBase=" + pathBase);
        await app.StartAsync();
        try
        {
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            using var client = new HttpClient { BaseAddress = new Uri(address) };

            var response = await client.PostAsJsonAsync(url, new { Login = "auditor", Profile = "main" });

            Assert.Equal("image/jpg", response.Content.Headers.ContentType?.MediaType);
            Assert.Contains(response.Headers.GetValues("Set-Cookie"), cookie => cookie.StartsWith(".AspNetCore.Session"));
            var section = Assert.IsType<RevizorConfigSection>(CustomSettings.Config);
            Assert.True(section.UseNoSqlDataCache);
            Assert.Contains(app.Services.GetServices<IHostedService>(), service => service is TempCleaner);
            Assert.Equal(m_dataPath, PathProvider.ApplicationDataPath);
        }
        finally
        {
            await app.StopAsync();
        }
    }

    [Fact]
    public void StaticStartUpSetsCultureEncodingsIntervalsAndDictionaries()
    {
        WebApplicationContext.Current = new RWebApplicationContext();
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["SystemSettings:SettingsCheckInterval"] = "30"
        }).Build();

        StaticInitializerCore.Init(configuration);

        Assert.Equal("ru-RU", CultureInfo.DefaultThreadCurrentCulture?.Name);
        Assert.Equal("windows-1251", Encoding.GetEncoding(1251).WebName);
        Assert.Equal((30, 3600), (StaticCache.SettingsMemoryExpiredSec, StaticCache.SchemaMemoryExpiredSec));
        Assert.IsType<WebLocaleManager>(ApplicationContext.Current.LocaleManager);
        Assert.Contains(LocalDictionaryManager.Dictionaries, dictionary => dictionary.Code == "KBK_INC");
    }

    /// <summary>
    /// An unknown SessionStorage kind, and a SqlCache that names no data source (whatever the kind), fail the start.
    /// </summary>
    [Theory]
    [InlineData("mongo", "DataSourceType=SQLite;Data Source=cache/cache.db3")]
    [InlineData("nosql", "")]
    public void UnknownSessionStorageFailsTheStart(string storage, string sqlCache)
    {
        Directory.CreateDirectory(Path.Combine(m_dataPath, "cache"));

        Assert.Throws<SoftException>(() => BuildHost("--SystemSettings:SessionStorage=" + storage, "--SystemSettings:SqlCache=" + sqlCache));
    }

    public void Dispose()
    {
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        if (Directory.Exists(m_dataPath))
            Directory.Delete(m_dataPath, true);
    }
}
