using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Reports.Core.Enums;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Arguments of a print task: base parameters, data parameters and, for a list print, the result
    /// files and protocol of the list.
    /// </summary>
    [Serializable]
    public class PrintTaskArguments
    {
        public ReportTaskParameters ReportBaseParameters { get; set; } = new ReportTaskParameters();

        public ReportPrintParameters ReportData { get; set; } = new ReportPrintParameters();

        public SerializableStringDictionary FileArchiveParams { get; set; }

        public bool IsPrintList { get; set; }

        /// <summary>
        /// Kind of the task.
        /// </summary>
        public Enums.ReportTaskTypeEnum TaskType { get; set; }

        /// <summary>
        /// Task the print service starts when the report is built (e.g. "Meta.Report.Save"), and its
        /// parameters.
        /// </summary>
        public string TaskOnReportGenerateComplete { get; set; }

        public Dictionary<string, string> TaskParamsOnReportGenerateComplete { get; set; }

        /// <summary>
        /// Where the built files are kept (the reports saved to the upload service).
        /// </summary>
        public BatchPrimaryServiceReport StorageParam { get; set; }

        public List<string> InputResultFiles { get; set; }

        public Protocol InputProtocol { get; set; } = new Protocol();

        /// <summary>
        /// State the loading of the print left: anything but Ok means no document is built.
        /// </summary>
        public GenerateStatusEnum InputGenerateStatusCode { get; set; }

        /// <summary>
        /// Error code of the loading of the print; 0 when it went well.
        /// </summary>
        public int InputErrorStatusCode { get; set; }

        /// <summary>
        /// Message for the user the loading of the print left.
        /// </summary>
        public string InputErrorText { get; set; }
    }
}
