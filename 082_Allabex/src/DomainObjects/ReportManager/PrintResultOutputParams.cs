using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// The files a print made to be saved with the document, and its notes.
    /// </summary>
    [Serializable]
    public class PrintResultOutputParams
    {
        public List<ResultFileForSave> ResultFilesForSave { get; set; } = new List<ResultFileForSave>();

        public List<string> Notes { get; set; }
    }

    /// <summary>
    /// One file made for a correspondent: the file, its document and the correspondent's fields.
    /// </summary>
    [Serializable]
    public class ResultFileForSave
    {
        public string FileName { get; set; }

        public string DocumentCode { get; set; }

        public string DocumentName { get; set; }

        public string Note { get; set; }

        public Dictionary<string, List<object>> CorrBcorrFields { get; set; }

        /// <summary>The correspondent's short name.</summary>
        public string CorrSName { get; set; }

        /// <summary>The name of the report's variant the file was made with.</summary>
        public string VariantName { get; set; }
    }
}
