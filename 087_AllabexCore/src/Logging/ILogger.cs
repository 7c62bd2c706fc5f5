using System;

namespace Allabex.Core.Logging
{
    /// <summary>
    /// The logging calls of the older code (the session log, the SMEV service workers); every
    /// <see cref="ITextLogger"/>, e.g. <see cref="Loggers.Main"/>, is one.
    /// </summary>
    public interface ILogger
    {
        void Info(string message);
        void Error(string message);
        void Error(string message, Exception exception);
        void InfoFormat(string format, params object[] args);
    }
}
