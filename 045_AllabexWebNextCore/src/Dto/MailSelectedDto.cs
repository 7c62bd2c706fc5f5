using Allabex.MailService.Common;
using Allabex.WebNext.Core.Models.Mail;

namespace Allabex.WebNext.Core.Dto;

/// <summary>
/// A message opened by the user, with the unread counts after it was marked read.
/// </summary>
public class MailSelectedDto
{
    /// <summary>
    /// The unread counts; null when the message was not marked read.
    /// </summary>
    public MailBox MailBox { get; set; }

    /// <summary>
    /// The message; null when the user may not read it.
    /// </summary>
    public MailData MailData { get; set; }
}
