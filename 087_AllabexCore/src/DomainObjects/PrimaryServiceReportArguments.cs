using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// One file of a batch of built reports and how it was handed to the document storage.
    /// </summary>
    [Serializable]
    public class PrimaryServiceReportArguments
    {
        public FileTransfer FileTransfer { get; set; }

        /// <summary>
        /// The fields of the correspondent the file was made for, by name (link1: the document's link).
        /// </summary>
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<object>> CorrFields { get; set; }

        public string CorSName { get; set; }

        public string Note { get; set; }

        public string DocumentCode { get; set; }

        public string DocumentLink { get; set; }

        public string DocumentName { get; set; }

        public string ObjectCode { get; set; }

        public int? VariantLink { get; set; }

        public string VariantName { get; set; }

        public string NoteDate { get; set; }
    }
}
