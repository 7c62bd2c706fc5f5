using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The structure of documents as it is unloaded: its text and the files that go with it.
    /// </summary>
    [Serializable]
    public class DocumentStructure
    {
        /// <summary>
        /// The structure's text.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// The files that go with the structure.
        /// </summary>
        public List<DocumentStructureFile> AdditionalFiles { get; set; } = new List<DocumentStructureFile>();
    }
}
