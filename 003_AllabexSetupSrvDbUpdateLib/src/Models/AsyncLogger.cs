using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Allabex.SetupSrv.DbUpdate.Lib.Models
{
    /// <summary>
    /// Log of one update task: lines are kept in memory for reading at once and appended to the
    /// file logs/&lt;name&gt;.log in the background, in the order written.
    /// </summary>
    public class AsyncLogger
    {
        private readonly StringBuilder _text = new StringBuilder();
        private readonly object _lock = new object();
        private Task _fileTask = Task.CompletedTask;

        public AsyncLogger(string name)
        {
            LogFileName = Path.GetFullPath(Path.Combine("logs", name + ".log"));
        }

        public string LogFileName { get; }

        public void Write(string message)
        {
            lock (_lock)
            {
                _text.AppendLine(message);
                _fileTask = _fileTask.ContinueWith(_ =>
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFileName));
                    File.AppendAllText(LogFileName, message + Environment.NewLine, Encoding.UTF8);
                }, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// All lines written so far.
        /// </summary>
        public string Text()
        {
            lock (_lock)
            {
                return _text.ToString();
            }
        }
    }
}
