/*
 * Imports reporting forms received over a message queue and emails each import protocol.
 * ExecuteTaskAsync resolves a read-mode MQModel, loads the recipient list and the subject and body
 * templates from options, builds the model, then imports every file it returns. Each non-empty
 * protocol is mailed as an HTML attachment, and its text form is collected into
 * TaskState.ResultText. If anything in that pipeline throws, the error text is mailed as a TXT
 * attachment and the exception is rethrown. SendProtocolOnMailAsync writes the protocol to a
 * temporary file, mails it and records a mail log entry for each attempt.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Utilities;
using PathHelper = Allabex.Core.Utils.PathHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Загрузка отчетных форм из УМ АИС УБП.
    /// </summary>
    [TaskScheduler("Svod.ReadMQ.Auto", "Загрузка отчетных форм из УМ АИС УБП", "Загрузка отчетных форм из УМ АИС УБП",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class ReadMQAutoTask : SvodSchedulerTask<RemoteMessagingSettings>
    {
        private readonly OptionsLoader m_optionsLoader;
        private readonly Mailer m_mailer;

        public ReadMQAutoTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps, OptionsLoader optionsLoader, Mailer mailer)
            : base(deps)
        {
            m_optionsLoader = optionsLoader;
            m_mailer = mailer;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            #region Инициализация

            // Model resolution and option loading happen before the try block, so a failure at
            // this stage propagates without any error mail.
            var mqIdentifier = new MQIdentifier { Mode = "READ" };
            var mqModel = await SvodStaticModelProvider.ResolveModelAsync<MQModel>(DataSource, mqIdentifier, cancellationToken);
            var optionValues = await m_optionsLoader.GetOptionsAsync(DataSource, new[] { "READ_EMAIL", "READ_TEMPLATE_SUBJECT", "READ_TEMPLATE_BODY" }).ConfigureAwait(false);
            // Missing options fall back to empty strings, so an absent template gives an empty
            // subject or body rather than an error.
            var emails = optionValues.GetString("READ_EMAIL", string.Empty);
            var subject = optionValues.GetString("READ_TEMPLATE_SUBJECT", string.Empty);
            var body = optionValues.GetString("READ_TEMPLATE_BODY", string.Empty);

            #endregion

            try
            {
                await mqModel.BuildAsync(cancellationToken: cancellationToken).ConfigureAwait(false);

                var resultText = new StringBuilder();
                var fileList = await mqModel.GetFilesAsync(cancellationToken);
                // A null or empty list leaves ResultText as an empty string.
                if (fileList != null && fileList.Count > 0)
                {
                    // The import date is taken once per run, so every form in the batch gets the
                    // same day.month.year value.
                    var onDate = $"{DateTime.Now:dd.MM.yyyy}";
                    foreach (var item in fileList)
                    {
                        // Each item is deconstructed as a three-part tuple; formCode only feeds
                        // the placeholders, while messageId and xmlFile go to ImportAsync.
                        var (messageId, formCode, xmlFile) = item;
                        var protocol = await mqModel.ImportAsync(messageId, xmlFile, cancellationToken).ConfigureAwait(false);

                        // An empty protocol means no mail and nothing appended to the result text.
                        if (!string.IsNullOrEmpty(protocol))
                        {
                            // Both placeholders are replaced literally, e.g. the template "Форма
                            // «Код формы»" with formCode F1 becomes "Форма F1". Templates without
                            // the placeholders pass through unchanged.
                            var subjectForm = subject.Replace("«Код формы»", formCode).Replace("«Дата импорта»", onDate);
                            var bodyForm = body.Replace("«Код формы»", formCode).Replace("«Дата импорта»", onDate);
                            await SendProtocolOnMailAsync(emails, subjectForm, bodyForm, protocol, "html", cancellationToken).ConfigureAwait(false);

                            // Protocols are appended back to back with no separator between forms.
                            resultText.Append(ModelUtils.HtmlToText(protocol));
                        }
                    }
                }


                TaskState.ResultText = resultText.ToString();
            }
            catch (Exception ex)
            {
                // Only the first inner exception's message is included, not the whole chain.
                var innerMessages = ex.InnerException != null ? " ---> " + ex.InnerException.Message : string.Empty;
                var protocol = ex.Message + innerMessages + Environment.NewLine + ex.StackTrace;
                // The raw templates are used because no form code applies here; rethrowing
                // afterwards propagates the original exception to the caller.
                await SendProtocolOnMailAsync(emails, subject, body, protocol, "txt", cancellationToken).ConfigureAwait(false);

                throw;
            }
        }

        private async Task SendProtocolOnMailAsync(string emails, string subject, string body, string protocol, string ext, CancellationToken cancellationToken)
        {
            // Returns before any logging, so an empty protocol leaves no log entry.
            if (string.IsNullOrEmpty(protocol))
            {
                return;
            }

            // The status stays "sending" if the file is missing after the write, so the log then
            // shows an attempt that never reached the mailer.
            var sentStatus = "sending";
            var description = string.Empty;
            try
            {
                // One folder per calendar day under the system temp path; the random file name has
                // its extension swapped for ext, such as html or txt.
                var tempFolder = Path.Combine(Path.GetTempPath(), $"MQ_{DateTime.Now:yyyy_MM_dd}");
                var protocolFile = Path.Combine(tempFolder, Path.ChangeExtension(Path.GetRandomFileName(), ext)) ?? "";
                PathHelper.CreateDirectory(tempFolder);
                File.WriteAllText(protocolFile, protocol, Encoding.UTF8);
                if (File.Exists(protocolFile))
                {
                    await m_mailer.SendMailAsync(DataSource, emails, subject, body, new List<string>(1) { protocolFile }, cancellationToken).ConfigureAwait(false);
                    sentStatus = "sent";
                }
            }
            catch (Exception ex)
            {
                sentStatus = "failed";
                var innerMessages = ex.InnerException != null ? " ---> " + ex.InnerException.Message : string.Empty;
                description = ex.Message + innerMessages + Environment.NewLine + ex.StackTrace;
            }
            finally
            {
                // Runs in the finally block so that every attempt is logged with its final status;
                // send errors are not rethrown and surface only through this log entry.
                await m_mailer.SaveLogAsync(
                    DataSource,
                    LogMode.MQRead,
                    emails,
                    subject,
                    body,
                    sentStatus,
                    description,
                    cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
