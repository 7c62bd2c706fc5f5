namespace Allabex.MailService.Common
{
    /// <summary>
    /// A document the mail message refers to.
    /// </summary>
    public class MailRelatedDocumentInfoDto
    {
        /// <summary>
        /// Code of the object (kind of document).
        /// </summary>
        public string ObjCode { get; set; }

        /// <summary>
        /// Id of the document.
        /// </summary>
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
