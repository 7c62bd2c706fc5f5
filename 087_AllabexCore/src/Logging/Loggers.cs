using System;
using System.Collections.Generic;
using System.IO;

namespace Allabex.Core.Logging
{
    /// <summary>
    /// The logs of the application by name; <see cref="Main"/> is the application's own log.
    /// </summary>
    public static class Loggers
    {
        private static readonly Dictionary<string, ITextLogger> s_loggers = new Dictionary<string, ITextLogger>();
        private static string s_logDirectory;
        // The main log a host put in place itself (it sets both fields).
        private static ITextLogger m_mainLogger;
        private static bool m_loggerCreated;

        static Loggers()
        {
            LogFilePattern = "log";
        }

        /// <summary>
        /// Folder of the log files: unless set, the platform's CustomLogDirectory (relative to the
        /// application's data folder), else "Allabex/Logs" in the user's application data folder.
        /// </summary>
        public static string LogDirectory
        {
            get
            {
                var custom = s_logDirectory == null ? Configuration.SystemSettings.Config.CustomLogDirectory : null;
                if (!string.IsNullOrEmpty(custom))
                    return Path.Combine(ApplicationContext.Current?.AppEnvironment?.AppDataPath ?? AppDomain.CurrentDomain.BaseDirectory, custom);
                return s_logDirectory ?? (s_logDirectory = Path.Combine(
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Allabex"), "Logs"));
            }
            set { s_logDirectory = value; }
        }

        /// <summary>
        /// Start of a day's log file name, which goes on with the day (yyyyMMdd) and ".txt".
        /// </summary>
        public static string LogFilePattern { get; set; }

        /// <summary>
        /// The application's own log.
        /// </summary>
        public static ITextLogger Main
        {
            get { return m_loggerCreated ? m_mainLogger : GetLogger("Main"); }
        }

        /// <summary>
        /// The log of the given name; made on first use.
        /// </summary>
        public static ITextLogger GetLogger(string name)
        {
            lock (s_loggers)
            {
                ITextLogger logger;
                if (!s_loggers.TryGetValue(name, out logger))
                {
                    logger = new FileTextLogger(name);
                    s_loggers.Add(name, logger);
                }
                return logger;
            }
        }
#if NETFRAMEWORK

        /// <summary>
        /// Makes the logger <paramref name="name"/> write through NLog to the file
        /// <paramref name="fileName"/> from the level <paramref name="minLevel"/> on, keeping
        /// <paramref name="maxArchiveFiles"/> archived files.
        /// </summary>
        public static ITextLogger CreateLogger(string name, string fileName, NLog.LogLevel minLevel, int maxArchiveFiles)
        {
            var configuration = NLog.LogManager.Configuration ?? new NLog.Config.LoggingConfiguration();
            var target = new NLog.Targets.FileTarget(name)
            {
                FileName = fileName,
                MaxArchiveFiles = maxArchiveFiles,
                Layout = "${longdate} ${level:uppercase=true} ${message} ${exception:format=tostring}"
            };
            configuration.AddTarget(target);
            configuration.AddRule(minLevel, NLog.LogLevel.Fatal, target, name);
            NLog.LogManager.Configuration = configuration;
            return GetLogger(name);
        }

        /// <summary>
        /// Makes the logger <paramref name="name"/> write through the log manager
        /// <typeparamref name="TLogManager"/> (NLog) to the file <paramref name="fileName"/>.
        /// </summary>
        public static ITextLogger CreateLogger<TLogManager>(string name, string fileName, LogLevel minLevel, int maxArchiveFiles)
            where TLogManager : NLogLogging.NLogManager
        {
            var logger = CreateLogger(name, fileName, NLog.LogLevel.FromOrdinal((int)minLevel), maxArchiveFiles);
            ((FileTextLogger)logger).ThroughNLog = true;
            return logger;
        }
#endif
    }
}
