namespace Allabex.Core.ReportManager.Enumerators
{
    /// <summary>
    /// Stage a report task of the report manager has reached.
    /// </summary>
    public enum ReportTaskPingEnum
    {
        /// <summary>The task's report manager form is being closed (the document goes on elsewhere).</summary>
        CloseReportManager
    }
}
