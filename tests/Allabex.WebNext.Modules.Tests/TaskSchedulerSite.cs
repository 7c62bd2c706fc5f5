using Allabex.TaskSchedulerService.Common.Responses;
using Allabex.TaskSchedulerService.Common.Tasks;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// The task scheduler stand-in (053) serving a tree of the nodes given, a database, and the host pointed at the
/// stand-in; disposed in the reverse order.
/// </summary>
public sealed class TaskSchedulerSite : IAsyncDisposable
{
    private readonly string m_tree = Path.GetTempFileName();
    private TestDatabase m_db;

    public WebApplication Service { get; private set; }

    public TestHost Host { get; private set; }

    public TestDatabase Database => m_db;

    public static Task<TaskSchedulerSite> StartAsync(params NodeData[] nodes) => StartAsync([], [], [], nodes);

    /// <summary>The site with the stand-in's and the host's further settings and the database made from the schema files.</summary>
    public static async Task<TaskSchedulerSite> StartAsync(string[] serviceSettings, string[] hostSettings, string[] schemaFiles, params NodeData[] nodes)
    {
        var site = new TaskSchedulerSite();
        File.WriteAllText(site.m_tree, JsonConvert.SerializeObject(new TaskSchedulerTreeOutcome { Nodes = [.. nodes] },
            new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All }));
        site.m_db = await TestDatabase.CreateAsync(schemaFiles);
        // the service's own database, the tasks' with no settings of their own, is the session's
        site.Service = TaskSchedulerServiceStub.TaskSchedulerServer.Create(["--urls", "http://127.0.0.1:0", "--Tree", site.m_tree,
            "--ConnectionString", new Allabex.DbClient.NpgsqlDbAccess().GetConnectionString(site.m_db.Settings), .. serviceSettings]);
        await site.Service.StartAsync();
        // The session's data source carries the access token of a task run by hand.
        site.Host = await TestHost.StartAsync(site.m_db, ["--TaskScheduler:Url=" + site.Service.Urls.First(), .. hostSettings]);
        return site;
    }

    public async ValueTask DisposeAsync()
    {
        await Host.DisposeAsync();
        await Service.DisposeAsync();
        await m_db.DisposeAsync();
        File.Delete(m_tree);
    }
}
