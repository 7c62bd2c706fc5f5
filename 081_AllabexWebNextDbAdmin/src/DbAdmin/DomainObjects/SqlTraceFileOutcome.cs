using System;

namespace Allabex.DbAdmin.DomainObjects
{
    /// <summary>
    /// State of a server trace as the client sends it back: the trace file it works on, the trace's
    /// id on the server (0 when none runs) and how long it is to run.
    /// </summary>
    public class SqlTraceFileOutcome
    {
        public string TracingFile { get; set; }

        public int TraceId { get; set; }

        public TimeSpan TracingTime { get; set; }
    }
}
