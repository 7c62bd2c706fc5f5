/*
 * Logging contract with trace, info and error levels, plus clearing the log.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Allabex.UpdateService.Logging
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
