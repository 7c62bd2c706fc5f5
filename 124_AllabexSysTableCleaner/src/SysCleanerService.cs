/*
 * Deletes the old rows of the configured tables, and as a hosted service repeats this on a
 * schedule. CleanAsync resolves the database access from the data source type and builds the
 * connection settings once. It then runs one delete per table and sums the counts. ExecuteAsync
 * checks Enabled and sets up the scheduler from a scope kept for the whole loop. It then
 * alternates waiting and cleaning. CleanAsync can also be called directly through
 * ISysCleanerService.
 */
using System.Data;
using Allabex.DbClient;
using Allabex.WorkScheduler.Scheduler;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Allabex.SysTableCleaner;

/// <summary>
/// Cleans the system tables of the settings; started as a background service it cleans them on
/// the schedule of the settings (the wait between runs comes from <see cref="ISchedulerService"/>).
/// </summary>
public class SysCleanerService : BackgroundService, ISysCleanerService
{
    private readonly SysCleanerSettings m_settings;
    private readonly IServiceScopeFactory m_serviceScopeFactory;
    private readonly ILogger<SysCleanerService> m_logger;
    private readonly DbAccessProvider m_dbAccessProvider = new DbAccessProvider();

    public SysCleanerService(IOptions<SysCleanerSettings> settings, IServiceScopeFactory serviceScopeFactory, ILogger<SysCleanerService> logger)
    {
        m_settings = settings.Value;
        m_serviceScopeFactory = serviceScopeFactory;
        m_logger = logger;
    }

    public async Task<int> CleanAsync(CancellationToken cancellationToken = default)
    {
        var dbAccess = m_dbAccessProvider.ResolveDbAccess(m_settings.DataSourceType);
        var connectionSettings = dbAccess.BuildConnectionSettings(m_settings.ConnectionString);
        var deleted = 0;
        foreach (var table in m_settings.Tables)
        {
            // The cutoff is local time minus KeepDays. KeepDays 30 removes rows dated more than 30
            // days ago, and 0 removes every row dated before now.
            var before = dbAccess.CreateParameter("before", DateTime.Now.AddDays(-table.KeepDays));
            var text = $"delete from {Quote(table.Table)} where {Quote(table.DateColumn)} < {dbAccess.GetParameterPlaceholder(before.ParameterName)}";
            // Each table is a separate statement, so if one throws, the tables before it stay
            // cleaned and the tables after it are not tried.
            var count = await dbAccess.ExecuteNonQueryAsync(connectionSettings, null, CommandType.Text, text, cancellationToken, before);
            m_logger.LogInformation("Очистка {Table}: удалено строк {Count}", table.Table, count);
            deleted += count;
        }

        return deleted;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        if (!m_settings.Enabled)
        {
            m_logger.LogInformation("Служба очистки системных таблиц выключена.");
            return;
        }

        // The scope is disposed only when ExecuteAsync returns, so the scheduler outlives every
        // iteration.
        using var scope = m_serviceScopeFactory.CreateScope();
        var schedulerService = scope.ServiceProvider.GetRequiredService<ISchedulerService>();
        // A schedule that does not initialize ends the service without a single run.
        if (!schedulerService.Initialize(m_settings.Schedule))
        {
            m_logger.LogWarning("Служба очистки системных таблиц: расписание не задано.");
            return;
        }

        while (!stoppingToken.IsCancellationRequested)
        {
            // The delay is asked anew before every run. Stopping cancels the wait, which throws
            // and ends the loop.
            await Task.Delay(schedulerService.GetDelay(), stoppingToken);
            // A failed run is logged and the loop goes on to the next wait. During shutdown the
            // filter lets the exception out instead of logging it.
            try
            {
                await CleanAsync(stoppingToken);
            }
            catch (Exception ex) when (!stoppingToken.IsCancellationRequested)
            {
                m_logger.LogError(ex, "Очистка системных таблиц");
            }
        }
    }

    /// <summary>
    /// The name with each of its parts quoted: "dbo.sys_log" gives "dbo"."sys_log".
    /// </summary>
    private static string Quote(string name)
    {
        // Each dot-separated part is wrapped in double quotes, with inner quotes doubled: my"tab
        // gives "my""tab".
        return string.Join(".", name.Split('.').Select(part => "\"" + part.Replace("\"", "\"\"") + "\""));
    }
}
