using System;
using System.Collections.Generic;
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// The result of a batch export of a report: a file per correspondent (document) made, the HTML
    /// protocol whose links name the files by guid (ProtocolGuidFilesMap: guid -> full path), and what
    /// the files are saved to the document storage with (the report, its object and variant, signing).
    /// </summary>
    [Serializable]
    public class BatchExportPrimaryService
    {
        public string Protocol { get; set; }

        public Dictionary<string, string> ProtocolGuidFilesMap { get; set; } = new Dictionary<string, string>();

        public List<ResultFileForSave> FileInfoCorrBcorr { get; set; } = new List<ResultFileForSave>();

        /// <summary>The report's (document's) code.</summary>
        public string Code { get; set; }

        /// <summary>The code of the object the report is printed from.</summary>
        public string ObjCode { get; set; }

        /// <summary>The link of the report's variant.</summary>
        public int? ObjectVar { get; set; }

        public string ReporName { get; set; }

        /// <summary>When the report was made, as its note shows it.</summary>
        public string ReportDateInfo { get; set; }

        public bool? IsSign { get; set; }

        public string CertSN { get; set; }

        public List<string> AnaliticDescList { get; set; }
    }
}
