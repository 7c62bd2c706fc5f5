/*
 * Writes log entries to files through NLog. The first time CreateLogger sees a path, it adds a
 * file target and a matching rule to the global NLog configuration; later calls with that path get
 * the cached wrapper. The parameterless CreateLogger wraps NLog's logger for the calling class and
 * adds no target. Errors are written with the exception's full ToString text.
 */
#region

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

#endregion

namespace Allabex.UploadService.Logging
{
	public sealed class FileLogger : ILogger
	{
		#region Static Fields

		/// <summary>
		/// Renders a timestamp, then the upper-cased level padded on the right to five characters,
		/// then the message.
		/// </summary>
		public static string LayoutPattern = "[${date:format=yyyy-MM-dd HH\\:mm\\:ss}] [${pad:padding=-5:fixedLength=True:inner=${uppercase:inner=${level}}}]  ${message}";

		#endregion

		#region Fields

		private NLog.ILogger logger;
		private string logFilePath;

		private static ConcurrentDictionary<Int32, ILogger> loggers = new ConcurrentDictionary<Int32, ILogger>();

		#endregion

		#region Constructors

		private FileLogger(string logFilePath, string layout)
		{
			this.logFilePath = logFilePath;
			logger = GetLogger(logFilePath, layout);
		}

		private FileLogger(NLog.ILogger logger)
		{
			this.logger = logger;
		}

		#endregion

		#region Public methods

		public void LogError(Exception error)
		{
			logger.Error(error.ToString());
		}

		public void LogError(string text, Exception error)
		{
			logger.Error(text + Environment.NewLine + error.ToString());
		}

		public void LogInfo(string text)
		{
			logger.Info(text);
		}

		public void LogTrace(string text)
		{
			logger.Trace(text);
		}

		/// <summary>
		/// Does nothing; the files are only rotated by the daily archiving set up in GetLogger.
		/// </summary>
		public void ClearLog()
		{
		}

		#endregion

		#region Private methods

		private static NLog.ILogger GetLogger(string logFilePath, string layout)
		{
			LoggingConfiguration config = LogManager.Configuration;
			if (config == null)
				config = new LoggingConfiguration();

			// The target, rule and logger all share the file path, so the rule added below matches
			// only the logger fetched at the end.
			var targetName = logFilePath;
			var fileTarget = new FileTarget();
			fileTarget.Name = targetName;
			fileTarget.Encoding = Encoding.UTF8;
			fileTarget.FileName = logFilePath;
			fileTarget.Layout = layout;
			fileTarget.ArchiveEvery = FileArchivePeriod.Day;
			fileTarget.ArchiveNumbering = ArchiveNumberingMode.Date;
			var rule = new LoggingRule(targetName, LogLevel.Trace, fileTarget);

			config.LoggingRules.Add(rule);
			// Assigning the configuration back makes NLog apply the new target and rule.
			LogManager.Configuration = config;

			NLog.ILogger logger = LogManager.GetLogger(targetName);

			return logger;
		}

		#endregion

		#region Static members

		public static ILogger CreateLogger(string logFilePath, string layout)
		{
			lock (loggers)
			{
				// The key is the hash of the lower-cased path, so paths that differ only in case
				// share one logger. A later call with a different layout gets the logger built
				// with the first layout.
				var key = logFilePath.ToLower().GetHashCode();
				ILogger log;
				if (!loggers.TryGetValue(key, out log))
				{
					log = new FileLogger(logFilePath, layout);
					loggers.TryAdd(key, log);
				}

				return log;
			}
		}

		public static ILogger CreateLogger()
		{
			NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
			return new FileLogger(logger);
		}

		#endregion
	}
}
