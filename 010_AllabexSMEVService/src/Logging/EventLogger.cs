/*
 * Wraps a Windows event log for one source and log name, writing error and information entries.
 * The constructor only stores the names; CreateLogger must run before any write, since every write
 * method does nothing while no EventLog is held. Disposal releases the held EventLog and clears
 * it, so later writes are ignored. Static helpers delete sources or whole logs by name.
 */
using Allabex.Core;
using Allabex.Core.Exceptions;
using System;
using System.Diagnostics;

namespace Allabex.SMEV.Service.Logging
{
    public class EventLogger : DisposableObject
    {
        /// <summary>
        /// "." names the local machine for the EventLog calls that take a machine argument.
        /// </summary>
        private const string MACHINE_NAME = ".";

        public String EventSource { get; }

        public String LogName { get; }

        public EventLogger(String eventSource, String logName)
        {
            // Empty strings are rejected here too, with ArgumentNullException rather than
            // ArgumentException.
            if (String.IsNullOrEmpty(eventSource)) throw new ArgumentNullException(nameof(eventSource));
            if (String.IsNullOrEmpty(logName)) throw new ArgumentNullException(nameof(logName));

            EventSource = eventSource;
            LogName = logName;
        }
        public EventLog Logger { get; private set; }

        public void CreateLogger()
        {
            // Repeated calls keep the existing instance.
            if (Logger != null) return;

            if (!EventLog.SourceExists(EventSource, MACHINE_NAME))
            {
                EventLog.CreateEventSource(EventSource, LogName);
            }

            // The log name is read back from the source registration instead of using LogName, so
            // a source already registered under another log writes to that log.
            var logName = EventLog.LogNameFromSourceName(EventSource, MACHINE_NAME);
            Logger = new EventLog(logName, MACHINE_NAME, EventSource);
        }

        private void DisposeLogger()
        {
            if (Logger == null) return;

            Logger.Dispose();
            Logger = null;
        }

        public void WriteError(Exception exception, String message)
        {
            // Null exception or empty message drops the entry rather than throwing.
            if (Logger == null || exception == null || String.IsNullOrEmpty(message)) return;

            var excMessage = ExceptionUtils.GetExtendedExceptionDetails(exception);
            // For example, "Send failed" becomes "Send failed", a CRLF, then the extended
            // exception details.
            var fMessage = message + "\r\n" + excMessage;

            WriteError(fMessage);
        }

        public void WriteError(String message)
        {
            if (Logger == null || String.IsNullOrEmpty(message)) return;

            Logger.WriteEntry(message, EventLogEntryType.Error);
        }

        public void WriteInfo(String message)
        {
            if (Logger == null || String.IsNullOrEmpty(message)) return;

            Logger.WriteEntry(message, EventLogEntryType.Information);
        }

        /// <summary>
        /// Удаляет журнала событий с именами источников <paramref name="eventSources"/>.
        /// Если передан массива пустым или null, то ничего не делает .
        /// </summary>
        public static void DeleteEventSource(params String[] eventSources)
        {
            if (eventSources == null) return;

            foreach (var name in eventSources)
            {
                if (String.IsNullOrEmpty(name)) continue;

                // Checking first avoids the exception DeleteEventSource raises for an unregistered
                // source.
                if (EventLog.SourceExists(name))
                {
                    EventLog.DeleteEventSource(name);
                }
            }
        }

        /// <summary>
        /// Удаляет журналы событий с именами <paramref name="logNames"/>.
        /// Если передан массива пустым или null, то ничего не делает .
        /// </summary>
        public static void DeleteEventLog(params String[] logNames)
        {
            if (logNames == null) return;

            foreach (var name in logNames)
            {
                if (String.IsNullOrEmpty(name)) continue;

                if (EventLog.Exists(name))
                {
                    EventLog.Delete(name);
                }
            }
        }

        /// <summary>
        /// Здесь перегружается метод освобождения управляемых ресурсов.
        /// </summary>
        protected override void CleanUpManagedResources()
        {
            try
            {
                DisposeLogger();
            }
            finally
            {
                // Base cleanup still runs if disposing the event log throws.
                base.CleanUpManagedResources();
            }
        }

        ~EventLogger()
        {
            Dispose(false);
        }
    }
}
