/*
 * Runs two scheduled mail jobs against the shared database, with a local SmtpSink capturing what
 * they send. Each test loads its scripts, seeds templates, recipients and records, and points the
 * mail settings at the sink's port through dbo.set_val. It then looks up the job type by name,
 * builds it with Activator.CreateInstance and runs it. Assertions check the captured messages'
 * recipients and bodies, and then the rows the job wrote to dbo.mail_log.
 */
using System.Text.RegularExpressions;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Settings.EOD;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// Through IClassFixture, both tests share one SvodDatabase, so rows written by one can still
    /// be there when the other runs.
    /// </summary>
    public class MailJobTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public MailJobTests(SvodDatabase db) => m_db = db;

        [Fact]
        public async Task SendProtocolOfSendingGKU_MailsTheSummaryToAllAndEachOrganisationItsRecordsAndLogsThem()
        {
            // The sink is disposed when the test ends, after the assertions have read its
            // messages.
            using var smtp = new SmtpSink();
            // The script is read from the test output directory and run whole.
            await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "gku_protocol.sql")));
            // The sink's port is passed as a parameter in text form, because set_val stores the
            // setting as a character value.
            await m_db.ExecuteAsync(@"insert into dbo.gku_protocol_template values (1, 'Итоги', 'Выгрузка в ГКУ'), (2, 'Ваш протокол', 'Во вложении');
                insert into dbo.gku_recipient values (1, 'a@x.ru'), (2, 'b@x.ru');
                insert into dbo.gku_export_log (link_organization, organization_code, form_code, result) values (1, '001', 'F1', 'ok'), (1, '001', 'F2', 'ok');
                select dbo.set_val('MAIL_SERVER', 'CHAR_VALUE', '127.0.0.1'); select dbo.set_val('MAIL_PORT', 'CHAR_VALUE', @port);
                select dbo.set_val('MAIL_EMAIL', 'CHAR_VALUE', 'svod@x.ru')", new Npgsql.NpgsqlParameter("port", smtp.Port.ToString()));

            // The job type is looked up by its registered name, and the test fails here if no type
            // is registered under it.
            Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("Svod.SendProtocolOfSendingGKU", out var type));
            var deps = new SvodSchedulerTaskDeps<SendProtocolSettings>(new SendProtocolSettings(), null, m_db.DataSource, null);
            // Activator passes the arguments to the job's constructor in order, so they must match
            // its parameter list. The cast to the generic base gives access to RunAsync.
            await ((SvodSchedulerTask<SendProtocolSettings>)Activator.CreateInstance(type, deps, new LoadDataProxy(), new Mailer(new OptionsLoader()))).RunAsync(CancellationToken.None);

            // Two messages are expected: the summary to every recipient, and one for the only
            // organisation with export log rows, organisation 1.
            Assert.Equal(2, smtp.Messages.Count);
            Assert.Equal(new[] { "a@x.ru", "b@x.ru" }, smtp.Messages[0].To);
            // The summary carries no spreadsheet; only the organisation's message has one.
            Assert.DoesNotContain("xlsx", smtp.Messages[0].Data);
            Assert.Equal(new[] { "a@x.ru" }, smtp.Messages[1].To);
            // The regex takes the attachment's file name from the MIME name parameter, with or
            // without quotes. The same name is used to delete the job's copy in the temp folder.
            var attachment = Regex.Match(smtp.Messages[1].Data, @"name=""?([\w.]+\.xlsx)").Groups[1].Value;
            File.Delete(Path.Combine(Path.GetTempPath(), attachment));
            Assert.NotEmpty(attachment);
            // Excluding the journal subject leaves out the row the other test in this class logs.
            // Ordering by mode puts the summary, mode 1, before the organisation's message, mode
            // 2.
            Assert.Equal(new[] { "1|a@x.ru,b@x.ru|sent", "2|a@x.ru|sent" }, await m_db.QueryAsync("select mode || '|' || email || '|' || sent_status from dbo.mail_log where subject <> 'Журнал ГКУ' order by mode"));
        }

        [Fact]
        public async Task ExportToGKUJurnal_MailsTheJournalOfItsModeOfTheDayAsASpreadsheetAndLogsIt()
        {
            using var smtp = new SmtpSink();
            foreach (var script in new[] { "gku_protocol.sql", "export_journal.sql" })
                await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, script)));
            // Template 1 lists two recipients separated by a semicolon. The journal gets a mode 1
            // row and a mode 2 row dated today, plus a mode 1 row dated two days back.
            await m_db.ExecuteAsync(@"insert into dbo.export_journal_template values (1, 'Журнал ГКУ', 'Во вложении', 'a@x.ru;b@x.ru'), (2, 'Журнал КСП', '', 'c@x.ru');
                insert into dbo.export_journal (mode, organization_code, form_code, result) values (1, '001', 'F1', 'ok'), (2, '002', 'F2', 'ok');
                insert into dbo.export_journal (mode, export_date, organization_code) values (1, now() - interval '2 days', '003');
                select dbo.set_val('MAIL_SERVER', 'CHAR_VALUE', '127.0.0.1'); select dbo.set_val('MAIL_PORT', 'CHAR_VALUE', @port);
                select dbo.set_val('MAIL_EMAIL', 'CHAR_VALUE', 'svod@x.ru')", new Npgsql.NpgsqlParameter("port", smtp.Port.ToString()));

            // This job is built from the settings deps and the SavedFormExportKSP instance, in
            // that order.
            Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("Svod.ExportToGKU.Jurnal", out var type));
            var deps = new SvodSchedulerTaskDeps<RemoteMessagingSettings>(new RemoteMessagingSettings(), null, m_db.DataSource, null);
            var journals = new SavedFormExportKSP(new Allabex.DbClient.DbAccessProvider(), new Mailer(new OptionsLoader()));
            await ((SvodSchedulerTask<RemoteMessagingSettings>)Activator.CreateInstance(type, deps, journals)).RunAsync(CancellationToken.None);

            // Exactly one message is expected, sent to template 1's two recipients after its
            // semicolon list is split.
            var message = Assert.Single(smtp.Messages);
            Assert.Equal(new[] { "a@x.ru", "b@x.ru" }, message.To);
            // the spreadsheet holds the header and the one record of the mode of the day
            var xlsx = Regex.Match(message.Data, @"name=""?\w+\.xlsx[\s\S]*?\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)").Groups[1].Value;
            // The header row is read from its first cell and each data row from its second cell.
            // Expecting only "001" means both the row from two days back ("003") and the mode 2
            // row ("002") were left out.
            using (var workbook = new ClosedXML.Excel.XLWorkbook(new MemoryStream(Convert.FromBase64String(xlsx))))
                Assert.Equal(new[] { "Дата передачи", "001" }, workbook.Worksheet(1).RowsUsed().Select(r => r.Cell(r.RowNumber() == 1 ? 1 : 2).GetString()));
            // The log keeps the recipient list exactly as the template holds it, semicolon
            // included.
            Assert.Equal(new[] { "1|a@x.ru;b@x.ru|sent" }, await m_db.QueryAsync("select mode || '|' || email || '|' || sent_status from dbo.mail_log where subject = 'Журнал ГКУ'"));
        }
    }
}
