using System;
using Allabex.Core.DomainObjects.SqlAdmin.Enumerators;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Settings of a trace of the server's events to a file: which events, whose, from what
    /// duration, the file, how long it runs, and the trace's id on the server (0 while none runs).
    /// </summary>
    [Serializable]
    public class SqlTraceFileOutcome
    {
        public SqlTraceEventSet EventSet { get; set; }

        /// <summary>
        /// Logins whose events are traced (empty: all).
        /// </summary>
        public string Logins { get; set; }

        /// <summary>
        /// Shortest duration of an event that is traced.
        /// </summary>
        public int MinDuration { get; set; }

        public string TracingFile { get; set; }

        public TimeSpan TracingTime { get; set; }

        public int TraceId { get; set; }
    }
}
