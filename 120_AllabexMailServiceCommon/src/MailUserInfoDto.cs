namespace Allabex.MailService.Common
{
    /// <summary>
    /// A sender or recipient of a mail message.
    /// </summary>
    public class MailUserInfoDto
    {
        /// <summary>
        /// Id of the user in the system.
        /// </summary>
        public int Uid { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Outside mail address the message goes to when it leaves the system.
        /// </summary>
        public string ExternalMailAddress { get; set; }

        /// <summary>
        /// The user is a system account (the news account), not a person.
        /// </summary>
        public bool IsSystemUser { get; set; }
    }
}
