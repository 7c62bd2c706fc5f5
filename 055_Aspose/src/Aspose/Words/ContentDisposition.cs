namespace Aspose.Words
{
    /// <summary>
    /// Specifies how an attachment is intended to be displayed.
    /// </summary>
    public enum ContentDisposition
    {
        /// <summary>
        /// Displays the attachment as a file attached to an e-mail message.
        /// </summary>
        Attachment = 0,
        /// <summary>
        /// Displays the attachment as the body content of the e-mail's message.
        /// </summary>
        Inline = 1
    }
}
