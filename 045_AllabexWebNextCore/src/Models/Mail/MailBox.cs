using Allabex.Core.DomainObjects.MailManager;

namespace Allabex.WebNext.Core.Models.Mail;

/// <summary>
/// The user's mailbox as the page shows it: the messages and the count of unread incoming ones.
/// </summary>
public class MailBox
{
    /// <summary>
    /// The messages of the mailbox.
    /// </summary>
    public MailGroupOutcome Mgo { get; set; }

    /// <summary>
    /// Unread incoming messages.
    /// </summary>
    public int NotReadInbox { get; set; }

    /// <summary>
    /// Unread incoming messages marked important.
    /// </summary>
    public int NotReadInboxImportant { get; set; }
}
