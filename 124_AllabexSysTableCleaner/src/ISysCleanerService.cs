namespace Allabex.SysTableCleaner;

/// <summary>
/// Cleaner of the system tables.
/// </summary>
public interface ISysCleanerService
{
    /// <summary>
    /// Deletes the rows of the configured tables older than their keep period; gives the number of
    /// rows deleted.
    /// </summary>
    Task<int> CleanAsync(CancellationToken cancellationToken = default);
}
