namespace Allabex.DbAdmin.DomainObjects
{
    /// <summary>
    /// State of a server trace as the client sends it back: the trace file it works on.
    /// </summary>
    public class SqlTraceFileOutcome
    {
        public string TracingFile { get; set; }
    }
}
