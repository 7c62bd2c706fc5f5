using System;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// A task of building a report: its id and base parameters (the folder the built files go to).
    /// </summary>
    [Serializable]
    public class ReportTask
    {
        public ReportTask(Guid taskId)
        {
            ReportBaseParameters.TaskId = taskId;
        }

        public ReportTaskParameters ReportBaseParameters { get; set; } = new ReportTaskParameters();
    }
}
