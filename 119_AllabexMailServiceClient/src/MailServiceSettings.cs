using MailKit.Security;

namespace Allabex.MailService.Client;

/// <summary>
/// Settings of the mail server the messages are sent through (section "MailService").
/// </summary>
public class MailServiceSettings
{
    public const string NAME = "MailService";

    /// <summary>
    /// Host of the SMTP server; without it the client is not registered.
    /// </summary>
    public string Host { get; set; }

    public int Port { get; set; } = 25;

    /// <summary>
    /// TLS of the connection; by default as the server offers it.
    /// </summary>
    public SecureSocketOptions SecureSocketOptions { get; set; } = SecureSocketOptions.Auto;

    /// <summary>
    /// Account on the server; without it the messages are sent without signing in.
    /// </summary>
    public string UserName { get; set; }

    public string Password { get; set; }

    /// <summary>
    /// Address the messages are sent from.
    /// </summary>
    public string From { get; set; }
}
