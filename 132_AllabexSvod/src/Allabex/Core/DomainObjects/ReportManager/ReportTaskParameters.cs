using System;
using Allabex.Core.ReportManager.Enumerators;

namespace Allabex.Core.DomainObjects.ReportManager
{
    /// <summary>
    /// Base parameters of a report task: the task, the document, its format and where its files go.
    /// </summary>
    [Serializable]
    public class ReportTaskParameters
    {
        public Guid TaskId { get; set; }

        public string DocumentCode { get; set; }

        public string FileName { get; set; }

        public string VariantName { get; set; }

        public ReportFormatEnum ReportFormat { get; set; }

        /// <summary>
        /// Folder the built files are written to.
        /// </summary>
        public string OutputDir { get; set; }

        public object[] Params { get; set; }

        /// <summary>The viewer that shows the printed report (see <see cref="ViewerPrintFormat.Viewer"/>).</summary>
        public string Viewer { get; set; }
    }
}
