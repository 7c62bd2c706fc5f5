namespace Allabex.Core.Logging.NLogLogging
{
    /// <summary>
    /// Names NLog as the log manager of a logger made with
    /// <see cref="Loggers.CreateLogger{TLogManager}"/>: the log is a file written through NLog.
    /// </summary>
    public class NLogManager
    {
    }
}
