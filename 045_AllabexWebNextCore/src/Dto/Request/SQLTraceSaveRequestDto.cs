namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// A trace to save to a file: the trace's gid, the client's commands of it (JSON, by number), and whether the data of the
    /// first of them is saved as XML instead of the commands as a trace file.
    /// </summary>
    public class SQLTraceSaveRequestDto
    {
        public string gid { get; set; }

        public string traceJson { get; set; }

        public bool xml { get; set; }
    }
}
