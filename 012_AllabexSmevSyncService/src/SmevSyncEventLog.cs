/*
 * Wraps a Windows event log for the service. CreateLog registers the event source if it is absent
 * and opens Log on whichever log that source is mapped to on the local machine; WriteError and
 * WriteInfo write entries through it. CreateLog must run before either writer, since Log stays
 * null until then. DeleteOldEvents removes a log and a source under a different name, if they
 * exist.
 */
using System;
using System.Diagnostics;

namespace Allabex.Smev.Sync.Service
{
    public static class SmevSyncEventLog
    {
        public static EventLog Log;

        public static void CreateLog()
        {
            // Создание источника.
            if (!EventLog.SourceExists("AllabexSmevSyncWindowsService"))
            {
                // Creating a source needs administrative rights; a source that already exists
                // keeps its earlier log mapping, which LogNameFromSourceName below then returns.
                EventLog.CreateEventSource("AllabexSmevSyncWindowsService", @"Allabex Smev Sync Service");
            }

            // Создание журнала.
            Log = new EventLog(
                EventLog.LogNameFromSourceName("AllabexSmevSyncWindowsService", @"."),
                @".", "AllabexSmevSyncWindowsService");
        }

        public static void DeleteOldEvents()
        {
            // The log is removed first, then the source; each step checks existence, so calling
            // this when neither exists does nothing.
            DeleteEventLog("SmevSyncWindowsService");
            DeleteEventSource("SmevSyncWindowsService");
        }

        private static void DeleteEventSource(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (EventLog.SourceExists(source))
            {
                EventLog.DeleteEventSource(source);
            }
        }

        private static void DeleteEventLog(string logName)
        {
            if (string.IsNullOrEmpty(logName))
            {
                throw new ArgumentNullException(nameof(logName));
            }

            if (EventLog.Exists(logName))
            {
                EventLog.Delete(logName);
            }
        }

        public static void WriteError(string message)
        {
            Log.WriteEntry(message, EventLogEntryType.Error);
        }

        public static void WriteInfo(string message)
        {
            Log.WriteEntry(message, EventLogEntryType.Information);
        }
    }
}
