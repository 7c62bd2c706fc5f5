using Allabex.MailService.Common;

namespace Allabex.MailService.Client;

/// <summary>
/// Sends mail messages out of the system.
/// </summary>
public interface IMailServiceClient
{
    /// <summary>
    /// Sends the message to the outside addresses of its recipients.
    /// </summary>
    Task SendMailAsync(MailData mailData, CancellationToken cancellationToken = default);
}
