using System.Data;
using System.Net;
using System.Net.Mail;
using Allabex.Core.Data;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// Sends the mail of the exchange jobs through the SMTP server of the options (MAIL_SERVER,
    /// MAIL_PORT, MAIL_SSL, MAIL_USER, MAIL_PWD, from MAIL_EMAIL under MAIL_EMAIL_DISPLAY) and keeps
    /// the log of what was sent (dbo.save_mail_log).
    /// </summary>
    public class Mailer
    {
        private static readonly string[] s_mailOptions = { "MAIL_EMAIL", "MAIL_EMAIL_DISPLAY", "MAIL_PORT", "MAIL_PWD", "MAIL_SERVER", "MAIL_SSL", "MAIL_USER" };

        private readonly OptionsLoader m_optionsLoader;

        public Mailer(OptionsLoader optionsLoader)
        {
            m_optionsLoader = optionsLoader;
        }

        /// <summary>
        /// Sends the message to the addresses of <paramref name="emails"/> (separated by commas or
        /// semicolons) with the files attached (none when null).
        /// </summary>
        public async Task SendMailAsync(DataSource dataSource, string emails, string subject, string body, List<string> files, CancellationToken cancellationToken = default)
        {
            var options = await m_optionsLoader.GetOptionsAsync(dataSource, s_mailOptions).ConfigureAwait(false);
            using var message = new MailMessage
            {
                From = new MailAddress(options.GetString("MAIL_EMAIL", ""), options.GetString("MAIL_EMAIL_DISPLAY", "")),
                Subject = subject ?? string.Empty,
                Body = body ?? string.Empty
            };
            foreach (var email in emails.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                message.To.Add(new MailAddress(email.Trim()));
            if (files != null)
            {
                foreach (var file in files)
                    message.Attachments.Add(new Attachment(file));
            }

            using var smtp = new SmtpClient
            {
                Host = options.GetString("MAIL_SERVER", ""),
                Port = options.GetValue<int>("MAIL_PORT", 25),
                EnableSsl = options.GetValue<bool>("MAIL_SSL", false),
                DeliveryMethod = SmtpDeliveryMethod.Network
            };
            var user = options.GetString("MAIL_USER", "");
            if (!string.IsNullOrEmpty(user))
                smtp.Credentials = new NetworkCredential(user, options.GetString("MAIL_PWD", ""));
            await smtp.SendMailAsync(message, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Saves the log of the messages (table tabMailLog: mode, email, subject, body, sent_status,
        /// description, issystem).
        /// </summary>
        public async Task SaveLogAsync(DataSource dataSource, DataTable logTable, CancellationToken cancellationToken = default)
        {
            var data = new DataSet();
            data.Tables.Add(logTable.Copy());
            await SaveDataModel2.SaveDataAsync(dataSource, new SaveDataIdentifier2
            {
                EntityID = "SAVE_MAIL_LOG",
                StoredProcedure = "dbo.save_mail_log",
                SaveData = data
            }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Saves the log of one message of the kind <paramref name="mode"/>.
        /// </summary>
        public Task SaveLogAsync(DataSource dataSource, short mode, string emails, string subject, string body, string sentStatus, string description,
            CancellationToken cancellationToken = default)
        {
            var logTable = new DataTable("tabMailLog")
            {
                Columns = { { "mode", typeof(int) }, { "email", typeof(string) }, { "subject", typeof(string) }, { "body", typeof(string) },
                    { "sent_status", typeof(string) }, { "description", typeof(string) }, { "issystem", typeof(int) } }
            };
            logTable.Rows.Add(mode, emails, subject, body, sentStatus, description, 0);
            return SaveLogAsync(dataSource, logTable, cancellationToken);
        }
    }
}
