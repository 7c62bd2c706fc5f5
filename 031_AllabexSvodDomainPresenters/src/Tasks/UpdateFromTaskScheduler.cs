/*
 * Runs a scheduled server update and e-mails a report when it fails. It first checks that the
 * current user is an update administrator and loads the mail options. It then builds the server
 * update model and runs connect, check, download, database update and client upload in that order,
 * stopping at the first step that does not succeed. Each failure sets a detailed result text on
 * TaskState and calls SendMail, which attaches the update log. An exception also triggers mail and
 * is rethrown, and the update lock is removed in finally on every exit from the try block.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Configuration.Update;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.AppUpdate;
using Allabex.Svod.Utils.Utils;
using Allabex.TaskSchedulerService.Common.Tasks;
using Microsoft.Extensions.Options;
using System;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Задание «Обновление из планировщика задач» для сервера «Свод»
    /// </summary>
    [TaskScheduler(
       "UpdateFromTaskScheduler",
       "Обновление серверной части",
       "Обновление серверной части",
       new[] { typeof(ScheduledTrigger), },
       typeof(Core.DomainObjects.ServerJobSettings),
       true,
       null,
       false,
       false)]
    public class UpdateFromTaskScheduler : SvodSchedulerTask<Core.DomainObjects.ServerJobSettings>
    {
        // Supplies the option values read at the start of each run and passed on to SendMail.
        private OptionsLoader _optionsLoader;
        private IOptions<LogConfig> _logOptions;
        private Core.IAppEnvironment _appEnvironment;

        /// <inheritdoc/>
        public UpdateFromTaskScheduler(
            SvodSchedulerTaskDeps<Core.DomainObjects.ServerJobSettings> deps,
            OptionsLoader optionsLoader,
            IOptions<LogConfig> logOptions,
            Core.IAppEnvironment appEnvironment)
            : base(deps)
        {
            _optionsLoader = optionsLoader;
            _logOptions = logOptions;
            _appEnvironment = appEnvironment;
        }

        // Read on each access and used only to build the server-side log file name in
        // AttachPlannerUpdLog.
        private LogConfig LogConfig => _logOptions.Value;

        /// <inheritdoc/>
        public override async System.Threading.Tasks.Task ExecuteTaskAsync(System.Threading.CancellationToken cancellationToken)
        {
            var user = await SvodUserAccessor.GetCurrentUserAsync(cancellationToken).ConfigureAwait(false);
            // A non-administrator gets a result text and an early return, before any options are
            // loaded or the update model is created, so no mail is sent and no lock is touched.
            if (!user.IsAdminSp)
            {
                TaskState.ResultText = "Пользователь " + this.DataSource.UserName + " не является администратором обновлений";
                TaskState.ResultType = TaskResultType.Detailed;
                return;
            }

            // These names are loaded in one call, and SendMail reads only these keys from the
            // result.
            var optionNames = new[]
            {
                "EMAIL_FOR_SCHEDULER_UPD",
                "MAIL_EMAIL",
                "MAIL_EMAIL_DISPLAY",
                "MAIL_PORT",
                "MAIL_PWD",
                "MAIL_SERVER",
                "MAIL_SSL",
                "MAIL_USER",
            };
            var options = await _optionsLoader.GetOptionsAsync(this.DataSource, optionNames).ConfigureAwait(false);

            // UpdateMode.Server makes the resolved model work on the server-side update.
            var identifier = new SvodUpdaterIdentifier() { UpdateMode = UpdateMode.Server };
            var updateModel = await SvodStaticModelProvider.ResolveModelAsync<SvodAdmUpdateModel>(
                this.DataSource,
                identifier,
                cancellationToken)
                .ConfigureAwait(false);

            // BuildAsync runs before the try block, so if it throws, RemoveLockAsync is not called
            // and no mail is sent.
            await updateModel.BuildAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
            try
            {
                // Each later step relies on the one before it. A non-success code sets the result,
                // sends mail and returns, and the finally block still releases the lock.
                var connectResult = await updateModel.ConnectToServerAsync(cancellationToken).ConfigureAwait(false);
                if (connectResult.Code != SvodConnectResultCode.Success)
                {
                    TaskState.ResultText = "Ошибка подключения к сервису";
                    TaskState.ResultType = TaskResultType.Detailed;

                    SendMail(options, this.DataSource.Connection);
                    return;
                }

                var checkResult = await updateModel.CheckUpdatesAsync(cancellationToken).ConfigureAwait(false);
                if (checkResult.Code == SvodCheckUpdatesResultCode.Error)
                {
                    TaskState.ResultText = "Ошибка при проверке обновлений";
                    TaskState.ResultType = TaskResultType.Detailed;

                    SendMail(options, this.DataSource.Connection);
                    return;
                }

                // When there are no scripts to run, the task returns without a result text or
                // mail, but the lock is still removed.
                if (updateModel.ScriptsToExecuteCount == 0)
                    return;

                var downloadResult = await updateModel.DownloadUpdatesAsync(cancellationToken).ConfigureAwait(false);
                if (downloadResult.Code != SvodDownloadResultCode.DownloadCompleted)
                {
                    TaskState.ResultText = "Ошибка при загрузке обновлений";
                    TaskState.ResultType = TaskResultType.Detailed;

                    SendMail(options, this.DataSource.Connection);
                    return;
                }

                var updateResult = await updateModel.UpdateDbAsync(cancellationToken).ConfigureAwait(false);
                if (updateResult.Code != SvodUpdateDbResultCode.Completed)
                {
                    TaskState.ResultText = "Ошибка при обновлении базы";
                    TaskState.ResultType = TaskResultType.Detailed;

                    SendMail(options, this.DataSource.Connection);
                    return;
                }

                var uploadResult = await updateModel.UploadToDbAsync(cancellationToken).ConfigureAwait(false);
                if (uploadResult.Code != SvodUploadResultCode.UploadCompleted)
                {
                    TaskState.ResultText = "Ошибка при загрузке клиента в базу";
                    TaskState.ResultType = TaskResultType.Detailed;

                    SendMail(options, this.DataSource.Connection);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, at Debug level. The bare throw keeps the original
                // stack trace for the scheduler.
                Core.Logging.Loggers.Main.Debug(ex.Message);
                SendMail(options, this.DataSource.Connection);
                throw;
            }
            finally
            {
                // Runs on every exit from the try block, including the early returns and the
                // rethrow.
                await updateModel.RemoveLockAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        // No caller here passes success, so the body always reports the update as finished with
        // errors.
        private void SendMail(Utils.Structures.Options.SvodOptions mailOptions, Allabex.DbClient.ConnectionSettings settings, bool success = false)
        {
            var recipient = mailOptions.GetString("EMAIL_FOR_SCHEDULER_UPD", "");
            // An empty or missing recipient option turns mailing off: the method returns before
            // any message or client is built.
            if (string.IsNullOrEmpty(recipient))
            {
                return;
            }

            var msg = new MailMessage { From = new MailAddress(mailOptions.GetString("MAIL_EMAIL", ""), mailOptions.GetString("MAIL_EMAIL_DISPLAY", "")) };
            // The recipient option is a comma-separated list. For example, "a@x,b@y" adds two To
            // addresses.
            foreach (var r in recipient.Split(','))
            {
                msg.To.Add(new MailAddress(r));
            }

            msg.Subject = "Ошибка выполнения серверного обновления через планировщик задач";
            var body = new StringBuilder();
            body.AppendLine($"Данное письмо сгенерировано программой {Core.Configuration.CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.UserApplicationName} {_appEnvironment.ApplicationVersion}.")
                .AppendLine()
                .AppendLine("Серверное обновление выполнено " + (success ? "успешно." : "с ошибками."))
                .AppendLine("Лог обновления во вложении.")
                .AppendLine()
                .AppendLine($"Сервер {settings.Server}")
                .AppendLine($"База данных {settings.DataBase}")
                .AppendLine($"Пользователь {settings.UserName}");

            msg.Body = body.ToString();

            // The attachment is added before sending, so the log file is open while Send runs.
            AttachPlannerUpdLog(msg);

            // The SMTP settings come from the loaded options. A missing port falls back to 0 and a
            // missing SSL flag to false.
            var smtp = new SmtpClient
            {
                Host = mailOptions.GetString("MAIL_SERVER", ""),
                Port = mailOptions.GetValue<int>("MAIL_PORT", 0),
                EnableSsl = mailOptions.GetValue<bool>("MAIL_SSL", false),
                Credentials = new NetworkCredential(mailOptions.GetString("MAIL_USER", ""), mailOptions.GetPassword("MAIL_PWD", "MailPassword")),
                DeliveryMethod = SmtpDeliveryMethod.Network,
            };

            // Send is synchronous. The finally block disposes the message, which releases the
            // attached log file, and the client even when Send throws. That exception then reaches
            // the caller: the catch block in ExecuteTaskAsync, or the step that called SendMail.
            try
            {
                smtp.Send(msg);
            }
            finally
            {
                msg.Dispose();
                smtp.Dispose();
            }
        }

        private void AttachPlannerUpdLog(MailMessage message)
        {
            // The desktop application uses the update model's default log path. A server uses the
            // main log pattern under the logging directory.
            var logFilePath = _appEnvironment.IsDesktopApplication ? 
                SvodAdmUpdateModel.GetDefaultLogFilePath(_appEnvironment) :
                System.IO.Path.Combine(Core.Logging.Loggers.LogDirectory, LogConfig.MainLogPattern);

            // On a server the current date is inserted before the extension, so "main.log" becomes
            // "mainyyyyMMdd.log" filled with today's date. This matches the daily log file name.
            if (!_appEnvironment.IsDesktopApplication)
            {
                var logExtension = System.IO.Path.GetExtension(logFilePath);
                logFilePath = logFilePath.Replace(logExtension, $"{DateTime.Now:yyyyMMdd}{logExtension}");
            }

            // If the path is empty or the file does not exist, the mail is sent without an
            // attachment.
            if (!string.IsNullOrEmpty(logFilePath)
                && System.IO.File.Exists(logFilePath))
                message.Attachments.Add(new Attachment(logFilePath)); 
        }
    }
}
