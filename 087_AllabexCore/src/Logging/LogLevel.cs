namespace Allabex.Core.Logging
{
    /// <summary>
    /// The lowest level a log writes, from the most detailed to the most severe.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
