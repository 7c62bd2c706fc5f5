/*
 * Builds GKU sending protocols in three modes, emails them and saves one batch of mail log rows.
 * ExecuteTaskAsync creates the in-memory log table, then runs SendMail1, SendMail2 and SendMail3
 * in that order. Each mode fetches a dataset for its mode number and TaskSettings.OnDate, where
 * table 0 holds SUBJECT and BODY and table 1 holds recipients; modes 2 and 3 also read later
 * tables as data/header pairs. Send errors are caught per mode and written to the log row, but a
 * failing fetch propagates and stops the later modes and the log save. When TaskSettings.Emails is
 * set, it replaces the recipients taken from the data.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.Utils.Settings.EOD;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Svod.Utils.Utils;
using Allabex.Utilities;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Формирование и передача на почту протоколов выгрузки в ГКУ.
    /// </summary>
    [TaskScheduler(taskIdentifier: "Svod.SendProtocolOfSendingGKU",
           title: "Формирование и передача на почту протоколов выгрузки в ГКУ",
           description: "Формирование и передача на почту протоколов выгрузки в ГКУ",
           supportTriggers: new[] { typeof(ScheduledTrigger) },
           settingsType: typeof(SendProtocolSettings))]
    public class SendProtocolOfSendingGKUTask : SvodSchedulerTask<SendProtocolSettings>
    {
        private readonly LoadDataProxy m_loadDataProxy;
        private readonly Mailer m_mailer;

        // Shared by all three modes for the current run. It is recreated at the start of each
        // ExecuteTaskAsync call, so the SendMail methods depend on running after that.
        private DataTable m_logTable;

        public SendProtocolOfSendingGKUTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps, LoadDataProxy loadDataProxy, Mailer mailer)
            : base(deps)
        {
            m_loadDataProxy = loadDataProxy;
            m_mailer = mailer;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // The mode column records which SendMail method produced the row (1, 2 or 3), and
            // issystem is set to 0 by every mode.
            m_logTable = new DataTable("tabMailLog");
            m_logTable.Columns.Add("mode", typeof(int));
            m_logTable.Columns.Add("email", typeof(string));
            m_logTable.Columns.Add("subject", typeof(string));
            m_logTable.Columns.Add("body", typeof(string));
            m_logTable.Columns.Add("sent_status", typeof(string));
            m_logTable.Columns.Add("description", typeof(string));
            m_logTable.Columns.Add("issystem", typeof(int));

            // The modes run one after another, so mode 1 mails go out before any mode 2 mail.
            await SendMail1(cancellationToken).ConfigureAwait(false);
            await SendMail2(cancellationToken).ConfigureAwait(false);
            await SendMail3(cancellationToken).ConfigureAwait(false);

            // Log rows are saved in a single call, and only when at least one was added; a run
            // with no rows writes nothing.
            if (m_logTable?.Rows is { Count: > 0 })
            {
                await m_mailer.SaveLogAsync(DataSource, m_logTable, cancellationToken).ConfigureAwait(false);
            }
        }

        // Mode 1 sends one mail with no attachments, using the subject and body from the first row
        // of table 0.
        private async Task SendMail1(CancellationToken cancellationToken)
        {
            var dataSet = await m_loadDataProxy.GetProtocolOfSendingGKUAsync(DataSource, 1, TaskSettings.OnDate, cancellationToken).ConfigureAwait(false);

            if (dataSet.HasTables(0))
            {
                var table = dataSet.GetTable(0);
                if (table.HasRows())
                {
                    var subject = table.Rows[0].GetString("SUBJECT", true);
                    var body = table.Rows[0].GetString("BODY", true);

                    var dataTable = dataSet.GetTable(1);
                    // Continues when table 1 has recipients or when Emails is configured; with
                    // neither, nothing is sent or logged.
                    if (dataTable.HasRows() || !string.IsNullOrEmpty(TaskSettings.Emails))
                    {
                        // Without configured Emails, the recipients are every non-empty EMAIL in
                        // table 1 joined by commas, e.g. rows A and B plus an empty one give
                        // "A,B". If that join is empty, nothing is sent.
                        var emails = string.IsNullOrEmpty(TaskSettings.Emails)
                            ? string.Join(",", dataTable.Rows.Cast<DataRow>().Where(row => !row["EMAIL"].IsDBNullOrEmpty()).Select(row => row["EMAIL"]).ToArray())
                            : TaskSettings.Emails;

                        if (!string.IsNullOrEmpty(emails))
                        {
                            // Uses AddNewRow, where modes 2 and 3 use NewRow with a later status
                            // check. The row starts as "sending" and is updated in place.
                            var logRow = m_logTable.AddNewRow();
                            logRow["mode"] = 1;
                            logRow["email"] = emails;
                            logRow["subject"] = subject;
                            logRow["body"] = body;
                            logRow["sent_status"] = "sending"; //отправка
                            logRow["description"] = string.Empty;
                            logRow["issystem"] = 0;

                            try
                            {
                                // A null attachment list, so this mode sends only the body.
                                await m_mailer.SendMailAsync(DataSource, emails, subject, body, null, cancellationToken).ConfigureAwait(false);
                                logRow["sent_status"] = "sent";
                            }
                            catch (Exception ex1)
                            {
                                // The error is saved through DataSource and copied into the log
                                // row but not rethrown, so modes 2 and 3 still run.
                                DataSource.SaveError(ex1.Message, ex1);
                                var description = ex1.Message + (ex1.InnerException != null ? " ---> " + ex1.InnerException.Message : string.Empty) + Environment.NewLine + ex1.StackTrace;
                                logRow["sent_status"] = "failed";
                                logRow["description"] = description;
                            }
                        }
                    }
                }
            }
        }
        // Mode 2 sends one mail per recipient row in table 1, each carrying spreadsheets filtered
        // to that row's organization. Unlike modes 1 and 3, it needs rows in table 1 even when
        // Emails is configured.
        private async Task SendMail2(CancellationToken cancellationToken)
        {
            var dataSet = await m_loadDataProxy.GetProtocolOfSendingGKUAsync(DataSource, 2, TaskSettings.OnDate, cancellationToken).ConfigureAwait(false);

            if (dataSet.HasTables(0))
            {
                var table = dataSet.GetTable(0);

                if (table.HasRows())
                {
                    var subject = table.Rows[0].GetString("SUBJECT", true);
                    var body = table.Rows[0].GetString("BODY", true);

                    var dataTable = dataSet.GetTable(1);
                    if (dataTable.HasRows())
                    {
                        foreach (DataRow emailRow in dataTable.Rows)
                        {
                            // With Emails configured, every row sends to those same addresses, so
                            // they receive one mail per organization row. A row with an empty
                            // EMAIL and no override is skipped.
                            var emails = string.IsNullOrEmpty(TaskSettings.Emails) ? emailRow.GetString("EMAIL") : TaskSettings.Emails;
                            if (!string.IsNullOrEmpty(emails))
                            {
                                // NewRow only creates a detached row; it joins the log in the
                                // finally block, and only when its status is final.
                                var logRow = m_logTable.NewRow();
                                logRow["mode"] = 2;
                                logRow["email"] = emails;
                                logRow["subject"] = subject;
                                logRow["body"] = body;
                                logRow["sent_status"] = "sending"; //отправка
                                logRow["description"] = string.Empty;
                                logRow["issystem"] = 0;

                                var files = new List<string>();
                                try
                                {

                                    // Tables from index 2 are read in pairs, with i as the data
                                    // table and i + 1 as its column definitions; e.g. 6 tables
                                    // give pairs (2,3) and (4,5), so at most two attachments.
                                    for (var i = 2; i < dataSet.Tables.Count; i = i + 2)
                                    {
                                        var item3Table = dataSet.GetTable(i);

                                        var item2Table = dataSet.GetTable(i + 1);
                                        // Headers map CODE to NAME from rows sorted by ORDER. A
                                        // duplicate CODE makes ToDictionary throw, which lands in
                                        // the catch and marks the mail failed.
                                        var headersDictionary = item2Table.Rows.Cast<DataRow>()
                                            .OrderBy(row => row["ORDER"])
                                            .ToDictionary(row => row.GetString("CODE"), row => row.GetString("NAME"));
                                        // Создаем копию item3Table, наполненную только данными по текущей организации

                                        var orgRecords = item3Table.Select($"[LINK_ORGANIZATION] = {emailRow.GetValue("LINK_ORGANIZATION", 0)}");
                                        // The filter compares LINK_ORGANIZATION with the recipient
                                        // row's value, or 0 when absent; e.g. 17 gives
                                        // "[LINK_ORGANIZATION] = 17". The length check is needed
                                        // because CopyToDataTable throws on an empty sequence, so
                                        // an organization with no records in a pair gets no file
                                        // from it.
                                        if (orgRecords.Length > 0)
                                        {
                                            // TaskSettings.AttachmentInArchive is passed through
                                            // to the helper; a null or empty result path is
                                            // skipped below.
                                            var file = await ExcelUtils.CreateXlsxFileAsync(
                                                headersDictionary,
                                                orgRecords.CopyToDataTable(),
                                                TaskSettings.AttachmentInArchive, null, false, cancellationToken).ConfigureAwait(false);
                                            if (!string.IsNullOrEmpty(file))
                                            {
                                                files.Add(file);
                                            }
                                        }
                                    }

                                    // If no pair produced a file, no mail is sent and the status
                                    // stays "sending", so the row is left out of the log.
                                    if (files.Count > 0)
                                    {
                                        await m_mailer.SendMailAsync(DataSource, emails, subject, body, files, cancellationToken).ConfigureAwait(false);
                                        logRow["sent_status"] = "sent";
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    DataSource.SaveError(ex1.Message, ex1);
                                    var description = ex1.Message + (ex1.InnerException != null ? " ---> " + ex1.InnerException.Message : string.Empty) + Environment.NewLine + ex1.StackTrace;
                                    logRow["sent_status"] = "failed";
                                    logRow["description"] = description;
                                }
                                finally
                                {
                                    // Only rows whose status ended as sent or failed are kept,
                                    // compared without regard to case.
                                    var status = logRow.GetString("sent_status");
                                    if (string.Equals(status, "sent", StringComparison.OrdinalIgnoreCase) ||
                                        string.Equals(status, "failed", StringComparison.OrdinalIgnoreCase))
                                    {
                                        m_logTable.Rows.Add(logRow);
                                    }

                                    // Empties only the local list; the created files on disk are
                                    // not touched here.
                                    files.Clear();
                                }
                            }
                        }
                    }
                }
            }
        }

        // Mode 3 sends one mail with recipients resolved as in mode 1, plus one attachment per
        // data/header pair built from the whole data table rather than from a single
        // organization's rows.
        private async Task SendMail3(CancellationToken cancellationToken)
        {
            var dataSet = await m_loadDataProxy.GetProtocolOfSendingGKUAsync(DataSource, 3, TaskSettings.OnDate, cancellationToken).ConfigureAwait(false);

            if (dataSet.HasTables(0))
            {
                var table = dataSet.GetTable(0);
                if (table.HasRows())
                {
                    var subject = table.Rows[0].GetString("SUBJECT", true);
                    var body = table.Rows[0].GetString("BODY", true);

                    var dataTable = dataSet.GetTable(1);
                    if (dataTable.HasRows() || !string.IsNullOrEmpty(TaskSettings.Emails))
                    {
                        var emails = string.IsNullOrEmpty(TaskSettings.Emails)
                            ? string.Join(",", dataTable.Rows.Cast<DataRow>().Where(row => !row["EMAIL"].IsDBNullOrEmpty()).Select(row => row["EMAIL"]).ToArray())
                            : TaskSettings.Emails;

                        if (!string.IsNullOrEmpty(emails))
                        {
                            var logRow = m_logTable.NewRow();
                            logRow["mode"] = 3;
                            logRow["email"] = emails;
                            logRow["subject"] = subject;
                            logRow["body"] = body;
                            logRow["sent_status"] = "sending"; //отправка
                            logRow["description"] = string.Empty;
                            logRow["issystem"] = 0;

                            var files = new List<string>();
                            try
                            {
                                for (var i = 2; i < dataSet.Tables.Count; i = i + 2)
                                {
                                    var item3Table = dataSet.GetTable(i);

                                    var item2Table = dataSet.GetTable(i + 1);
                                    var headersDictionary = item2Table.Rows.Cast<DataRow>()
                                        .OrderBy(row => row["ORDER"])
                                        .ToDictionary(row => row.GetString("CODE"), row => row.GetString("NAME"));

                                    // Receives a copy of the unfiltered data table, so every
                                    // record of the pair goes into the file and the dataset's own
                                    // table is not handed to the helper.
                                    var file = await ExcelUtils.CreateXlsxFileAsync(
                                        headersDictionary,
                                        item3Table.Copy(),
                                        TaskSettings.AttachmentInArchive, null, false, cancellationToken).ConfigureAwait(false);
                                    if (!string.IsNullOrEmpty(file))
                                    {
                                        files.Add(file);
                                    }
                                }

                                // As in mode 2, when no file was produced there is no mail, and
                                // the row is left out of the log.
                                if (files.Count > 0)
                                {
                                    await m_mailer.SendMailAsync(DataSource, emails, subject, body, files, cancellationToken).ConfigureAwait(false);
                                    logRow["sent_status"] = "sent";
                                }
                            }
                            catch (Exception ex1)
                            {
                                DataSource.SaveError(ex1.Message, ex1);
                                var description = ex1.Message + (ex1.InnerException != null ? " ---> " + ex1.InnerException.Message : string.Empty) + Environment.NewLine + ex1.StackTrace;
                                logRow["sent_status"] = "failed";
                                logRow["description"] = description;
                            }
                            finally
                            {
                                // Applies the same final-status rule as mode 2, so a mail still
                                // marked "sending" is not logged.
                                var status = logRow.GetString("sent_status");

                                if (string.Equals(status, "sent", StringComparison.OrdinalIgnoreCase) ||
                                    string.Equals(status, "failed", StringComparison.OrdinalIgnoreCase))
                                {
                                    m_logTable.Rows.Add(logRow);
                                }

                                files.Clear();
                            }
                        }
                    }
                }
            }
        }
    }
}
