using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.FileArchive
{
    /// <summary>
    /// An electronic card of the file archive to be made: its name, the files it holds and the
    /// document it comes from, with the card's attributes (code to value).
    /// </summary>
    [Serializable]
    public class EcardInstance
    {
        public string Name { get; set; }

        /// <summary>
        /// Link of the document the card is made from; null when it is made from files alone.
        /// </summary>
        public string DocLink { get; set; }

        /// <summary>
        /// Paths of the card's files in the file storage.
        /// </summary>
        public List<string> Files { get; set; } = new List<string>();

        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
    }
}
