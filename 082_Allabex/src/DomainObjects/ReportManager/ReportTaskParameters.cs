using System;
using System.Collections.Generic;
using Allabex.Core.DomainObjects;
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

        /// <summary>
        /// Name of the document as the user sees it (the title of a list printed).
        /// </summary>
        public string RealDocumentName { get; set; }

        public string FileName { get; set; }

        public ReportFormatEnum ReportFormat { get; set; }

        /// <summary>
        /// Whether the documents printed are put into one file.
        /// </summary>
        public bool GroupToOneFile { get; set; }

        /// <summary>
        /// Mask the names of the built files are made by.
        /// </summary>
        public string FileNameMask { get; set; }

        /// <summary>
        /// Whether the note is kept with the built file.
        /// </summary>
        public bool IsSavePrim { get; set; }

        /// <summary>
        /// Note of the user on the print.
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Link of the report variant printed.
        /// </summary>
        public int? VariantLink { get; set; }

        /// <summary>
        /// Whether the built files go to the file archive.
        /// </summary>
        public bool IsArchive { get; set; }

        public Viewer Viewer { get; set; }

        /// <summary>
        /// Folder the built files are written to.
        /// </summary>
        public string OutputDir { get; set; }

        /// <summary>
        /// Name of the report variant printed; the built file is named after it when set.
        /// </summary>
        public string VariantName { get; set; }

        /// <summary>
        /// User the print is made for.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Attachments printed with the document: by name, the path of the file (after the download,
        /// the path of its copy in the user's folder; empty when not finished, null when not found).
        /// </summary>
        public Dictionary<string, string> PathPrils { get; set; }

        /// <summary>
        /// Signatures of the document, for its stamp.
        /// </summary>
        public List<CertInfo> Certs { get; set; }

        public string DocumentLink { get; set; }

        public string OriginalCode { get; set; }

        public string ReportCode { get; set; }

        public int? SvodReportLink { get; set; }

        public int? ReportLink { get; set; }

        public string DateInfo { get; set; }
    }
}
