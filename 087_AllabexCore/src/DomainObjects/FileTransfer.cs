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

        public FileTransfer()
        {
        }

        /// <summary>
        /// A local file to hand to the storage: its name and size.
        /// </summary>
        public FileTransfer(string filePath)
        {
            var file = new System.IO.FileInfo(filePath);
            Name = file.Name;
            FileName = file.Name;
            FilePath = file.FullName;
            Size = file.Exists ? file.Length : 0;
        }

        public string Name { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Where the local file is; empty once only the storage holds it.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// The file's path in the storage, once handed to it.
        /// </summary>
        public string FileStoragePath { get; set; }

        public long Size { get; set; }
    }
}
