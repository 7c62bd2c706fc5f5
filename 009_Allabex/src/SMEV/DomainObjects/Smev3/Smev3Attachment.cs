using System.IO;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// A stored attachment. Its content is in Data, or, for large attachments read for the
    /// service, in the file TempFile.
    /// </summary>
    [Serializable]
    public class Smev3Attachment
    {
        public int Link { get; set; }

        public Guid RowGuid { get; set; }

        public int LinkUp { get; set; }

        public Guid Uuid { get; set; }

        public string Name { get; set; }

        public byte[] Data { get; set; }

        public string TempFile { get; set; }

        /// <summary>
        /// A stream over the content; the caller disposes it.
        /// </summary>
        public Stream GetDataStream()
        {
            return Data != null ? new MemoryStream(Data, false) : File.OpenRead(TempFile);
        }
    }
}
