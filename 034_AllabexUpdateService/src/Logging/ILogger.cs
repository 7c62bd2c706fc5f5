/*
 * Logging abstraction with trace, info and error levels; errors take an exception alone or with a
 * message.
 */
using System;

namespace Allabex.UpdateService.Logging
{
    public interface ILogger
    {
        void LogTrace(string text);
        void LogInfo(string text);
        void LogError(Exception error);
        void LogError(string text, Exception error);
    }
}
