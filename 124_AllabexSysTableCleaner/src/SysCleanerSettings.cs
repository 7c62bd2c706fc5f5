using Allabex.DbClient;
using Allabex.WorkScheduler.Scheduler;

namespace Allabex.SysTableCleaner;

/// <summary>
/// Settings of the system-table cleaner (section "SysCleaner").
/// </summary>
public class SysCleanerSettings
{
    /// <summary>
    /// The cleaner runs; off by default.
    /// </summary>
    public bool Enabled { get; set; }

    /// <summary>
    /// Kind of the database server.
    /// </summary>
    public DataSourceTypes DataSourceType { get; set; } = DataSourceTypes.PostgreSql;

    /// <summary>
    /// Connection string of the database holding the tables, in the form of its server kind.
    /// </summary>
    public string ConnectionString { get; set; }

    /// <summary>
    /// When the cleaning runs (cron, times of day or interval in seconds).
    /// </summary>
    public ScheduleSettings Schedule { get; set; } = new ScheduleSettings();

    /// <summary>
    /// The tables to clean.
    /// </summary>
    public List<SysTableSettings> Tables { get; set; } = new List<SysTableSettings>();
}
