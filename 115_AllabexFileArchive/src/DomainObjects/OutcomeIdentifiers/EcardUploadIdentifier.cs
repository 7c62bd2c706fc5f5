using System.Collections.Generic;
using Allabex.Core.DomainObjects;

namespace Allabex.FileArchive.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// An upload of documents to the electronic archive that has completed: the file transfers it made
    /// (each the card it filled and the document it came from).
    /// </summary>
    public class EcardUploadIdentifier
    {
        public List<FileTransfer> FileTransfers { get; set; }
    }
}
