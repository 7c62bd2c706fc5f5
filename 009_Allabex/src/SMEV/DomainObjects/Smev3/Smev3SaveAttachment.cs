using System.IO;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// An attachment to store for a message (LinkUp). Its content is either in FileData or in the
    /// file TempFile.
    /// </summary>
    [Serializable]
    public class Smev3SaveAttachment
    {
        /// <summary>
        /// Name of the command argument that carries the attachments.
        /// </summary>
        public const string AttachmentsParameterName = "attachments";

        /// <summary>
        /// Link of the stored attachment, set when it is saved.
        /// </summary>
        public int Link { get; set; }

        /// <summary>
        /// Link of the message the attachment belongs to.
        /// </summary>
        public int LinkUp { get; set; }

        public Guid Uuid { get; set; }

        public string FileName { get; set; }

        public byte[] FileData { get; set; }

        public string TempFile { get; set; }

        /// <summary>
        /// Hash check made after saving.
        /// </summary>
        public Smev3SaveAttachmentCheck SaveCheck { get; set; } = new Smev3SaveAttachmentCheck();

        /// <summary>
        /// A stream over the content; the caller disposes it.
        /// </summary>
        public Stream GetFileDataStream()
        {
            return FileData != null ? new MemoryStream(FileData, false) : File.OpenRead(TempFile);
        }

        public byte[] GetFileData()
        {
            return FileData ?? File.ReadAllBytes(TempFile);
        }
    }
}
