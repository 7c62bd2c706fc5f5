namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Logging options of the platform, bound from the "SystemSettings" section of the application's
    /// configuration.
    /// </summary>
    public class LogConfig
    {
        /// <summary>
        /// Least level written to the logs ("Information", "Debug", ...).
        /// </summary>
        public string LogLevel { get; set; } = "Information";

        /// <summary>
        /// File name pattern of the main log within the log folder.
        /// </summary>
        public string MainLogPattern { get; set; }
    }
}
