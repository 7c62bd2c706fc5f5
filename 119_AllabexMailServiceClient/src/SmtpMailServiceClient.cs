/*
 * Turns a MailData into a MIME message and sends it over a new SMTP connection on each call.
 * Settings are read from options once, in the constructor. The sender's display name is paired
 * with the settings' From address, so every message leaves from one mailbox. Attachments without
 * data are left out.
 */
using Allabex.MailService.Common;
using MailKit.Net.Smtp;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using MimeKit;

namespace Allabex.MailService.Client;

/// <summary>
/// Sends the messages through the SMTP server of the settings: subject, text and attached files,
/// from the address of the settings under the sender's name, to every recipient that has an
/// outside address.
/// </summary>
public class SmtpMailServiceClient : IMailServiceClient
{
    private readonly MailServiceSettings m_settings;
    private readonly ILogger<SmtpMailServiceClient> m_logger;

    public SmtpMailServiceClient(IOptions<MailServiceSettings> settings, ILogger<SmtpMailServiceClient> logger)
    {
        m_settings = settings.Value;
        m_logger = logger;
    }

    public async Task SendMailAsync(MailData mailData, CancellationToken cancellationToken = default)
    {
        // Recipients with a blank or whitespace address are dropped; for example, three recipients
        // with one blank leave two. If none remain, the method throws before any connection is
        // made.
        var recipients = mailData.SendTo.Where(user => !string.IsNullOrWhiteSpace(user.ExternalMailAddress)).ToList();
        if (recipients.Count == 0)
            throw new InvalidOperationException("У получателей письма нет почтовых адресов.");

        var message = new MimeMessage();
        message.From.Add(new MailboxAddress(mailData.Sender?.DisplayName ?? string.Empty, m_settings.From));
        foreach (var recipient in recipients)
            message.To.Add(new MailboxAddress(recipient.DisplayName ?? string.Empty, recipient.ExternalMailAddress.Trim()));
        message.Subject = mailData.Theme ?? string.Empty;

        // TextBody is used before Body; when both are null the text part is empty.
        var body = new BodyBuilder { TextBody = mailData.TextBody ?? mailData.Body ?? string.Empty };
        foreach (var file in mailData.AttachedFiles.Where(file => file.Data != null))
            body.Attachments.Add(file.Name, file.Data);
        message.Body = body.ToMessageBody();

        using var client = new SmtpClient();
        // Any failing step throws to the caller, and the using block still disposes the client.
        await client.ConnectAsync(m_settings.Host, m_settings.Port, m_settings.SecureSocketOptions, cancellationToken);
        if (!string.IsNullOrEmpty(m_settings.UserName))
            await client.AuthenticateAsync(m_settings.UserName, m_settings.Password, cancellationToken);
        await client.SendAsync(message, cancellationToken);
        await client.DisconnectAsync(true, cancellationToken);

        // This line is reached only after a successful send.
        m_logger.LogInformation("Письмо \"{Theme}\" отправлено: {Recipients}", mailData.Theme, string.Join(", ", recipients.Select(r => r.ExternalMailAddress)));
    }
}
