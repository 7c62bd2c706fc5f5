using Allabex.IDM;
using Allabex.IDM.HealthCheck;
using Allabex.IDM.Services;
using Allabex.IDM.Services.HostedServices;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Allabex.Services.Tests;

/// <summary>
/// The IDM's (069) cleaner of temporary password links: a run deletes the expired
/// links and keeps the others.
/// </summary>
public class IdmTempLinkCleanerTests(IdmFixture f) : IClassFixture<IdmFixture>
{
    [Fact]
    public async Task TempLinkCleanerDeletesTheExpiredLinks()
    {
        f.Db.Exec("insert into dbo.idm_temp_links (login, hash, expires) values ('old', 'h-old', now() - interval '1 day'), ('new', 'h-new', now() + interval '1 day')");
        // The cleaner skips a run while the IDM service is not started, so it joins the host's started one.
        var idm = f.App.Services.GetRequiredService<IIdmService>();
        for (var i = 0; i < 300 && !idm.Initialized; i++)
            await Task.Delay(100);
        var services = new ServiceCollection().AddLogging().AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(f.Config).Build());
        services.AddIdmService().AddSingleton(idm);
        using var provider = services.BuildServiceProvider();
        var cleaner = provider.GetServices<IHostedService>().OfType<TempLinkCleanerHostedService>().Single();
        var health = provider.GetRequiredService<IdmTempLinkCleanerHealthCheck>();

        await cleaner.StartAsync(default);
        for (var i = 0; i < 300 && health.HealthStatus != HealthStatus.Healthy; i++)
            await Task.Delay(100);
        await cleaner.StopAsync(default);

        Assert.Equal(HealthStatus.Healthy, health.HealthStatus);
        Assert.Equal("new", f.Db.Exec("select string_agg(login, ',') from dbo.idm_temp_links"));
    }
}
