using System;

namespace Allabex.Core.DomainObjects.ReportManager.TaskArguments
{
    /// <summary>
    /// Data-side parameters of a print.
    /// </summary>
    [Serializable]
    public class ReportPrintParameters
    {
        /// <summary>
        /// Whether the document is built when the data comes back empty.
        /// </summary>
        public bool EmptyReportPrint { get; set; }

        public PrintData PrintDataSets { get; set; } = new PrintData();
    }
}
