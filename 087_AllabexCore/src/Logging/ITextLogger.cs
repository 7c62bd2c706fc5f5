using System;

namespace Allabex.Core.Logging
{
    /// <summary>
    /// A log that takes text messages by level.
    /// </summary>
    public interface ITextLogger : ILogger
    {
        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
        void DebugFormat(string format, params object[] args);
        void InfoFormat(string format, params object[] args);
        void WarnFormat(string format, params object[] args);
        void ErrorFormat(string format, params object[] args);
#if NETFRAMEWORK

        /// <summary>
        /// The NLog logger of the same name (for components that log through NLog).
        /// </summary>
        NLog.Logger NLogger { get; }
#endif
    }
}
