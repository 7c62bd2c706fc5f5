using System.Diagnostics;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// Writes a service's messages to the system event log under the source EventLogName.
    /// </summary>
    public static class Logger
    {
        public static string EventLogName { get; set; }

        public static void Info(string text)
        {
            Write(text, EventLogEntryType.Information);
        }

        public static void Warning(string text)
        {
            Write(text, EventLogEntryType.Warning);
        }

        public static void Error(string text)
        {
            Write(text, EventLogEntryType.Error);
        }

        private static void Write(string text, EventLogEntryType type)
        {
            EventLog.WriteEntry(EventLogName, text, type);
        }
    }
}
