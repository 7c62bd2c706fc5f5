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
/// The IDM's (069) id sync run: with the identity service reachable, the events that
/// failed on its authorization (502) go back to wait in the pool, keeping that status as their last one.
/// </summary>
public class IdmIdSyncTests(IdmFixture f) : IClassFixture<IdmFixture>
{
    [Fact]
    public async Task IdSyncPutsTheEventsThatFailedOnAuthorizationBackToWait()
    {
        var link = f.Db.Exec("insert into dbo.idm_events (events, url, loginame, status, error_msg) values ('rename_all', '', 'sid', 502, 'no token') returning link");
        // The run waits for the IDM service to start, so it joins the host's started one.
        var idm = f.App.Services.GetRequiredService<IIdmService>();
        for (var i = 0; i < 300 && !idm.Initialized; i++)
            await Task.Delay(100);
        var services = new ServiceCollection().AddLogging().AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(f.Config).Build());
        services.AddIdmService().AddSingleton(idm);
        using var provider = services.BuildServiceProvider();
        var sync = provider.GetServices<IHostedService>().OfType<IdSyncHostedService>().Single();
        var health = provider.GetRequiredService<IdSyncHealthCheck>();

        await sync.StartAsync(default);
        for (var i = 0; i < 300 && health.HealthStatus != HealthStatus.Healthy; i++)
            await Task.Delay(100);
        await sync.StopAsync(default);

        Assert.Equal(HealthStatus.Healthy, health.HealthStatus);
        var parameter = new Npgsql.NpgsqlParameter("link", link);
        Assert.Equal(502, f.Db.Exec("select last_status from dbo.idm_events where link = @link", parameter));
        // Back in the pool, the event loop takes it again: it no longer stands at 502.
        Assert.NotEqual(502, f.Db.Exec("select coalesce(status, 0) from dbo.idm_events where link = @link", new Npgsql.NpgsqlParameter("link", link)));
    }
}
