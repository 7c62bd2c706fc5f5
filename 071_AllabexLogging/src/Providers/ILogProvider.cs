namespace Allabex.Logging.Providers;

/// <summary>
/// A source of log entries that can copy the entries of a date (and id) to a folder.
/// </summary>
public interface ILogProvider {
    void SelectLogs(string destinationPath, DateTime date, string id);
}
