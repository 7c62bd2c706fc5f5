using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A file of an unloaded structure of documents: its name and either its text, or (remote data) its
    /// path in the attachments storage (several paths separated by ';').
    /// </summary>
    [Serializable]
    public class DocumentStructureFile
    {
        public string FileName { get; set; }

        public string FileData { get; set; }

        public bool RemoteData { get; set; }

        public string RemoteFilePath { get; set; }
    }
}
