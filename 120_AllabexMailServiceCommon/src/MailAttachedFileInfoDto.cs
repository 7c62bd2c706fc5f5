namespace Allabex.MailService.Common
{
    /// <summary>
    /// A file attached to a mail message.
    /// </summary>
    public class MailAttachedFileInfoDto
    {
        /// <summary>
        /// Id of the attachment; -1 for one not yet saved.
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Content of the file; null once it has been written out to the user's folder.
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Key of the file in the user's folder of received files.
        /// </summary>
        public string UidCache { get; set; }
    }
}
