/*
 * Each log call formats one line and appends it to the file under a shared lock, so concurrent
 * calls in this process do not interleave lines. ClearLog takes the same lock.
 */
using System;
using System.IO;
using System.Text;

namespace Allabex.UpdateService.Logging
{
    /// <summary>
    /// Writes the service log as text lines "[date] [LEVEL]  message" to one file (UTF-8);
    /// ClearLog empties the file.
    /// </summary>
    public sealed class FileLogger : ILogger
    {
        private readonly string _logFilePath;
        private readonly object _sync = new object();

        public FileLogger(string logFilePath)
        {
            _logFilePath = logFilePath;
            // The log folder is made at construction, so the first append does not fail on a
            // missing directory.
            Directory.CreateDirectory(Path.GetDirectoryName(logFilePath));
        }

        public void LogTrace(string text) => Write("TRACE", text);

        public void LogInfo(string text) => Write("INFO", text);

        public void LogError(Exception error) => Write("ERROR", error.ToString());

        public void LogError(string text, Exception error) => Write("ERROR", text + Environment.NewLine + error);

        public void ClearLog()
        {
            lock (_sync)
                File.WriteAllText(_logFilePath, "");
        }

        private void Write(string level, string text)
        {
            // The level is padded to five characters, so INFO lines up with TRACE and ERROR.
            lock (_sync)
                File.AppendAllText(_logFilePath, $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] [{level,-5}]  {text}{Environment.NewLine}", Encoding.UTF8);
        }
    }
}
