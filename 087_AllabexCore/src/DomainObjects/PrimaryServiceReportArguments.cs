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
    }
}
