using System;
using Microsoft.Extensions.Logging;

namespace Allabex.UploadService.Logging
{
    /// <summary>
    /// Sends the service's log to the host's logging (Microsoft.Extensions.Logging); trace goes to
    /// Trace level. ClearLog has nothing to clear there.
    /// </summary>
    public class ServiceLogger : ILogger
    {
        private readonly Microsoft.Extensions.Logging.ILogger logger;

        public ServiceLogger(Microsoft.Extensions.Logging.ILogger logger)
        {
            this.logger = logger;
        }

        public void LogTrace(string text) => logger.Log(LogLevel.Trace, "{Text}", text);

        public void LogInfo(string text) => logger.Log(LogLevel.Information, "{Text}", text);

        public void LogError(Exception error) => logger.Log(LogLevel.Error, error, "{Text}", error?.Message);

        public void LogError(string text, Exception error) => logger.Log(LogLevel.Error, error, "{Text}", text);

        public void ClearLog()
        {
        }
    }
}
