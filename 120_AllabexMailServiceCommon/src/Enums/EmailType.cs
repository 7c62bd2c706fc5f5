namespace Allabex.MailService.Common.Enums
{
    /// <summary>
    /// Kind (folder) of a mail message.
    /// </summary>
    public enum EmailType
    {
        Income = 0,

        Outcome = 1,

        Draft = 2,

        /// <summary>
        /// A message that leaves the system: it is sent to the recipients' outside mail addresses.
        /// </summary>
        External = 3,

        /// <summary>
        /// A message of the news account, shown as news.
        /// </summary>
        MessageEmail = 4
    }
}
