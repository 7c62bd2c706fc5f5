using System;

namespace Allabex.Core.Logging
{
    /// <summary>
    /// The other forms the callers write to a <see cref="ITextLogger"/> in.
    /// </summary>
    public static class TextLoggerExtensions
    {
        /// <summary>Writes <paramref name="message"/> at the debug level, followed by <paramref name="exception"/>.</summary>
        public static void Debug(this ITextLogger logger, string message, Exception exception)
        {
            logger.Debug(exception == null ? message : message + Environment.NewLine + exception);
        }
    }
}
