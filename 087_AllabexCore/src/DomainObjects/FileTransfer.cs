using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A built file handed to the document storage: the link of the document it was saved as.
    /// </summary>
    [Serializable]
    public class FileTransfer
    {
        public string Link { get; set; }
    }
}
