using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Result of a finished print task as the print task service reports it: the task, its state and
    /// the paths of the built files in the upload storage.
    /// </summary>
    public class PrintResultData
    {
        public Guid TaskId { get; set; }

        public string Title { get; set; }

        public string Status { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Paths of the result files in the upload storage ("UPLOAD...").
        /// </summary>
        public List<string> ResultFiles { get; set; } = new List<string>();

        /// <summary>
        /// What the reports were made for (the document, its object and variant).
        /// </summary>
        public ReportTaskParameters InputParams { get; set; }

        /// <summary>
        /// The files made to be saved with the document.
        /// </summary>
        public PrintResultOutputParams OutputParams { get; set; }
    }
}
