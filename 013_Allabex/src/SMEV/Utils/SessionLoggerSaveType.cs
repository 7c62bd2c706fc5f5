namespace Allabex.SMEV.Utils;

/// <summary>
/// When a session log is written to its log folder. The numbers are the values of the service's
/// LogSaveMode setting.
/// </summary>
public enum SessionLoggerSaveType
{
    /// <summary>
    /// At the end of the session, only when an error was logged.
    /// </summary>
    Error = 0,

    /// <summary>
    /// At the end of every session.
    /// </summary>
    AlwaysSave = 1,

    /// <summary>
    /// Every record is appended to the log file the moment it is logged (the session log is kept).
    /// </summary>
    Instantly = 2
}
