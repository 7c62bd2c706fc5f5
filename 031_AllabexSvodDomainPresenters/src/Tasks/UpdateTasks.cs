/*
 * Runs the server-side update of the database, either interactively by opening the administrator
 * update window or unattended from the task scheduler. The scheduled path checks the mode, the
 * settings and that the current user is an update administrator. It then drives a
 * SvodAdmUpdateModel through connect, check, download, database update and client upload in that
 * order, stopping at the first failed step. From connecting onward each failure marks the
 * TaskState Critical and emails a notice with the update log attached, using SMTP values read from
 * calculated options. The model's lock is released in a finally block whatever the result.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.ApplicationContext;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.DbClient;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.AppUpdate;
using Allabex.Svod.DomainPresenters.Presenters.AppUpdate;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Utils.AppUpdate;
using Allabex.TasksProvider;
using Allabex.TasksProvider.Attributes;
using Allabex.TasksProvider.Enums;
using Allabex.TasksProvider.Interfaces;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Core.Utils;
using Allabex.Core.DomainModels.Triggers;
using System.IO;
using Allabex.Core.Exceptions;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// The scheduled update needs the LoadDataProxy from the constructor to read options, while the
    /// interactive entry point is static and needs no instance.
    /// </summary>
    public class UpdateTasks : IHaveTasks
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public UpdateTasks(LoadDataProxy loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>
        /// Вход в режим обновлений
        /// </summary>
        public static async Task StartSvodAdminUpdateAsync(DataSource dataSource, SvodUpdaterIdentifier identifier, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The current user must be non-null here, since its region code is read for the window
            // title without a check.
            SvodUserInfo curUser = await SvodApplication.GetCurrentUserAsync(cancellationToken);

            ViewContextOverride overrideProperties = new ViewContextOverride
            {
                FrameInfo =
                    new FrameInfo
                    {
                        Text = "Обновление: [РЕЖИМ АДМИНИСТРАТОРА] [" + SvodUpdaterUtils.DataBase(dataSource) + ","
                            + ApplicationContext.Current.ProjectClass.DbVersion + "," + curUser.RegionCode + "]",
                        Icon = Utils.Utils.ResImageLoader.LoadImage("update")
                    }
            };

            // A null or empty Directory opens a top-level window; any other value opens the update
            // presenter in the MyComputer frame.
            FrameType frameType = string.IsNullOrEmpty(identifier.Directory) ? FrameType.TopLevelWindow : FrameType.MyComputer;
            SvodAdmUpdatePresenter svodAdmUpdatePresenter = await PresenterProvider.ResolvePresenterAsync<SvodAdmUpdatePresenter>(dataSource, identifier, frameType, null, cancellationToken);
            await svodAdmUpdatePresenter.OpenAndBuildAsync(null, overrideProperties, LoadOutcomeMode.NewOrSinglton, null, cancellationToken);
        }

        /// <summary>
        /// Windows-задание Задача обновления серверной части из планировщика задач
        /// </summary>
        [TaskScheduler("UpdateFromTaskScheduler", "Обновление серверной части", "Обновление серверной части", new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings))]
        public async Task<TaskState> UpdateFromTaskSchedulerAsync(DataSource dataSource, ICustomTaskSettings settings, CancellationToken cancellationToken = default)
        {
            TaskState taskState = new TaskState();

            // Runs only outside standard mode and only with ServerJobSettings; null or other
            // settings end the task as Critical, and the settings object is not read beyond this
            // check.
            if (ApplicationContext.Current.IsStandardMode || !(settings is ServerJobSettings))
            {
                taskState.ResultText = "Не определены параметры запуска задачи";
                taskState.ResultType = TaskResultType.Critical;
                return taskState;
            }

            SvodUserInfo curUser = await SvodApplication.GetCurrentUserAsync(cancellationToken).ConfigureAwait(false);

            // With no current user yet, the authentication model's SetUserOptionsAsync runs and
            // the user is fetched again; it may still be null afterwards.
            if (curUser == null)
            {
                SvodAuthenticationModel authenticationModel = await SimpleModelProvider.ResolveModelAsync<SvodAuthenticationModel>(dataSource, null, null, cancellationToken).ConfigureAwait(false);
                await authenticationModel.SetUserOptionsAsync(cancellationToken).ConfigureAwait(false);
                curUser = await SvodApplication.GetCurrentUserAsync(cancellationToken).ConfigureAwait(false);
            }

            // Only a user with IsAdminSp may run the update, and the message names the
            // connection's user; no mail is sent for this or the checks above.
            if (curUser == null || !curUser.IsAdminSp)
            {
                taskState.ResultText = "Пользователь " + dataSource.Connection.UserName + " не является администратором обновлений";
                taskState.ResultType = TaskResultType.Critical;
                return taskState;
            }

            // EMAIL_FOR_SCHEDULER_UPD holds the recipient list; the other codes are the sender and
            // SMTP values that SendMail reads by these same names.
            string[] optionCodes = {"EMAIL_FOR_SCHEDULER_UPD",
                    "MAIL_EMAIL",
                    "MAIL_EMAIL_DISPLAY",
                    "MAIL_PORT",
                    "MAIL_PWD",
                    "MAIL_SERVER",
                    "MAIL_SSL",
                    "MAIL_USER"
            }; //для отсылки письма

            // Options and the model are loaded and built before the try block, so an exception in
            // these steps leaves the method with no mail, no RemoveLockAsync and no TaskState.
            DataTable options = await m_loadDataProxy.GetCalculatedOptionsAsync(dataSource, optionCodes).ConfigureAwait(false);
            SvodUpdaterIdentifier identifier = new SvodUpdaterIdentifier() { UpdateMode = Core.Configuration.Update.UpdateMode.Server };
            SvodAdmUpdateModel updateModel = await SimpleModelProvider.ResolveModelAsync<SvodAdmUpdateModel>(dataSource, identifier, cancellationToken).ConfigureAwait(false);
            await updateModel.BuildAsync(null, cancellationToken).ConfigureAwait(false);
            // Each failed step below sets Critical, sends mail and returns, and the finally block
            // still releases the lock; an exception thrown by one of these SendMail calls is
            // caught below, which then tries to send again.
            try
            {
                UpdateOperationResult<SvodConnectResultCode> connectResult = await updateModel.ConnectToServerAsync(cancellationToken).ConfigureAwait(false);

                if (!Equals(connectResult.Code, SvodConnectResultCode.Successful))
                {
                    taskState.ResultText = "Ошибка подключения к сервису";
                    taskState.ResultType = TaskResultType.Critical;
                    SendMail(options, dataSource.Connection);
                    return taskState;
                }

                UpdateOperationResult<SvodCheckUpdatesResultCode> checkResult = await updateModel.CheckUpdatesAsync(cancellationToken).ConfigureAwait(false);

                // Only the Error code counts as a failure here; any other check result goes on to
                // the script count.
                if (Equals(checkResult.Code, SvodCheckUpdatesResultCode.Error))
                {
                    taskState.ResultText = "Ошибка при проверке обновлений";
                    taskState.ResultType = TaskResultType.Critical;
                    SendMail(options, dataSource.Connection);
                    return taskState;
                }

                // With no scripts to execute the task completes without downloading and without
                // any mail.
                if (updateModel.ScriptsToExecuteCount == 0)
                {
                    TaskUtils.TaskCompleted(taskState);
                    return taskState;
                }

                UpdateOperationResult<SvodDownloadResultCode> downloadResult = await updateModel.DownloadUpdatesAsync(cancellationToken).ConfigureAwait(false);

                if (!Equals(downloadResult.Code, SvodDownloadResultCode.DownloadSuccessful))
                {
                    taskState.ResultText = "Ошибка при загрузке обновлений";
                    taskState.ResultType = TaskResultType.Critical;
                    SendMail(options, dataSource.Connection);
                    return taskState;
                }

                UpdateOperationResult<SvodUpdateDbResultCode> updateDbResult = await updateModel.UpdateDbAsync(cancellationToken).ConfigureAwait(false);

                if (!Equals(updateDbResult.Code, SvodUpdateDbResultCode.InstallationSuccessful))
                {
                    taskState.ResultText = "Ошибка при обновлении базы";
                    taskState.ResultType = TaskResultType.Critical;
                    SendMail(options, dataSource.Connection);
                    return taskState;
                }

                UpdateOperationResult<SvodUploadResultCode> uploadResult = await updateModel.UploadToDbAsync(cancellationToken).ConfigureAwait(false);

                if (!Equals(uploadResult.Code, SvodUploadResultCode.UploadSuccessful))
                {
                    taskState.ResultText = "Ошибка при загрузке клиента в базу";
                    taskState.ResultType = TaskResultType.Critical;
                    SendMail(options, dataSource.Connection);
                    return taskState;
                }
            }
            catch (Exception ex)
            {
                // The exception message is logged at debug level and becomes the result text
                // before the failure mail; an exception from this SendMail leaves the method once
                // the finally block has run.
                Loggers.Main.Debug(ex.Message);
                taskState.ResultText = ex.Message;
                taskState.ResultType = TaskResultType.Critical;
                SendMail(options, dataSource.Connection);
            }
            finally
            {
                // Runs on every exit from the try, including the early returns, so the lock is
                // released whether the update succeeded or not.
                await updateModel.RemoveLockAsync(cancellationToken).ConfigureAwait(false);
            }

            // Reached after all five steps succeed and also after the catch block; the early
            // returns inside the try never get here.
            TaskUtils.TaskCompleted(taskState);

            return taskState;
        }

        /// <summary>
        /// Отправка письма о результате серверного обновления с логом во вложении.
        /// </summary>
        private static void SendMail(DataTable mailOptions, ConnectionSettings settings, bool success = false)
        {
            // Without recipients nothing is sent and no SMTP values are read.
            string emailTo = SvodOptionsModel.GetString(mailOptions, "EMAIL_FOR_SCHEDULER_UPD");

            if (string.IsNullOrEmpty(emailTo))
                return;

            // An empty or malformed MAIL_EMAIL value makes the MailAddress constructor throw, and
            // that exception goes to the caller.
            MailMessage message = new MailMessage
            {
                From = new MailAddress(SvodOptionsModel.GetString(mailOptions, "MAIL_EMAIL"), SvodOptionsModel.GetString(mailOptions, "MAIL_EMAIL_DISPLAY"))
            };

            // Recipients are split on commas with no skipping of empty parts, so a trailing comma
            // yields an empty entry that MailAddress rejects with an exception.
            foreach (string to in emailTo.Split(','))
                message.To.Add(new MailAddress(to));

            // The subject is fixed to an error notice, and since both callers here leave success
            // at false, the body also says the update finished with errors.
            message.Subject = "Ошибка выполнения серверного обновления через планировщик задач";
            StringBuilder emailBody = new StringBuilder();

            emailBody.AppendLine($"Данное письмо сгенерировано программой {SystemSettings.Config.UserApplicationName} {ApplicationContext.Current.ApplicationVersion}.")
                .AppendLine()
                .AppendLine("Серверное обновление выполнено " + (success ? "успешно." : "с ошибками."))
                .AppendLine("Лог обновления во вложении.")
                .AppendLine()
                .AppendLine($"Сервер {settings.Server}")
                .AppendLine($"База данных {settings.DataBase}")
                .AppendLine($"Пользователь {settings.UserName}");

            message.Body = emailBody.ToString();

            // The log is attached before sending; when no log file exists the mail goes out
            // without it.
            AttachPlannerUpdLog(message);

            // Port and SSL are read as typed option values; MAIL_PWD is stored encrypted and is
            // decrypted through CryptoUtils before it goes into the credentials.
            SmtpClient smtp = new SmtpClient
            {
                Host = SvodOptionsModel.GetString(mailOptions, "MAIL_SERVER"),
                Port = SvodOptionsModel.GetValue<int>(mailOptions, "MAIL_PORT"),
                EnableSsl = SvodOptionsModel.GetValue<bool>(mailOptions, "MAIL_SSL"),
                Credentials = new NetworkCredential(SvodOptionsModel.GetString(mailOptions, "MAIL_USER"), CryptoUtils.Decrypt(SvodOptionsModel.GetString(mailOptions, "MAIL_PWD"), "MailPassword")),
                DeliveryMethod = SmtpDeliveryMethod.Network
            };

            // Send is synchronous and its exceptions reach the caller; both objects are disposed
            // either way, which also releases the attached log file.
            try
            {
                smtp.Send(message);
            }
            finally
            {
                smtp.Dispose();
                message.Dispose();
            }
        }

        private static void AttachPlannerUpdLog(MailMessage message)
        {
            // Picks the log to attach: the update model's default log in the AdmUpdate
            // application, otherwise the main log for the current day.
            string filePath;
            if (ApplicationContext.Current.ApplicationType == ApplicationType.AdmUpdate)
                filePath = SvodAdmUpdateModel.DefaultLogFilePath;
            else
            {
                filePath = Path.Combine(Loggers.LogDirectory, SystemSettings.Config.MainLogPattern);
                string ext = Path.GetExtension(filePath);
                // Inserts the current date as yyyyMMdd before the extension, so main.log becomes
                // main, then the eight-digit date, then .log; every occurrence of the extension
                // text is replaced, and a pattern without an extension gives an empty ext, which
                // string.Replace rejects with an exception.
                filePath = filePath.Replace(ext, DateTime.Now.ToString("yyyyMMdd") + ext);
            }

            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                message.Attachments.Add(new Attachment(filePath));
        }
    }
}
