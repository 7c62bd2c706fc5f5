/*
 * Defines the logging sink with trace, info and error levels, plus ClearLog to empty it.
 */
using System;

namespace Allabex.UploadService.Logging
{
    public interface ILogger
    {
        void LogTrace(string text);
        void LogInfo(string text);
        void LogError(Exception error);
        void LogError(string text, Exception error);
        void ClearLog();
    }
}
