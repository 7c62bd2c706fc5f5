using System.Data;
using Allabex.Core.Data;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainModels.Scheduler
{
    /// <summary>
    /// The journals of what the exports to the outside systems sent (by mode: 1 GKU, 2 KSP, 4 AM),
    /// mailed to their recipients as a spreadsheet (dbo.get_export_journal).
    /// </summary>
    public class SavedFormExportKSP
    {
        private readonly Allabex.DbClient.DbAccessProvider m_dbAccessProvider;
        private readonly Mailer m_mailer;

        public SavedFormExportKSP(Allabex.DbClient.DbAccessProvider dbAccessProvider, Mailer mailer)
        {
            m_dbAccessProvider = dbAccessProvider;
            m_mailer = mailer;
        }

        /// <summary>
        /// Mails the journal as <see cref="SendMailJurnalAsync"/> does, for a background operation, over
        /// the data base of <paramref name="settings"/> (its connection with the decrypted password).
        /// </summary>
        public static void SendMailJurnal(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, Allabex.Core.DomainObjects.RemoteMessagingSettings settings,
            int mode, DateTime? beginDate, DateTime? endDate)
        {
            var dataSource = new DataSource(settings.ConnectionSettings);
            dataSource.Connection.Password = settings.DecryptedPassword;
            var dbAccessProvider = new Allabex.DbClient.DbAccessProvider();
            new SavedFormExportKSP(dbAccessProvider, new Mailer(new Allabex.Svod.DomainModels.Options.OptionsLoader(dbAccessProvider)))
                .SendMailJurnalAsync(dataSource, mode, beginDate, endDate).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Sends the reports of the organisations <paramref name="organizations"/> for the period
        /// <paramref name="period"/> of <paramref name="year"/> to the financial management system's
        /// queue; nonzero: the send failed.
        /// </summary>
        public static int SendMQFM(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, DataSource dataSource, int year, object period, object organizations)
        {
            throw new NotSupportedException("The protocol of the financial management system's queue (MQ FM) is shown in no part.");
        }

        /// <summary>
        /// Mails the journal of the mode <paramref name="mode"/> from <paramref name="beginDate"/> to
        /// <paramref name="endDate"/> (the current day without dates) to the recipients of its
        /// template and logs the message; a journal without records is not sent.
        /// </summary>
        public async Task SendMailJurnalAsync(DataSource dataSource, int mode, DateTime? beginDate, DateTime? endDate, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var journal = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.get_export_journal", 3,
                cancellationToken, dbAccess.CreateParameter("mode", mode),
                dbAccess.CreateParameter("beginDate", beginDate.HasValue ? beginDate.Value : DBNull.Value),
                dbAccess.CreateParameter("endDate", endDate.HasValue ? endDate.Value : DBNull.Value)).ConfigureAwait(false);
            if (!journal.HasRows(0) || !journal.HasRows(1))
                return;

            var template = journal.GetTable(0).Rows[0];
            var emails = template.GetString("EMAILS", true);
            if (string.IsNullOrEmpty(emails))
                return;
            var subject = template.GetString("SUBJECT", true);
            var body = template.GetString("BODY", true);
            var headers = journal.GetTable(2).Rows.Cast<DataRow>().OrderBy(row => row["ORDER"])
                .ToDictionary(row => row.GetString("CODE"), row => row.GetString("NAME"));
            var file = await ExcelUtils.CreateXlsxFileAsync(headers, journal.GetTable(1), false, null, false, cancellationToken).ConfigureAwait(false);
            var status = "sent";
            var description = string.Empty;
            try
            {
                await m_mailer.SendMailAsync(dataSource, emails, subject, body, new List<string> { file }, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                status = "failed";
                description = ex.Message + (ex.InnerException != null ? " ---> " + ex.InnerException.Message : string.Empty);
                throw;
            }
            finally
            {
                File.Delete(file);
                await m_mailer.SaveLogAsync(dataSource, (short)mode, emails, subject, body, status, description, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
