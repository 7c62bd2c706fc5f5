using System;
using Allabex.Reports.Core.Enums;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Base parameters of a report task: the document, its format and viewer, and where its files go.
    /// </summary>
    [Serializable]
    public class ReportTaskParameters
    {
        public Guid TaskId { get; set; }

        public string ObjectCode { get; set; }

        public string DocumentCode { get; set; }

        public string DocumentName { get; set; }

        public string FileName { get; set; }

        public ReportFormatEnum ReportFormat { get; set; }

        public Viewer Viewer { get; set; }

        /// <summary>
        /// Folder the built files are written to.
        /// </summary>
        public string OutputDir { get; set; }
    }
}
