using NLog;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// The service log; targets are set in nlog.config.
    /// </summary>
    public static class LogFiles
    {
        public static Logger Logger { get; } = LogManager.GetLogger("ServiceFias");
    }
}
