/*
 * Process-wide log4net wrapper. A lazily created singleton holds an ILog that callers must assign
 * through Log. Static methods forward messages at each level, prefixed with the user name and with
 * the calling file and method.
 */
using log4net;
using System;
using System.Diagnostics;
using System.IO;
namespace ReportProject
{
	public class Logger
	{
		private ILog log;
		private static volatile Logger m_current = null;
		private static object syncRoot = new Object();

		public ILog Log
		{
			get
			{
				return this.log;
			}
			set
			{
				this.log = value;
			}
		}
		public static string configPath;
		public static string userName;
		private Logger()
		{
		}
		public static Logger Current
		{
			get
			{
				// Double-checked locking on a volatile field makes concurrent first calls create a
				// single instance.
				if (m_current == null)
				{
					lock (syncRoot)
					{
						if (m_current == null)
						{
							m_current = new Logger();
						}
					}
				}
				return m_current;
			}
		}
		public static void Debug(string message)
		{
			// Messages are dropped until Log is set and while the level is disabled, and in those
			// cases the stack walk in ExtractInfo is skipped.
			if (Logger.Current.log != null && Logger.Current.log.IsDebugEnabled)
			{
				Logger.Current.log.Debug(Logger.ExtractInfo(message));
			}
		}
		public static void Info(string message)
		{
			if (Logger.Current.log != null && Logger.Current.log.IsInfoEnabled)
			{
				Logger.Current.log.Info(Logger.ExtractInfo(message));
			}
		}
		public static void Warn(string message)
		{
			if (Logger.Current.log != null && Logger.Current.log.IsWarnEnabled)
			{
                Logger.Current.log.Warn(Logger.ExtractInfo(message));
			}
		}
		public static void Error(string message, Exception e)
		{
			if (Logger.Current.log != null && Logger.Current.log.IsErrorEnabled)
			{
				Logger.Current.log.Error(Logger.ExtractInfo(message), e);
			}
		}
		public static void Error(string message)
		{
			if (Logger.Current.log != null && Logger.Current.log.IsErrorEnabled)
			{
				Logger.Current.log.Error(Logger.ExtractInfo(message));
			}
		}
		public static void Fatal(string message)
		{
			if (Logger.Current.log != null && Logger.Current.log.IsFatalEnabled)
			{
				Logger.Current.log.Fatal(Logger.ExtractInfo(message));
			}
		}
		private static string ExtractInfo(string message)
		{
			// Frame 2 skips ExtractInfo and the public logging method and lands on their caller;
			// calling ExtractInfo from any other depth would name the wrong method. Without symbol
			// files the file name can be null, which prints as empty.
			StackFrame stackFrame = new StackFrame(2, true);
			string text = stackFrame.GetMethod().ToString();
			string fileName = Path.GetFileName(stackFrame.GetFileName());
			string format = "[{0}][{1} - {2}] {3}";
			object[] array = new object[4];
			array[0] = Logger.userName;
			array[1] = fileName;
			array[2] = text;
			array[3] = message;
			return string.Format(format, array);
		}
	}
}
