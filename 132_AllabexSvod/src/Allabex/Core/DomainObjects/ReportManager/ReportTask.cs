using System;
using System.Collections.Generic;
using Allabex.Core.DomainObjects.ReportManager.TaskArguments;
using Allabex.Core.ReportManager.Enumerators;

namespace Allabex.Core.DomainObjects.ReportManager
{
    /// <summary>
    /// A task of the report manager: its parameters, its state and the files it built.
    /// </summary>
    [Serializable]
    public class ReportTask
    {
        public ReportTask(Guid taskId)
        {
            ReportBaseParameters.TaskId = taskId;
        }

        public ReportTaskParameters ReportBaseParameters { get; set; } = new ReportTaskParameters();

        public ReportPrintParameters ReportData { get; set; }

        public GenerateStatusEnum ResultStatus { get; set; }

        public FileArchiveParameters FileArchiveParams { get; set; }

        public List<string> ResultFiles { get; set; }

        /// <summary>
        /// Link of the document printed.
        /// </summary>
        public object DocLink { get; set; }

        /// <summary>
        /// Stage the task has reached.
        /// </summary>
        public ReportTaskPingEnum ProgressType { get; set; }

        /// <summary>
        /// Identifier of the task (that of its parameters).
        /// </summary>
        public Guid GetTaskId()
        {
            return ReportBaseParameters.TaskId;
        }
    }
}
