/*
 * Wraps writing to the Windows event log for one event source and log name. The constructor only
 * checks and stores the names. CreateLogger must run before any write: until it has created
 * Logger, WriteError and WriteInfo return without doing anything. Disposal releases the EventLog
 * through CleanUpManagedResources. The static helpers remove a source or a whole log without
 * needing an instance.
 */
using System;
using System.Diagnostics;
using Allabex.Core;
using Allabex.Core.Exceptions;

namespace Allabex.Smev.Sync.Service.Logging
{
    public class EventLogger : DisposableObject
    {
        /// <summary>
        /// "." is the EventLog API's notation for the local machine.
        /// </summary>
        private const string MACHINE_NAME = ".";

        public string EventSource { get; }

        public string LogName { get; }

        /// <summary>
        /// Empty strings are rejected as well as null, and both are reported as
        /// ArgumentNullException.
        /// </summary>
        public EventLogger(string eventSource, string logName)
        {
            if (string.IsNullOrEmpty(eventSource))
            {
                throw new ArgumentNullException("eventSource");
            }
            if (string.IsNullOrEmpty(logName))
            {
                throw new ArgumentNullException("logName");
            }
            EventSource = eventSource;
            LogName = logName;
        }

        public EventLog Logger { get; private set; }

        /// <summary>
        /// Calling this again is harmless, because an existing Logger makes it return at once. A
        /// missing source is registered under LogName. If the source already exists,
        /// LogNameFromSourceName returns the log it is actually registered to, so entries go there
        /// even when that log differs from LogName.
        /// </summary>
        public void CreateLogger()
        {
            if (Logger != null)
            {
                return;
            }
            if (!EventLog.SourceExists(EventSource, MACHINE_NAME))
            {
                EventLog.CreateEventSource(EventSource, LogName);
            }
            var cvzLog = EventLog.LogNameFromSourceName(EventSource, MACHINE_NAME);
            Logger = new EventLog(cvzLog, MACHINE_NAME, EventSource);
        }

        private void DisposeLogger()
        {
            if (Logger == null)
            {
                return;
            }
            Logger.Dispose();
            Logger = null;
        }

        /// <summary>
        /// The message and the extended exception details are joined with CRLF and written as a
        /// single Error entry. Input is dropped silently when Logger is not created, the exception
        /// is null or the message is empty.
        /// </summary>
        public void WriteError(Exception exception, string message)
        {
            if (Logger == null || exception == null || string.IsNullOrEmpty(message))
            {
                return;
            }
            var exceptionMessage = ExceptionUtils.GetExtendedExceptionDetails(exception);
            var text = $"{message}\r\n{exceptionMessage}";
            WriteError(text);
        }

        public void WriteError(string message)
        {
            if (Logger == null || string.IsNullOrEmpty(message))
            {
                return;
            }
            Logger.WriteEntry(message, EventLogEntryType.Error);
        }

        public void WriteInfo(string message)
        {
            if (Logger == null || string.IsNullOrEmpty(message))
            {
                return;
            }
            Logger.WriteEntry(message, EventLogEntryType.Information);
        }

        public static void DeleteEventSource(string eventSource)
        {
            if (string.IsNullOrEmpty(eventSource))
            {
                throw new ArgumentNullException("eventSource");
            }
            if (EventLog.SourceExists(eventSource))
            {
                EventLog.DeleteEventSource(eventSource);
            }
        }

        public static void DeleteEventLog(string logName)
        {
            if (string.IsNullOrEmpty(logName))
            {
                throw new ArgumentNullException("logName");
            }
            if (EventLog.Exists(logName))
            {
                EventLog.Delete(logName);
            }
        }

        /// <summary>
        /// The finally block runs the base cleanup even if disposing the EventLog throws.
        /// </summary>
        protected override void CleanUpManagedResources()
        {
            try
            {
                DisposeLogger();
            }
            finally
            {
                base.CleanUpManagedResources();
            }
        }

        ~EventLogger()
        {
            Dispose(false);
        }
    }
}
