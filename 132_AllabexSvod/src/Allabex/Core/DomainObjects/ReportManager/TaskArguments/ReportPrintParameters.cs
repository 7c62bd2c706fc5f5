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

        /// <summary>
        /// The local data base the data of the print is read from (null: the data sets of
        /// <see cref="PrintDataSets"/>).
        /// </summary>
        public PrintDataLocal DataLocal { get; set; }
    }
}
