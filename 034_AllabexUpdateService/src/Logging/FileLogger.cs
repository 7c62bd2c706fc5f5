/*
 * Wraps NLog loggers behind ILogger. A logger either writes to a file target built at runtime or
 * is the NLog logger obtained for this class. CreateLogger(path, layout) caches one instance per
 * key in a static dictionary and guards that cache with a lock, so repeated calls for the same
 * path return the same logger instead of adding another rule. GetLogger appends a file target and
 * a Trace-level rule to the global NLog configuration, then assigns the configuration back so the
 * new rule takes effect.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

namespace Allabex.UpdateService.Logging
{
    public sealed class FileLogger : ILogger
    {
        private NLog.ILogger logger;

        /// <summary>Шаблон лайоута по умолчанию.</summary>
        public static string LayoutPattern = "[${date:format=yyyy-MM-dd HH\\:mm\\:ss}] [${pad:padding=-5:fixedLength=True:inner=${uppercase:inner=${level}}}]  ${message}";

        /// <summary>
        /// Keys are hash codes of the lower-cased log file path. The values are the FileLogger
        /// instances created for those paths.
        /// </summary>
        private static ConcurrentDictionary<int, ILogger> loggers = new ConcurrentDictionary<int, ILogger>();

        private FileLogger(string logFilePath, string layout)
        {
            this.logger = GetLogger(logFilePath, layout);
        }

        private FileLogger(NLog.ILogger logger)
        {
            this.logger = logger;
        }

        public void LogError(Exception error)
        {
            this.logger.Error(error.ToString());
        }

        public void LogError(string text, Exception error)
        {
            // The caller's text comes first, then a line break, then the full exception text with
            // its stack trace.
            this.logger.Error(text + Environment.NewLine + error.ToString());
        }

        public void LogInfo(string text)
        {
            this.logger.Info(text);
        }

        public void LogTrace(string text)
        {
            this.logger.Trace(text);
        }

        private static NLog.ILogger GetLogger(string logFilePath, string layout)
        {
            LoggingConfiguration config = LogManager.Configuration ?? new LoggingConfiguration();
            // The logger name is the file path itself. The rule below matches loggers by this
            // name, so only the logger returned here writes to this target.
            string loggerName = logFilePath;
            // The log file is archived monthly, and archive files are numbered by date.
            var fileTarget = new FileTarget
            {
                Name = loggerName,
                Encoding = Encoding.UTF8,
                FileName = logFilePath,
                Layout = layout,
                ArchiveEvery = FileArchivePeriod.Month,
                ArchiveNumbering = ArchiveNumberingMode.Date
            };
            // Trace is the minimum level, so Trace and every higher level reach the file.
            LoggingRule rule = new LoggingRule(loggerName, LogLevel.Trace, fileTarget);
            config.LoggingRules.Add(rule);
            LogManager.Configuration = config;
            return LogManager.GetLogger(loggerName);
        }

        public static ILogger CreateLogger(string logFilePath, string layout)
        {
            lock (loggers)
            {
                ILogger logger;
                // "C:\Logs\App.log" and "c:\logs\app.log" lower-case to the same string, so both
                // get the same key and share one logger.
                int key = logFilePath.ToLower().GetHashCode();
                if (loggers.ContainsKey(key))
                {
                    loggers.TryGetValue(key, out logger);
                }
                else
                {
                    logger = new FileLogger(logFilePath, layout);
                    loggers.TryAdd(key, logger);
                }
                return logger;
            }
        }

        public static ILogger CreateLogger()
        {
            // This logger is not cached and gets no file target from this class. Where its output
            // goes depends on the NLog configuration already in place.
            var logger = LogManager.GetCurrentClassLogger();
            return new FileLogger(logger);
        }
    }
}
