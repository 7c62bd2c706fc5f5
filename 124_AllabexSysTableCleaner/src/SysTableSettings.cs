namespace Allabex.SysTableCleaner;

/// <summary>
/// A system table to clean: its rows whose date column is older than the keep period are
/// deleted.
/// </summary>
public class SysTableSettings
{
    /// <summary>
    /// Name of the table, with its schema when needed ("dbo.sys_log").
    /// </summary>
    public string Table { get; set; }

    /// <summary>
    /// Column holding the date of the row.
    /// </summary>
    public string DateColumn { get; set; }

    /// <summary>
    /// Days the rows are kept.
    /// </summary>
    public int KeepDays { get; set; }
}
