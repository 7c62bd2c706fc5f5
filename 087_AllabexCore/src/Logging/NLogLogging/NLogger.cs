using System;

namespace Allabex.Core.Logging.NLogLogging
{
    /// <summary>
    /// A log of the data accesses: the lines of the user <see cref="UserName"/> go to the log
    /// <see cref="Name"/> (see <see cref="Loggers.GetLogger"/>).
    /// </summary>
    public class NLogger : ILogger
    {
        public NLogger(string name, string userName)
        {
            Name = name;
            UserName = userName;
        }

        public string Name { get; }

        public string UserName { get; }

        private ILogger Log => Loggers.GetLogger(Name);

        private string Line(string message) => string.IsNullOrEmpty(UserName) ? message : UserName + ": " + message;

        public void Info(string message) => Log.Info(Line(message));

        public void Error(string message) => Log.Error(Line(message));

        public void Error(string message, Exception exception) => Log.Error(Line(message), exception);

        public void InfoFormat(string format, params object[] args) => Info(string.Format(format, args));
    }
}
