using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Allabex.Core.Logging
{
    /// <summary>
    /// Writes messages to a text file per day in <see cref="Loggers.LogDirectory"/>, named by
    /// <see cref="Loggers.LogFilePattern"/> and the day ("log20240315.txt"): time, level, message and the
    /// exception if any, one message after another.
    /// </summary>
    public class FileTextLogger : ITextLogger
    {
        private static readonly object s_lock = new object();

        public FileTextLogger(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
#if NETFRAMEWORK

        public NLog.Logger NLogger
        {
            get { return NLog.LogManager.GetLogger(Name); }
        }

        /// <summary>
        /// Set for a logger made with <see cref="Loggers.CreateLogger{TLogManager}"/>: its messages go through
        /// NLog (to that file, from that level on) instead of the day's file.
        /// </summary>
        public bool ThroughNLog { get; set; }
#endif

        public void Debug(string message) { Write("DEBUG", message, null); }
        public void Info(string message) { Write("INFO", message, null); }
        public void Warn(string message) { Write("WARN", message, null); }
        public void Error(string message) { Write("ERROR", message, null); }
        public void Error(string message, Exception exception) { Write("ERROR", message, exception); }
        public void DebugFormat(string format, params object[] args) { Debug(string.Format(format, args)); }
        public void InfoFormat(string format, params object[] args) { Info(string.Format(format, args)); }
        public void WarnFormat(string format, params object[] args) { Warn(string.Format(format, args)); }
        public void ErrorFormat(string format, params object[] args) { Error(string.Format(format, args)); }

        private void Write(string level, string message, Exception exception)
        {
            var now = DateTime.Now;
            var text = new StringBuilder();
            text.AppendFormat(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}", now, level, Name, message);
            if (exception != null)
                text.AppendLine().Append(exception);
            System.Diagnostics.Trace.WriteLine(text.ToString());
#if NETFRAMEWORK
            if (ThroughNLog)
            {
                NLogger.Log(new NLog.LogEventInfo(NLog.LogLevel.FromString(level), Name, null, message, null, exception));
                return;
            }
#endif
            lock (s_lock)
            {
                Directory.CreateDirectory(Loggers.LogDirectory);
                var path = Path.Combine(Loggers.LogDirectory, Loggers.LogFilePattern + now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".txt");
                File.AppendAllText(path, text.AppendLine().ToString(), Encoding.UTF8);
            }
        }
    }
}
