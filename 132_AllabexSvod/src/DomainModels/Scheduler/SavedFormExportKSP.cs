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
                dbAccess.CreateParameter("beginDate", beginDate.HasValue ? (object)beginDate.Value : DBNull.Value),
                dbAccess.CreateParameter("endDate", endDate.HasValue ? (object)endDate.Value : DBNull.Value)).ConfigureAwait(false);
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
