namespace Allabex.MailService.Common.Enums
{
    /// <summary>
    /// Importance of a mail message.
    /// </summary>
    public enum MailState
    {
        Normal = 0,

        Important = 1,

        /// <summary>
        /// A message not yet marked either way (news items are made so).
        /// </summary>
        New = 2
    }
}
