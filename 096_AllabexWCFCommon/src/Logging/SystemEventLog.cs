using System;
using System.Diagnostics;

namespace Allabex.WCF.Common.Logging
{
    /// <summary>
    /// Writes to the system event log (the Application log), under the given source.
    /// </summary>
    public static class SystemEventLog
    {
        public static void WriteError(string source, Exception error)
        {
            EventLog.WriteEntry(source, error.ToString(), EventLogEntryType.Error);
        }
    }
}
