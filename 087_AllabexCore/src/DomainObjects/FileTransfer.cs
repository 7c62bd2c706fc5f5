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

        /// <summary>Link of the card of the electronic archive the file was put in.</summary>
        public int EcardLink { get; set; }

        /// <summary>Link of the document the file comes from.</summary>
        public string DocLink { get; set; }
    }
}
