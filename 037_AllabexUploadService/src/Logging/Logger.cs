/*
 * Fans each log call out to a file logger and then a monitor logger, and both must be given at
 * construction. List.ForEach stops at the first exception, so if the file logger throws, the
 * monitor logger never receives that entry.
 */
using System;
using System.Collections.Generic;

namespace Allabex.UploadService.Logging
{
	public class Logger: ILogger
	{
		#region Fields

		private List<ILogger> _loggers;

		#endregion

		#region Constructors

		public Logger(ILogger fileLogger, ILogger monitorLogger)
		{
			if (fileLogger == null)
				throw new ArgumentNullException("fileLogger");
			if (monitorLogger == null)
				throw new ArgumentNullException("monitorLogger");
			
			_loggers = new List<ILogger> {fileLogger, monitorLogger};
		}

		#endregion

		#region ILogger members

		public void LogError(Exception error)
		{
			_loggers.ForEach(logger => logger.LogError(error));
		}

		public void LogError(string text, Exception error)
		{
			_loggers.ForEach(logger => logger.LogError(text, error));
		}

		public void LogInfo(string text)
		{
			_loggers.ForEach(logger => logger.LogInfo(text));
		}

		public void LogTrace(string text)
		{
			_loggers.ForEach(logger => logger.LogTrace(text));
		}

		public void ClearLog()
		{
			_loggers.ForEach(logger => logger.ClearLog());
		}

		#endregion
	}
}
