using System;
using System.Collections.Generic;
using Allabex.Core.DomainObjects.ReportManager.TaskArguments;
using Allabex.Core.ReportManager.Enumerators;

namespace Allabex.Core.DomainObjects.ReportManager
{
    /// <summary>
    /// Arguments of a print task handed to the report manager: base and data parameters, the step asked
    /// for, the document printed, where its files go in the file archive and the files built.
    /// </summary>
    [Serializable]
    public class PrintTaskArguments
    {
        public ReportTaskParameters ReportBaseParameters { get; set; } = new ReportTaskParameters();

        public ReportPrintParameters ReportData { get; set; } = new ReportPrintParameters();

        public GenerateStatusEnum InputGenerateStatusCode { get; set; }

        public ReportTaskTypeEnum TaskType { get; set; }

        /// <summary>
        /// Link of the document printed.
        /// </summary>
        public object DocLink { get; set; }

        public FileArchiveParameters FileArchiveParams { get; set; }

        public List<string> ResultFiles { get; set; }
    }
}
