/*
 * Drives a window through an application update: connect to an update source, check for versions,
 * download files, optionally run database scripts and upload files into a database, then let the
 * worker apply the files. An UpdateWorker component does each step asynchronously and raises
 * Started, Progress and Finished events. The form's handlers log each step to rtbProtocol, tagged
 * with the current UpdateOperation, and choose the next step from the result code and UpdateMode,
 * often starting it directly. The single btnUpdate acts as a state machine: a handler that leaves
 * a step waiting for the user attaches that step's click handler, and each click handler detaches
 * itself first. UpdateResult gathers the outcome, and closing the form reports it through
 * UpdateEnd; SetUpdateParams has to run before the form loads, since most handlers read
 * updateParams.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Diagnostics;
using Allabex.ApplicationUpdate.Mono.Components.UpdateWorker;
using Allabex.ApplicationUpdate.Mono.DbUpdate;
using Allabex.Core.MonoControls;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;
using Allabex.Core.MonoControls.Threading;
using System.ServiceModel;
using UpdateMode = Allabex.ApplicationUpdate.Mono.UpdateMode2;

namespace Allabex.ApplicationUpdate.Mono.Forms
{
    /// <summary>
    /// Форма окна обновления приложения.
    /// Используется для типового обновления приложения.
    /// Для реализации нетипового обновления создайте производный класс и переопределите логику.
    /// </summary>
    public class FormUpdate : BaseFormUpdate, IUpdateForm
    {


        #region Поля

        /// <summary>
        /// Параметры обновления.
        /// </summary>
        protected UpdateParams updateParams = null;

        /// <summary>
        /// Источник обновления, сохраняем тип, т.к. при обновлении БД на источник обновления временно устанавливаем БД.
        /// При отсутствии обновлений БД или при отмене обновления БД нужно восстановить источник обновления исходя из сохраненного типа до обновления.
        /// </summary>
        protected UpdateSourceType updateSourceType;

        /// <summary>
        /// Результат обновления БД. 
        /// </summary>
        protected AppDbUpdate dbUpdate = null;

        /// <summary>
        /// Результат закрытия диалогового окна обновления БД.
        /// </summary>
        protected UpdateDbDialogResult? updateDbDialogResult = null;

        /// <summary>
        /// Текущая операция в ходе обновления.
        /// </summary>
        protected UpdateOperation updateStep = UpdateOperation.None;

        /// <summary>
        /// Выбранная версия для обновления.
        /// </summary>
        protected string selectedVersion = null;

        /// <summary>
        /// История изменений.
        /// </summary>
        private VersionHistory history = null;

        /// <summary>
        /// Set false when a download starts and true after the first progress event, so the group
        /// box header with the total file count and size is written only once per download.
        /// </summary>
        private bool downloadProgressHandled = false;
        /// <summary>
        /// Same role as downloadProgressHandled, but for the upload step;
        /// updateWorker_UploadStarted resets it.
        /// </summary>
        private bool uploadProgressHandled = false;

        /// <summary>
        /// Bold variant of the protocol font, built in the constructor and used where protocol text
        /// needs emphasis, such as the error header, the script count and the DB progress dots.
        /// </summary>
        protected Font fontBold;

        /// <summary>
        /// Read by FormUpdate_FormClosing: while false, any attempt to close the window is
        /// cancelled. The DB update, upload and application update steps set it false, and their
        /// Finished handlers set it true again; btnCancel_Click sets it true just before closing.
        /// </summary>
        protected bool closeFormEnabled = false;

        /// <summary>
        /// Backing delegates for the public events; the explicit add/remove accessors keep them as
        /// fields, so Dispose can drop the subscribers of UpdateBegin, UpdateEnd and
        /// DownloadNotification by assigning null.
        /// </summary>
        private EventHandler<UpdateEventArgs> _updateBegin;
        private EventHandler<UpdateCompletedEventArgs> _updateEnd;
        private EventHandler _runReloader;
        private EventHandler<DownloadNotificationEventArgs> _downloadNotification;

        /// <summary>
        /// Prefix for result lines under a "-&gt; ..." step heading, so each step's results appear
        /// indented below the step that produced them.
        /// </summary>
        protected string indentText = "    "; //Indent text

        #endregion


        #region Конструкторы

        /// <summary>
        /// Создает экземпляр класса <see cref="FormUpdate"/>.
        /// </summary>
        public FormUpdate()
        {
            // InitializeComponent creates the worker and wires its events, so it must run before
            // anything that touches updateWorker.
            InitializeComponent();

            // Derived from the protocol's current font, so bold lines keep the same family and
            // size.
            fontBold = new Font(rtbProtocol.Font, FontStyle.Bold);

            // Leaves the form in its starting state: a fresh UpdateResult, no version selected,
            // Update disabled and Cancel enabled.
            SetDefaultProperties();
        }

        #endregion


        #region Делегаты и события


        /// <summary>
        /// Событие о перед началом обновления.
        /// </summary>
        [Description("Событие о начале обновления.")]
        public event EventHandler<UpdateEventArgs> UpdateBegin
        {
            // Plain multicast combine; subscribing the same handler twice makes it run twice.
            add { _updateBegin += value; }
            remove { _updateBegin -= value; }
        }

        /// <summary>
        /// Событие об окончании обновления.
        /// </summary>
        [Description("Событие об окончании обновления.")]
        public event EventHandler<UpdateCompletedEventArgs> UpdateEnd
        {
            add { _updateEnd += value; }
            remove { _updateEnd -= value; }
        }

        /// <summary>
        /// Событие о запуске модуля обновления для перезагрузки приложения.
        /// </summary>
        [Description("Событие запуска модуля обновления.")]
        public event EventHandler RunReloader
        {
            add { _runReloader += value; }
            remove { _runReloader -= value; }
        }

        /// <summary>
        /// Событие уведомления перед запуском загрузки файлов обновления.
        /// </summary>
        [Description("Событие уведомления перед началом загрузки обновления.")]
        public event EventHandler<DownloadNotificationEventArgs> DownloadNotification
        {
            add { _downloadNotification += value; }
            remove { _downloadNotification -= value; }
        }

        /// <summary>
        /// SetDefaultProperties replaces this with a new instance. Steps write Code and Error into
        /// it, and OnUpdateEnd hands it to subscribers as UpdateCompletedEventArgs.Result when the
        /// form closes.
        /// </summary>
        public UpdateResult UpdateResult { get; private set; }

        #endregion


        #region Методы обработки событий

        /// <summary>
        /// Действия при запуске события о начале обновления.
        /// </summary>
        /// <param name="args">Параметры события.</param>
        private void OnUpdateBegin(UpdateEventArgs args)
        {
            // Send runs the subscribers on the main GUI thread and waits for them. When this
            // method returns, handlers have had their chance to set args.Cancel, which BeginUpdate
            // reads next. An exception caught here is logged instead of reaching the caller.
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c => { if (_updateBegin != null) _updateBegin(this, args); }, null);
            }
            catch (Exception err) { HandleEventError("UpdateBegin", err); }
        }

        /// <summary>
        /// Действия при запуске события об окончании обновления.
        /// </summary>
        private void OnUpdateEnd()
        {
            // The arguments carry the final UpdateResult. FormUpdate_FormClosed has already turned
            // an Unknown code into Cancelled before this call.
            UpdateCompletedEventArgs args = new UpdateCompletedEventArgs(updateParams.AppInfo) { Result = UpdateResult };
            try
            {
                // Uses the same synchronous main-thread dispatch as OnUpdateBegin; a failing
                // subscriber is logged and does not stop the close.
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c => { if (_updateEnd != null) _updateEnd(this, args); }, null);
            }
            catch (Exception err) { HandleEventError("UpdateEnd", err); }
        }

        /// <summary>
        /// Действия при запуске события должен запустить страрт модуля обновления.
        /// </summary>
        private void OnRunReloader()
        {
            try
            {
                // Reached from the worker's RunReloader event and dispatched to the main thread,
                // so subscribers run on the GUI thread.
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send((c) =>
                {
                    if (_runReloader != null)
                        _runReloader(this, EventArgs.Empty);
                }, null);
            }
            catch (Exception err) { HandleEventError("RunReloader", err); }
        }

        /// <summary>
        /// Действия при запуске события уведомления перед запуском загрузки файлов обновления.
        /// </summary>
        /// <param name="args">Параметры события.</param>
        private void OnDownloadNotification(DownloadNotificationEventArgs args)
        {
            try
            {
                // Subscribers may set Cancel and CloseForm on args; btnUpdate_ClickDownload reads
                // them after this synchronous call returns.
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send((c) =>
                {
                    if (_downloadNotification != null)
                        _downloadNotification(this, args);
                }, null);
            }
            catch (Exception err) 
            { 
                // A failing subscriber counts as a refused download, but the window stays open so
                // the user can read the outcome.
                args.Cancel = true;
                args.CloseForm = false;
                HandleEventError("DownloadNotification", err); 
            }
        }

        #endregion


        #region Методы

        /// <summary>
        /// Устанавлиает параметры обновления.
        /// </summary>
        /// <param name="updateParams">Параметры обновления.</param>
        public virtual void SetUpdateParams(UpdateParams updateParams)
        {
            // Ignored once Dispose has run, because by then updateWorker has been disposed.
            if (disposed)
                return;

            this.updateParams = updateParams;

            // The worker gets the same parameters. The form keeps its own reference for the Mode,
            // ShowTrayIcon, AutoCloseProgressForm, ShowSelectVersionDialog, ZipDownload and
            // LoggingOn checks in its handlers.
            updateWorker.ApplyParams(updateParams);
        }

        /// <summary>
        /// Начинает работу по обновлению и проверке новых версий.
        /// </summary>
        public void BeginUpdate()
        {
            if (disposed)
                return;

            // AppInfo and DownloadDir are read from the worker, so SetUpdateParams must have
            // applied the parameters first.
            UpdateEventArgs args = new UpdateEventArgs(updateWorker.AppInfo, updateWorker.DownloadDir, null);

            OnUpdateBegin(args);

            // If any UpdateBegin subscriber set Cancel, no source is contacted: the cancellation
            // is logged, and UpdateCancelled decides by mode whether to close.
            if (!args.Cancel)
            {
                // The window title serves as a format string, with {0} replaced by the application
                // alias; after this call the placeholder is gone from Text.
                Text = string.Format(Text, updateWorker.AppInfo.Alias);
                lblCurrentVersion.Text = updateWorker.AppInfo.Version;

                // Returns at once; the flow continues in updateWorker_ConnectToServerStarted and
                // updateWorker_ConnectToServerFinished.
                updateWorker.ConnectToServerAsync();
            }
            else
            {
                rtbProtocol.WriteLine("Обновление отменено.");
                UpdateCancelled();
            }
        }

        /// <summary>
        /// Действия при загрузке формы обновлений.
        /// </summary>
        private void FormUpdate_Load(object sender, EventArgs e)
        {
            // Resets every field and control, so each load starts from the same state, then starts
            // the connect step.
            SetDefaultProperties();
            BeginUpdate();
        }

        /// <summary>
        /// Обработка события закрытия формы.
        /// </summary>
        private void FormUpdate_FormClosing(object sender, MonoFormClosingEventArgs e)
        {
            // Cancels the close while a step that must not be interrupted is running; see
            // closeFormEnabled.
            e.Cancel = !closeFormEnabled;
        }

        /// <summary>
        /// Обработка события закрытия формы.
        /// </summary>
        private void FormUpdate_FormClosed(object sender, MonoFormClosedEventArgs e)
        {
            // Runs on every close, whatever the reason, so the worker is stopped before the result
            // is reported.
            updateWorker.StopWork();
            HideNotifyIcon();

            // A close for which no step set a result code, for example the user pressing Cancel
            // after the version check, is reported as Cancelled.
            if (UpdateResult.Code == UpdateResultCode.Unknown)
                UpdateResult.Code = UpdateResultCode.Cancelled;
            OnUpdateEnd();
        }

        /// <summary>
        /// Обработка нажатия кнопки <Отмена>.
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // The button is disabled first so a second click cannot start a second close.
            // closeFormEnabled must be set before CloseForm, or FormUpdate_FormClosing would
            // cancel the close. UpdateDb also calls this directly with a null sender.
            btnCancel.Enabled = false;
            closeFormEnabled = true;
            CloseForm();
        }

        /// <summary>
        /// Обработка нажатия кнопки <Обновить> для проверки обновлений.
        /// </summary>
        private void btnUpdate_ClickConnect(object sender, EventArgs e)
        {
            // Retry handler, attached after a failed connect or version check. Detaching first
            // stops one click from being handled again by the next state. The protocol is cleared
            // because the connect step writes a new heading.
            btnUpdate.Click -= new EventHandler(btnUpdate_ClickConnect);
            btnUpdate.Enabled = false;
            rtbProtocol.Clear();
            
            updateWorker.ConnectToServerAsync();
        }

        /// <summary>
        /// Обработка нажатия кнопки <Обновить> для загрузки файлов обновления.
        /// </summary>
        private void btnUpdate_ClickDownload(object sender, EventArgs e)
        {
            // Attached when versions are found or after a failed download. The controls are locked
            // so the chosen version cannot change during the download.
            btnUpdate.Click -= new EventHandler(btnUpdate_ClickDownload);
            btnUpdate.Enabled = false;
            cmbVersions.Enabled = false;

            var args = new DownloadNotificationEventArgs();
            OnDownloadNotification(args);

            // A subscriber refused the download. The result becomes Cancelled, and either the
            // window closes or Cancel is relabelled so the user can close it. The button stays
            // disabled and no handler is attached again, so the download cannot be restarted from
            // this window.
            if (args.Cancel)
            {
                UpdateResult.Code = UpdateResultCode.Cancelled;
                rtbProtocol.WriteLine(indentText + "Обновление отменено.", Color.Green, updateStep);
                if (args.CloseForm)
                    CloseForm();
                else
                    btnCancel.Text = "Закрыть";
                return;
            }

            // Removes lines from an earlier download attempt and its error block, so a retry does
            // not repeat them. Lines whose Tag is not an UpdateOperation are kept.
            rtbProtocol.Messages.RemoveAll(item =>
            {
                if (item.Tag is UpdateOperation)
                    if ((UpdateOperation)item.Tag == UpdateOperation.Download || (UpdateOperation)item.Tag == UpdateOperation.Error)
                        return true;
                return false;
            });

            rtbProtocol.Redraw();
        
            // With a single version the combo has no selection, and the version comes from
            // lblNewVersion, filled by CheckUpdatesFinished. With several versions the DataValue
            // of the selected combo item is used.
            if (cmbVersions.SelectedItem == null)
                selectedVersion = lblNewVersion.Text;
            else
                selectedVersion = (string)cmbVersions.SelectedItem.DataValue;      
            
            // The version is kept in selectedVersion because the upload and application update
            // steps reuse it.
            updateWorker.DownloadAsync(selectedVersion, updateWorker.DownloadDir);
        }

        /// <summary>
        /// Обработка нажатия кнопки <Обновить> для загрузки файлов обновления сервера в БД.
        /// </summary>
        protected void btnUpdate_ClickUpdateDb(object sender, EventArgs e)
        {
            // Runs the DB scripts that UpdateDb stored. Cancel and closing stay blocked until
            // updateWorker_UpdateDbFinished enables them again.
            btnUpdate.Click -= new EventHandler(btnUpdate_ClickUpdateDb);
            btnUpdate.Enabled = false;
            btnCancel.Enabled = false;
            closeFormEnabled = false;

            // Drops earlier UpdateDb and Error lines, so a retry after a failure starts with a
            // clean section.
            rtbProtocol.Messages.RemoveAll(item =>
            {
                if (item.Tag is UpdateOperation)
                    if ((UpdateOperation)item.Tag == UpdateOperation.UpdateDb || (UpdateOperation)item.Tag == UpdateOperation.Error)
                        return true;
                return false;
            });

            rtbProtocol.Redraw();

            // dbUpdate is null when the download returned no DB update; then no async call is made
            // and both buttons stay disabled.
            if (dbUpdate != null)
            {
                updateWorker.UpdateDbAsync(dbUpdate.ScriptsContainer);
            }
        }

        /// <summary>
        /// Обработка нажатия кнопки <Обновить> для загрузки файлов обновления приложения в БД.
        /// </summary>
        protected void btnUpdate_ClickUploadToDb(object sender, EventArgs e)
        {
            // Uploads the downloaded files into a database. Reached from UpdateDb when there are
            // no scripts, after the DB update step, or as a retry after a failed upload.
            btnUpdate.Click -= new EventHandler(btnUpdate_ClickUploadToDb);
            btnUpdate.Enabled = false;
            btnCancel.Enabled = false;
            closeFormEnabled = false;

            rtbProtocol.Messages.RemoveAll(item =>
            {
                if (item.Tag is UpdateOperation)
                    if ((UpdateOperation)item.Tag == UpdateOperation.Upload || (UpdateOperation)item.Tag == UpdateOperation.Error)
                        return true;
                return false;
            });

            rtbProtocol.Redraw();

            // Saves the worker's current source type and switches it to DbServer for the upload;
            // updateWorker_UploadFinished writes the saved value back. When this runs right after
            // updateWorker_UpdateDbFinished, the worker is already on DbServer, so DbServer is the
            // value saved.
            updateSourceType = updateWorker.UpdateSourceType;
            updateWorker.UpdateSourceType = UpdateSourceType.DbServer;

            // Uses selectedVersion from the download step.
            updateWorker.UploadAsync(selectedVersion, updateWorker.DownloadDir);
        }

        /// <summary>
        /// Обработка нажатия кнопки <Обновить> для запуска обновления.
        /// </summary>
        protected void btnUpdate_ClickUpdate(object sender, EventArgs e)
        {
            // Final step: the worker applies the downloaded files for selectedVersion and receives
            // the form location and the protocol message list. The download, DB dialog and upload
            // handlers also call this directly with a null sender.
            btnUpdate.Click -= new EventHandler(btnUpdate_ClickUpdate);
            btnUpdate.Enabled = false;
            btnCancel.Enabled = false;
            closeFormEnabled = false;

            rtbProtocol.Messages.RemoveAll(item =>
            {
                if (item.Tag is UpdateOperation)
                    if ((UpdateOperation)item.Tag == UpdateOperation.Update || (UpdateOperation)item.Tag == UpdateOperation.Error)
                        return true;
                return false;
            });

            rtbProtocol.Redraw();

            updateWorker.UpdateFromAsync(updateWorker.DownloadDir, selectedVersion, Location, rtbProtocol.Messages);
        }

        /// <summary>
        /// Обработка нажатия ссылки "История".
        /// </summary>
        private void btnHistory_LinkClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Nothing happens without history, which is set only when new versions were found.
                if (history != null)
                {
                    if (history.HasFile)
                    {
                        // A random temp name keeps the history file's extension, so the shell
                        // opens it with the program tied to that extension. Each click writes a
                        // new temp file and assigns its path to history.FileName.
                        string tempFileName = Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + Path.GetExtension(history.FileName);
                        history.FileName = Path.Combine(Path.GetTempPath(), tempFileName);
                        File.WriteAllBytes(history.FileName, history.FileContent);
                        Process.Start(history.FileName);
                    }
                    else if (!string.IsNullOrEmpty(history.Text))
                        history.FileName = history.Text.OpenTextToNotepad();
                }
            }
            catch(Exception ex) 
            {
                // The failure goes to the log, if logging is on, and to a message box; the form
                // state is not touched.
                WriteToLog("Ошибка при открытии файла с историей изменений." + Environment.NewLine + ex);
                MessageBox.Show("Ошибка при открытии файла с историей изменений.",
                    "Внимание!", MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Обработка клика по сылке в истории изменений.
        /// </summary>
        private void rtbProtocol_LinkClicked(object sender, MonoLinkClickedEventArgs e)
        {
            try
            {
                // The inner try reports a failed launch of the clicked link as an Error-tagged
                // protocol line. The outer catch handles a failure of that write by writing the
                // error block instead.
                try
                {
                    Process.Start(e.LinkText);
                }
                catch (Exception ex2)
                {
                    rtbProtocol.WriteLine(ex2.GetExceptionMessage(), UpdateOperation.Error);
                }
            }
            catch
            {
                AddErrorMessage();
            }
        }
   

        /// <summary>
        /// Добавляет описание ошибки в протокол.
        /// </summary>
        protected void AddErrorMessage()
        {
            // Looks for an existing Error-tagged line, so the error block is written at most once
            // until a retry handler removes the Error lines. Non-null tags are cast to
            // UpdateOperation here.
            bool errorExists = rtbProtocol.Messages.Any(item => item.Tag != null && (UpdateOperation)item.Tag == UpdateOperation.Error);

            // The block needs UpdateResult.Error, which UpdateError and UpdateNoConnection set
            // just before this method is called.
            if (!errorExists && UpdateResult.Error != null)
            {
                rtbProtocol.WriteLine(UpdateOperation.Error);
                rtbProtocol.Write("===================", UpdateOperation.Error);
                rtbProtocol.Write(" Описание ошибки ", Color.Red, fontBold, UpdateOperation.Error);
                rtbProtocol.WriteLine("====================", UpdateOperation.Error);

                // Trailing line breaks are trimmed so the closing rule follows the message
                // directly.
                var line = UpdateResult.Error.GetExceptionMessage().TrimEnd('\n', '\r');
                rtbProtocol.WriteLine(line, UpdateOperation.Error);
                rtbProtocol.WriteLine("==========================================================", UpdateOperation.Error);
            }
            else
            {
                // Otherwise a single diagnostic line with both values is written.
                rtbProtocol.WriteLine(string.Format("errorExists='{0}' UpdateResult='{1}'", errorExists, UpdateResult.Error));
            }
        }

        #endregion


        #region Методы обработки событий UpdateWorker


        /// <summary>
        /// Действия перед началом подключения к серверу обновлений.
        /// </summary>
        private void updateWorker_ConnectToServerStarted(object sender, ConnectToServerEventArgs e)
        {
            // Tag for every protocol line written during this step.
            updateStep = UpdateOperation.Connect;

            pbProgress.Visible = true;
            pbProgressStop.Visible = false;
            
            // The protocol starts over for each connect, including retries.
            rtbProtocol.Clear();
            rtbProtocol.WriteLine("-> " + GetConnectionString(), updateStep);
        }

        /// <summary>
        /// Действия по окончании подключения к серверу обновлений.
        /// </summary>
        private void updateWorker_ConnectToServerFinished(object sender, ConnectToServerCompletedEventArgs e)
        {
            // On any non-OK result the animated indicator is swapped for the stopped one. On OK
            // the animation keeps running into the version check.
            if (e.Result.Code != ConnectResultCode.OK)
            {
                pbProgressStop.Visible = true;
                pbProgress.Visible = false;
            }

            switch (e.Result.Code)
            {
                // Success leads straight into the version check. The button text is set, but the
                // button stays disabled.
                case ConnectResultCode.OK:
                    rtbProtocol.WriteLine(indentText + "Соединение установлено.", Color.Green, updateStep);
                    btnUpdate.Text = "Обновить";

                    updateWorker.CheckUpdatesAsync();
                    break;

                case ConnectResultCode.Cancelled:
                    rtbProtocol.WriteLine(indentText + "Обновление отменено.", updateStep);
                    UpdateCancelled();
                    break;

                // No connection: a retry button is wired to btnUpdate_ClickConnect, the result
                // becomes NoConnection with its error, and the mode rules may close or show the
                // window.
                case ConnectResultCode.NO:
                    rtbProtocol.AddTextLine(indentText + GetNoConnectionMessage(false), Color.Red, updateStep);
                    rtbProtocol.AddTextLine(indentText + "Повторите попытку обновления позже.", updateStep);
                    btnUpdate.Text = "Повторить";
                    btnUpdate.Enabled = true;
                    btnUpdate.Click += new EventHandler(btnUpdate_ClickConnect);

                    UpdateNoConnection(e.Result.Error);
                    AddErrorMessage();
                    break;

                // An unknown connection state is treated as an error rather than as no connection,
                // so UpdateResult.Code becomes Error.
                case ConnectResultCode.Unknown:
                    rtbProtocol.AddTextLine(indentText + "Невозможно определить состояние соединения с источником обновлений.", Color.Red, updateStep);
                    rtbProtocol.AddTextLine(indentText + "Попробуйте повторить попытку обновления.", updateStep);
                    btnUpdate.Text = "Повторить";
                    btnUpdate.Enabled = true;
                    btnUpdate.Click += new EventHandler(btnUpdate_ClickConnect);

                    UpdateError(e.Result.Error);
                    AddErrorMessage();
                    break;
            }
        }

        /// <summary>
        /// Действия перед началом поиска версий.
        /// </summary>
        private void updateWorker_CheckUpdatesStarted(object sender, CheckUpdatesEventArgs e)
        {
            // The connect step left the protocol open; this heading is added below it.
            updateStep = UpdateOperation.CheckUpdates;
         
            rtbProtocol.WriteLine("-> Поиск новых версий ...", updateStep);
        }

        /// <summary>
        /// Действия по окончании поиска версий.
        /// </summary>
        protected virtual void updateWorker_CheckUpdatesFinished(object sender, CheckUpdatesCompletedEventArgs e)
        {
            // Virtual, so a derived form can replace the decision logic. The progress animation
            // stops for every result.
            btnUpdate.Text = "Обновить";
            pbProgressStop.Visible = true;
            pbProgress.Visible = false;

            if (e.Result.Versions != null)
                e.Result.Versions.Reverse();

            switch (e.Result.Code)
            {
                //Найдена новая версия для обновления
                case CheckUpdatesResultCode.NewVersionRelease:

                    if (e.Result.Versions.Count == 1)
                        rtbProtocol.AddTextLine(indentText + "Доступна новая версия.", Color.Green, updateStep);
                    else
                        rtbProtocol.AddTextLine(indentText + "Доступны новые версии.", Color.Green, updateStep);

                    //Заполняем комбо списка версий на форме
                    foreach (string version in e.Result.Versions)
                    {
                        // Every version goes into the combo, but the combo is shown only when
                        // there are several. With one version it stays hidden and lblNewVersion
                        // shows that version instead.
                        cmbVersions.Items.Add(version);
                    }

                    if (e.Result.Versions.Count == 1)
                    {
                        // Admins are told the button downloads files, because after the download
                        // their path can go on to DB work in updateWorker_DownloadFinished.
                        if (updateWorker.IsAdmin)
                            rtbProtocol.WriteLine(indentText + "Нажмите кнопку <Обновить> для загрузки файлов обновления.", updateStep);
                        else
                            rtbProtocol.WriteLine(indentText + "Нажмите кнопку <Обновить> для продолжения.", updateStep);

                        lblNewVersion.Text = e.Result.Versions[0];
                        lblNewVersion.Visible = true;
                    }
                    else
                    {
                        if (updateWorker.IsAdmin)
                        {
                            rtbProtocol.AddTextLine(indentText + "Выберите версию и нажмите кнопку <Обновить>", updateStep);
                            rtbProtocol.WriteLine(indentText + "для загрузки файлов обновления.", updateStep);
                        }
                        else
                        {
                            rtbProtocol.WriteLine(indentText + "Выберите версию и нажмите кнопку <Обновить>.", updateStep);
                        }

                        cmbVersions.Visible = true;
                        cmbVersions.Enabled = true;
                        // The first item is pre-selected, so btnUpdate_ClickDownload has a
                        // SelectedItem in the multi-version case.
                        cmbVersions.SelectedIndex = 0;
                        lblLabel.Text = "Доступные версии:";
                        
                    }
                   
                    // Kept for btnHistory_LinkClicked. The link is shown only when there is text
                    // or a file to open.
                    history = e.Result.History;
                    if (history != null)
                    {
                        if (!string.IsNullOrEmpty(history.Text) || history.HasFile)
                            btnHistory.Visible = true;
                    }

                    // The mode decides whether the user must click or the download starts by
                    // itself. In OnStartup and AfterStart it starts by itself only for a non-admin
                    // user, with ShowSelectVersionDialog off and exactly one version. Otherwise
                    // the button waits with btnUpdate_ClickDownload attached.
                    switch (updateParams.Mode)
                    {
                        case UpdateMode.Manual:
                            btnUpdate.Enabled = true;
                            btnUpdate.Click += new EventHandler(btnUpdate_ClickDownload);
                            break;
                        case UpdateMode.OnStartup:
                            if (!updateWorker.IsAdmin && !updateParams.ShowSelectVersionDialog && e.Result.Versions.Count == 1)
                            {
                                // Set here because btnUpdate_ClickDownload, which would normally
                                // set it, is skipped.
                                selectedVersion = e.Result.Versions[0];
                                updateWorker.DownloadAsync(selectedVersion, updateWorker.DownloadDir);
                            }
                            else
                            {
                                btnUpdate.Enabled = true;
                                btnUpdate.Click += new EventHandler(btnUpdate_ClickDownload);
                            }
                            break;
                        case UpdateMode.AfterStart:
                            // AfterStart makes the window visible before deciding, so the user
                            // sees the download either way.
                            ShowForm();
                            if (!updateWorker.IsAdmin && !updateParams.ShowSelectVersionDialog && e.Result.Versions.Count == 1)
                            {
                                selectedVersion = e.Result.Versions[0];
                                updateWorker.DownloadAsync(selectedVersion, updateWorker.DownloadDir);
                            }
                            else
                            {
                                btnUpdate.Enabled = true;
                                btnUpdate.Click += new EventHandler(btnUpdate_ClickDownload);
                            }
                            break;
                        // Background modes wait for a click. With ShowTrayIcon the form calls
                        // ShowGoodNotifyIcon instead of showing itself.
                        case UpdateMode.BySchedule:
                        case UpdateMode.Background:
                            btnUpdate.Enabled = true;
                            btnUpdate.Click += new EventHandler(btnUpdate_ClickDownload);

                            if (updateParams.ShowTrayIcon)
                                ShowGoodNotifyIcon();
                            else
                                ShowForm();
                            break;
                    }

                    break;

                //Файлы сервера и локальных приложений отличаются, но они последние
                case CheckUpdatesResultCode.FilesChanged:

                    rtbProtocol.AddTextLine(indentText + "Вы используете последнюю версию программы, но", Color.Green, updateStep);
                    rtbProtocol.AddTextLine(indentText + "несколько файлов отличаются от файлов на сервере.", Color.Green, updateStep);
                    rtbProtocol.WriteLine(indentText + "Нажмите кнопку <Обновить> для продолжения.", updateStep);

                    // Versions[0] is read with no count check, so this result code must come with
                    // at least one version. It becomes both the label and selectedVersion, and the
                    // combo is hidden so the download takes the label's value.
                    selectedVersion = e.Result.Versions[0];
                    lblNewVersion.Text = selectedVersion;
                    lblNewVersion.Visible = true;
                    cmbVersions.Visible = false;

                    // Same mode handling as for a new release.
                    switch (updateParams.Mode)
                    {
                        case UpdateMode.Manual:
                            btnUpdate.Enabled = true;
                            btnUpdate.Click += new EventHandler(btnUpdate_ClickDownload);
                            break;
                        case UpdateMode.OnStartup:
                            if (!updateWorker.IsAdmin && !updateParams.ShowSelectVersionDialog && e.Result.Versions.Count == 1)
                            {
                                selectedVersion = e.Result.Versions[0];
                                updateWorker.DownloadAsync(selectedVersion, updateWorker.DownloadDir);
                            }
                            else
                            {
                                btnUpdate.Enabled = true;
                                btnUpdate.Click += new EventHandler(btnUpdate_ClickDownload);
                            }
                            break;
                        case UpdateMode.AfterStart:
                            ShowForm();
                            if (!updateWorker.IsAdmin && !updateParams.ShowSelectVersionDialog && e.Result.Versions.Count == 1)
                            {
                                selectedVersion = e.Result.Versions[0];
                                updateWorker.DownloadAsync(selectedVersion, updateWorker.DownloadDir);
                            }
                            else
                            {
                                btnUpdate.Enabled = true;
                                btnUpdate.Click += new EventHandler(btnUpdate_ClickDownload);
                            }
                            break;
                        case UpdateMode.BySchedule:
                        case UpdateMode.Background:
                            btnUpdate.Enabled = true;
                            btnUpdate.Click += new EventHandler(btnUpdate_ClickDownload);

                            if (updateParams.ShowTrayIcon)
                                ShowGoodNotifyIcon();
                            else
                                ShowForm();
                            break;
                    }

                    break;

                //Файлы сервера и локальных приложений совпадают - обновление не требуется
                case CheckUpdatesResultCode.FilesNotChanged:

                    // Nothing to install: the result becomes NoNewerOrChangedFiles and Cancel
                    // turns into Close.
                    rtbProtocol.AddTextLine(indentText + "Вы используете последнюю версию программы.", Color.Green, updateStep);
                    rtbProtocol.WriteLine(indentText + "Обновление не требуется.", Color.Green, updateStep);

                    btnCancel.Text = "Закрыть";
                    UpdateResult.Code = UpdateResultCode.NoNewerOrChangedFiles;

                    // Manual keeps the window open for the user to read. OnStartup closes only for
                    // non-admins with AutoCloseProgressForm, and AfterStart and the background
                    // modes close at once.
                    switch(updateParams.Mode)
                    {
                        case UpdateMode.Manual:
                            break;
                        case UpdateMode.OnStartup:
                            if (!updateWorker.IsAdmin && updateParams.AutoCloseProgressForm)
                                CloseForm();
                            break;
                        case UpdateMode.AfterStart:
                            CloseForm();
                            break;
                        case UpdateMode.BySchedule:
                        case UpdateMode.Background:
                            CloseForm();
                            break;
                    }

                    break;

                //Обновления не найдены на сервере
                case CheckUpdatesResultCode.UpdatesNotFound:

                    // The result is UpdatesNotFound. Closing follows the same mode rules as
                    // FilesNotChanged, but Cancel keeps its label.
                    rtbProtocol.WriteLine(indentText + "Обновления не найдены.", Color.Red, updateStep);
                    UpdateResult.Code = UpdateResultCode.UpdatesNotFound;

                    switch (updateParams.Mode)
                    {
                        case UpdateMode.Manual:
                            break;
                        case UpdateMode.OnStartup:
                            if (!updateWorker.IsAdmin && updateParams.AutoCloseProgressForm)
                                CloseForm();
                            break;
                        case UpdateMode.AfterStart:
                            CloseForm();
                            break;
                        case UpdateMode.BySchedule:
                        case UpdateMode.Background:
                            CloseForm();
                            break;
                    }

                    break;

                case CheckUpdatesResultCode.Cancelled:
                    rtbProtocol.WriteLine(indentText + "Обновление отменено.", updateStep);
                    UpdateCancelled();
                    break;

                // Connection lost during the check: the retry reconnects from scratch through
                // btnUpdate_ClickConnect, and the message includes the source address.
                case CheckUpdatesResultCode.NotConnection:
                    rtbProtocol.AddTextLine(indentText + GetNoConnectionMessage(true), Color.Red, updateStep);
                    rtbProtocol.AddTextLine(indentText + "Повторите попытку обновления.", updateStep);
                    btnUpdate.Enabled = true;
                    btnUpdate.Click += new EventHandler(btnUpdate_ClickConnect);

                    UpdateNoConnection(e.Result.Error);
                    AddErrorMessage();
                    break;

                // Same retry wiring as above, but UpdateError records Error instead of
                // NoConnection.
                case CheckUpdatesResultCode.Error:
                    rtbProtocol.AddTextLine(indentText + "Возникла ошибка при поиске новых версий.", Color.Red, updateStep);
                    rtbProtocol.AddTextLine(indentText + "Повторите попытку обновления.", updateStep);

                    btnUpdate.Enabled = true;
                    btnUpdate.Click += new EventHandler(btnUpdate_ClickConnect);

                    UpdateError(e.Result.Error);
                    AddErrorMessage();
                    break;
            }
        }

        /// <summary>
        /// Действия перед началом скачивания файлов обновления.
        /// </summary>
        private void updateWorker_DownloadStarted(object sender, DownloadEventArgs e)
        {
            // Cleared so the first progress event of this download writes the header again.
            downloadProgressHandled = false;

            updateStep = UpdateOperation.Download;

            //Параметры окна
            pbProgress.Visible = true;
            pbProgressStop.Visible = false;

            //Изменяем размер области лога
            int height = groupBox.Bounds.Y - rtbProtocol.Bounds.Y - 4;
            // Shrinks the protocol so its bottom edge sits 4 pixels above the progress group box;
            // the Finished handlers grow it back to just above panel1.
            rtbProtocol.ResizeAndScroll(new Size(rtbProtocol.Size.Width, height));
            rtbProtocol.WriteLine("-> Загрузка файлов ...", updateStep);
        }

        /// <summary>
        /// Действия при скачивании файлов обновления.
        /// </summary>
        private void updateWorker_DownloadProgress(object sender, DownloadProgressEventArgs e)
        {
            if (!downloadProgressHandled)
            {
                var text = "";

                // With ZipDownload the total size is prefixed with "~".
                if (updateParams.ZipDownload)
                    text += string.Format("~{0}", AppUpdateUtils.GetFileSizeString(e.FullSize));
                else
                    text += string.Format("{0}", AppUpdateUtils.GetFileSizeString(e.FullSize));

                // The Russian plural ending is "а" when the count ends in 1, except exactly 11,
                // and "ов" otherwise. So 1 and 21 give "файла", while 5 and 11 give "файлов".
                groupBox.Text = string.Format("Загрузка {0} {1} ({2})", e.AllFilesCount, "файл" + (e.AllFilesCount % 10 == 1 && e.AllFilesCount != 11 ? "а" : "ов"), text);

                downloadProgressHandled = true;
            }

            //Обработка текста файла - часть большого текста выводится многоточием
            string fileName = e.FileProgressInfo.FileName;
            // The measured pixel width of the name, in the label's font, decides whether the name
            // fits or is cut from the left.
            float textLength = FontUtils.GetTextSize(fileName, lblDownloadFileName.Font).Width;

            if (textLength < lblDownloadFileName.Width)
            {
                lblDownloadFileName.Text = fileName;
            }
            else
            {
                // Drops the share of characters that matches the overflow, plus 5 more to leave
                // room for the quotes and dots. Example: an 80-character name measuring 400 px in
                // a 300 px label gives 80 × (1 − 300/400) = 20, so the label shows "..." and the
                // last 55 characters.
                int shortIndex = (int)(fileName.Length * (1 - lblDownloadFileName.Width / textLength));
                lblDownloadFileName.Text = "\"..." + fileName.Substring(shortIndex + 5) + "\"";
            }

            //Остановлена из-за отсутствия скорости отдачи архива с IIS
            TimeSpan time = e.Speed != 0 ? new TimeSpan(0, 0, 0, (int)((e.FullSize - e.DownloadedSize) / e.Speed)) : new TimeSpan(1000, 0, 0, 0);
            // Remaining time is (FullSize − DownloadedSize) / Speed seconds. A zero speed yields a
            // 1000-day span, which GetTimeString shows as "...". Example: 1,000,000 left at 50,000
            // per second is 20 seconds.
            lblTimeLeft.Text = GetTimeString(time);

            lblDownloadedFiles.Text = string.Format("{0}  ({1})", e.DownloadingFileIndex, AppUpdateUtils.GetFileSizeString(e.DownloadedSize));

            lblSpeed.Text = AppUpdateUtils.GetFileSizeString((long)e.Speed) + "/сек";

            // Download progress counts files, not bytes: Maximum is the total file count and Value
            // is the index of the file in progress.
            progressDownload.Maximum = e.AllFilesCount;
            progressDownload.Value = e.DownloadingFileIndex;
        }

        /// <summary>
        /// Действия если у файла изменяется режим сжатия в ходе загрузки файлов обновления.
        /// </summary>
        private void updateWorker_DownloadParamsChanged(object sender, DownloadParamsChangedEventArgs e)
        {
        }

        /// <summary>
        /// Действия по окончании загрузки файлов обновления.
        /// </summary>
        private void updateWorker_DownloadFinished(object sender, DownloadCompletedEventArgs e)
        {
            //Изменяем размер области лога
            int height = panel1.Bounds.Y - rtbProtocol.Bounds.Y - 5;
            // Grows the protocol back to 5 pixels above panel1, now that the progress box is no
            // longer needed.
            rtbProtocol.ResizeAndScroll(new Size(rtbProtocol.Size.Width, height));

            switch (e.Result.Code)
            {
                case DownloadResultCode.OK:

                    // Enabled only briefly: the direct call to btnUpdate_ClickUpdate disables it
                    // again, and UpdateDb disables it itself.
                    btnUpdate.Enabled = true;
                    rtbProtocol.WriteLine(indentText + "Файлы загружены.", Color.Green, updateStep);

                    // DB work is offered only to admins, and only when the worker has DB support
                    // enabled. Everyone else goes straight to installing the files.
                    if (updateWorker.DbEnabled && updateWorker.IsAdmin)
                    {
                        //Если источник обновления сервер БД
                        //и имя БД источника совпадает с БД приложения - обновление выполняется без диалога
                        if (updateWorker.UpdateSourceType == UpdateSourceType.DbServer)
                        {
                            // When the source database and the application's database have the
                            // same name, compared in the current culture ignoring case, the DB
                            // dialog is skipped and the application update runs at once. Any other
                            // source leads to the DB dialog.
                            if (updateWorker.DbServer.Database().Equals(updateWorker.AppDatabase.Database(), StringComparison.CurrentCultureIgnoreCase))
                                btnUpdate_ClickUpdate(null, EventArgs.Empty);
                            else
                                UpdateDb(e.Result.DbUpdate);
                        }
                        else
                        {
                            UpdateDb(e.Result.DbUpdate);
                        }
                    }
                    //Без обновления БД
                    else
                    {
                        btnUpdate_ClickUpdate(null, EventArgs.Empty);
                    }

                    break;

                // The downloaded set had nothing newer. Manual and OnStartup share one rule here
                // and close only for non-admins with AutoCloseProgressForm.
                case DownloadResultCode.NoNewerOrChangedFiles:

                    pbProgressStop.Visible = true;
                    pbProgress.Visible = false;
                    rtbProtocol.WriteLine(indentText + "В обновлении отсутствуют новые или измененные файлы.", Color.Green, updateStep);

                    UpdateResult.Code = UpdateResultCode.NoNewerOrChangedFiles;
                    switch (updateParams.Mode)
                    {
                        case UpdateMode.Manual:
                        case UpdateMode.OnStartup:
                            if (!updateWorker.IsAdmin && updateParams.AutoCloseProgressForm)
                                CloseForm();
                            break;
                        case UpdateMode.AfterStart:
                            CloseForm();
                            break;
                        case UpdateMode.BySchedule:
                        case UpdateMode.Background:
                            CloseForm();
                            break;
                    }

                    break;

                // The worker's cancel result is logged, and UpdateCancelled applies the mode close
                // rules.
                case DownloadResultCode.Cancelled:

                    btnCancel.Text = "Закрыть";
                    rtbProtocol.WriteLine(indentText + "Обновление отменено.", Color.Green, updateStep);

                    UpdateCancelled();

                    break;

                // The retry repeats the download through btnUpdate_ClickDownload, which reads the
                // version again from the combo or the label.
                case DownloadResultCode.NoConnection:

                    pbProgressStop.Visible = true;
                    pbProgress.Visible = false;

                    btnUpdate.Enabled = true;
                    btnUpdate.Click += new EventHandler(btnUpdate_ClickDownload);

                    rtbProtocol.AddTextLine(indentText + GetNoConnectionMessage(true), Color.Red, updateStep);
                    rtbProtocol.AddTextLine(indentText + "Повторите попытку обновления.", updateStep);

                    UpdateNoConnection(e.Result.Error);
                    AddErrorMessage();
                    break;

                case DownloadResultCode.Error:

                    pbProgressStop.Visible = true;
                    pbProgress.Visible = false;

                    btnUpdate.Enabled = true;
                    btnUpdate.Click += new EventHandler(btnUpdate_ClickDownload);

                    rtbProtocol.AddTextLine(indentText + "Возникла ошибка при загрузке файлов.", Color.Red, updateStep);
                    rtbProtocol.AddTextLine(indentText + "Повторите попытку обновления.", updateStep);

                    UpdateError(e.Result.Error);
                    AddErrorMessage();
                    break;
            }
        }
        /// <summary>
        /// Предоставляет возможность обновления БД для администраторов,
        /// при наличии скриптов обновления БД они выполняются, в противном случае обновление БД пропускается.
        /// </summary>
        protected virtual void UpdateDb(AppDbUpdate dbUpdate)
        {
            // Virtual, so derived forms can change the admin DB step. Progress is stopped and the
            // button disabled while the modal dialog is open.
            pbProgressStop.Visible = true;
            pbProgress.Visible = false;
            btnUpdate.Enabled = false;

            // Stored for btnUpdate_ClickUpdateDb, which runs these scripts now or on a retry after
            // a failure.
            this.dbUpdate = dbUpdate;

            // Reports the script count; a null update and an empty script list both log that there
            // are no scripts.
            if (dbUpdate != null && dbUpdate.ScriptsContainer.Scripts.Count > 0)
            {
                rtbProtocol.AddText(indentText, updateStep);
                rtbProtocol.AddTextLine(string.Format("Найдены скрипты обновления БД: {0}", dbUpdate.ScriptsContainer.Scripts.Count), Color.Green, fontBold, updateStep);
            }
            else
            {
                rtbProtocol.AddText(indentText, updateStep);
                rtbProtocol.AddTextLine("Скрипты обновления БД отсутствуют.", Color.Green, fontBold, updateStep);
            }

                // The dialog gets the application's database and the scripts, or null when there
                // is no DB update, and returns a set of flags.
                using (var dialog = new UpdateDbDialog())
                {
                    dialog.AppDatabase    = updateWorker.AppDatabase;
                    dialog.UpdateScriptsContainer  = dbUpdate == null ? null : dbUpdate.ScriptsContainer;
                    if (dialog.ShowDialog(this) == MonoDialogResult.OK)
                    {
                        // Kept in a field because updateWorker_UploadFinished later checks
                        // UpdateFiles to decide whether the application update follows the upload.
                        // UpdateDb is tested first and wins when both flags are set. With scripts
                        // the chain is scripts, then upload, then install; without scripts it is
                        // upload, then install if UpdateFiles is set. UpdateFiles alone deletes
                        // the scripts and installs. No flag, or closing the dialog other than with
                        // OK, deletes the scripts and closes the form through btnCancel_Click.
                        updateDbDialogResult = dialog.Result;

                        //Если указали обновить БД
                        if ((updateDbDialogResult & UpdateDbDialogResult.UpdateDb) == UpdateDbDialogResult.UpdateDb)
                        {
                            if (dbUpdate != null && dbUpdate.ScriptsContainer.Scripts.Count > 0)
                                btnUpdate_ClickUpdateDb(null, EventArgs.Empty);
                            else
                                btnUpdate_ClickUploadToDb(null, EventArgs.Empty);
                        }
                        //Если указали обновить файлы
                        else if ((updateDbDialogResult.Value & UpdateDbDialogResult.UpdateFiles) == UpdateDbDialogResult.UpdateFiles)
                        {
                            // The scripts container is deleted only when it holds scripts; the
                            // file update then goes ahead without DB changes.
                            if (dbUpdate != null && dbUpdate.ScriptsContainer.Scripts.Count > 0)
                                dbUpdate.ScriptsContainer.Delete();
                            btnUpdate_ClickUpdate(null, EventArgs.Empty);
                        }
                        else
                        {
                            //Если указали отменить обновления
                            if (dbUpdate != null && dbUpdate.ScriptsContainer.Scripts.Count > 0)
                                dbUpdate.ScriptsContainer.Delete();
                            btnCancel_Click(null, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        if (dbUpdate != null && dbUpdate.ScriptsContainer.Scripts.Count > 0)
                            dbUpdate.ScriptsContainer.Delete();
                        // Dismissing the dialog is handled like a Cancel click: closing is allowed
                        // and the form closes, which reports Cancelled if no step set a code.
                        btnCancel_Click(null, EventArgs.Empty);
                    }
                }
        }

        /// <summary>
        /// Действия перед началом обновления БД.
        /// </summary>
        private void updateWorker_UpdateDbStarted(object sender, UpdateDbEventArgs e)
        {
            // Tag for the DB step; its dots and result lines share the heading line written below.
            updateStep = UpdateOperation.UpdateDb;

            pbProgress.Visible = true;
            pbProgressStop.Visible = false;

            // Written without a line break, so each progress event adds its dot on the same line.
            rtbProtocol.Write("-> Обновление БД ..." + indentText, updateStep);
        }

        /// <summary>
        /// Действия при обновлении БД.
        /// </summary>
        private void updateWorker_UpdateDbProgress(object sender, UpdateDbProgressEventArgs e)
        {
            // One bold dot per progress event, with no count or percent.
            rtbProtocol.Write("•", Color.Green, fontBold, updateStep);
        }
        
        /// <summary>
        /// Действия по завершению обновления БД.
        /// </summary>
        protected virtual void updateWorker_UpdateDbFinished(object sender, UpdateDbCompletedEventArgs e)
        {
            // Virtual for derived forms. For every result code the current source type is saved
            // and the worker pointed at DbServer, before the upload that OK and NoScripts start.
            updateSourceType = updateWorker.UpdateSourceType;
            updateWorker.UpdateSourceType = UpdateSourceType.DbServer;
            pbProgressStop.Visible = true;
            pbProgress.Visible = false;
            // Enables again the cancel and closing that btnUpdate_ClickUpdateDb disabled.
            btnCancel.Enabled = true;
            closeFormEnabled = true;

            switch (e.Result.Code)
            {
                // After the scripts, the downloaded files are uploaded into the database through
                // btnUpdate_ClickUploadToDb.
                case UpdateDbResultCode.OK:
                    rtbProtocol.AddTextLine(indentText, updateStep);
                    rtbProtocol.AddTextLine(indentText + "Обновление БД выполнено.", Color.Green, updateStep);
 
                    btnUpdate_ClickUploadToDb(null, EventArgs.Empty);
                    break;
                // A missing script set also goes on to the upload, so it does not stop the chain.
                case UpdateDbResultCode.NoScripts:
                    rtbProtocol.AddTextLine(indentText, updateStep);
                    rtbProtocol.AddTextLine("Скрипты для обновления БД не найдены.", Color.Green, updateStep);
                   
                    btnUpdate_ClickUploadToDb(null, EventArgs.Empty);
                    break;
                case UpdateDbResultCode.Cancelled:

                    btnCancel.Text = "Закрыть";
                    rtbProtocol.AddTextLine(indentText, updateStep);
                    rtbProtocol.WriteLine(indentText + "Обновление отменено.", Color.Green, updateStep);

                    UpdateCancelled();
                    break;
                // The retry runs btnUpdate_ClickUpdateDb again with the stored dbUpdate.
                case UpdateDbResultCode.NoConnection:

                    btnUpdate.Enabled = true;
                    btnUpdate.Click += new EventHandler(btnUpdate_ClickUpdateDb);

                    rtbProtocol.AddTextLine(indentText, updateStep);
                    rtbProtocol.AddTextLine(indentText + GetNoConnectionMessage(true), Color.Red, updateStep);
                    rtbProtocol.AddTextLine(indentText + "Повторите попытку обновления.", updateStep);

                    UpdateNoConnection(e.Result.Error);
                    AddErrorMessage();
                    break;
                // Same retry as NoConnection, but it records Error through UpdateError.
                case UpdateDbResultCode.Error:

                    btnUpdate.Enabled = true;
                    btnUpdate.Click += new EventHandler(btnUpdate_ClickUpdateDb);

                    rtbProtocol.AddTextLine(indentText, updateStep);
                    rtbProtocol.AddTextLine(indentText + "Возникла ошибка при обновлении БД.", Color.Red, updateStep);
                    rtbProtocol.AddTextLine(indentText + "Повторите попытку обновления.", updateStep);
                    UpdateError(e.Result.Error);
                    AddErrorMessage();
                    break;
            }
        }

        /// <summary>
        /// Действия перед началом загрузки файлов на сервер обновления.
        /// </summary>
        private void updateWorker_UploadStarted(object sender, UploadEventArgs e)
        {
            // Tag for the upload step. The progress labels are reset because they still show the
            // last download's values.
            updateStep = UpdateOperation.Upload;
            uploadProgressHandled = false;

            //Параметры окна
            pbProgress.Visible = true;
            pbProgressStop.Visible = false;

            lblDownloadFileName.Text = "";
            progressDownload.Value = 0;
            groupBox.Text = "Загрузка файлов";
            lblDownloadFileName.Text = "Подготовка к загрузке ...";
            lblDownloadedFiles.Text = "-";
            lblTimeLeft.Text = "-";
            lblSpeed.Text = "-";

            //Изменяем размер области лога
            int height = groupBox.Bounds.Y - rtbProtocol.Bounds.Y - 4;
            rtbProtocol.ResizeAndScroll(new Size(rtbProtocol.Size.Width, height));
            // GetDestinationDataSourceName(false) names the kind of destination without its
            // address. The worker was switched to DbServer before this upload, so the phrase names
            // the database.
            rtbProtocol.WriteLine(string.Format("-> Загрузка файлов обновления {0} ...", GetDestinationDataSourceName(false)), updateStep);
        }

        /// <summary>
        /// Действия при загрузке файлов на сервер обновления.
        /// </summary>
        private void updateWorker_UploadProgress(object sender, UploadProgressEventArgs e)
        {
            if (!uploadProgressHandled)
            {
                // Same one-time header and plural rule as the download, but without the "~"
                // prefix.
                string text = string.Format("{0}", AppUpdateUtils.GetFileSizeString(e.FullSize));

                groupBox.Text = string.Format("Загрузка {0} {1} ({2})", e.AllFilesCount, "файл" + (e.AllFilesCount % 10 == 1 && e.AllFilesCount != 11 ? "а" : "ов"), text);

                uploadProgressHandled = true;
            }

            //Обработка текста файла - часть большого текста выводится многоточием
            string fileName = e.FileProgressInfo.FileName;
            float textLength = FontUtils.GetTextSize(fileName, lblDownloadFileName.Font).Width;

            if (textLength < lblDownloadFileName.Width)
            {
                lblDownloadFileName.Text = fileName;
            }
            else
            {
                // Same left truncation as in the download handler.
                int shortIndex = (int)(fileName.Length * (1 - lblDownloadFileName.Width / textLength));
                lblDownloadFileName.Text = "\"..." + fileName.Substring(shortIndex + 5) + "\"";
            }

            //Остановлена из-за отсутствия скорости отдачи архива с IIS
            TimeSpan time;
            // Same remaining-time formula, using UploadedSize; a zero speed gives 1000 days, shown
            // as "...".
            if (e.Speed != 0)
                time = new TimeSpan(0, 0, 0, (int)((e.FullSize - e.UploadedSize) / e.Speed));
            else
                time = new TimeSpan(1000, 0, 0, 0);
            lblTimeLeft.Text = GetTimeString(time);

            lblDownloadedFiles.Text = string.Format("{0}  ({1})", e.UploadingFileIndex, AppUpdateUtils.GetFileSizeString(e.UploadedSize));

            lblSpeed.Text = AppUpdateUtils.GetFileSizeString((long)e.Speed) + "/сек";

            // Buffered mode reports progress by file index. Otherwise progress is in bytes, and
            // the sizes are cast to int for the bar.
            if (updateWorker.FileDownloadMode == TransferMode.Buffered)
            {
                progressDownload.Maximum = e.AllFilesCount;
                progressDownload.Value = e.UploadingFileIndex;
            }
            else
            {
                progressDownload.Maximum = (int)e.FullSize;
                progressDownload.Value = (int)e.UploadedSize;
            }
        }

        /// <summary>
        /// Действия по завершению загрузки файлов на сервер обновления.
        /// </summary>
        private void updateWorker_UploadFinished(object sender, UploadCompletedEventArgs e)
        {
            // Writes back the source type saved in btnUpdate_ClickUploadToDb before anything else,
            // so a retry and the following steps start from it.
            updateWorker.UpdateSourceType = updateSourceType;

            //Изменяем размер области лога
            int height = panel1.Bounds.Y - rtbProtocol.Bounds.Y - 5;
            rtbProtocol.ResizeAndScroll(new Size(rtbProtocol.Size.Width, height));

            pbProgressStop.Visible = true;
            pbProgress.Visible = false;

            // Cancel and closing are allowed again for every result code.
            btnCancel.Enabled = true;
            closeFormEnabled = true;
            
            switch (e.Result.Code)
                {
                    case UploadResultCode.OK:

                        // On success the application is updated only when the DB dialog returned
                        // UpdateFiles. Otherwise the upload was the last step, and the window
                        // closes if AutoCloseProgressForm is set. updateDbDialogResult is null
                        // when the dialog never ran, which also skips the update.
                        rtbProtocol.WriteLine(indentText + string.Format("Файлы обновления загружены {0}.", GetDestinationDataSourceName(false)), Color.Green, updateStep);

                        //Если указали обновить файлы - запускаем обновление приложения
                        if (updateDbDialogResult != null && (updateDbDialogResult.Value & UpdateDbDialogResult.UpdateFiles
                            ) == UpdateDbDialogResult.UpdateFiles)
                            btnUpdate_ClickUpdate(null, EventArgs.Empty);
                        else
                        {
                            if (updateParams.AutoCloseProgressForm)
                                CloseForm();
                        }
                        break;
                    // Nothing to upload counts as NoNewerOrChangedFiles; this close rule ignores
                    // mode and admin status.
                    case UploadResultCode.NoFiles:
                        rtbProtocol.WriteLine("Загружаемые файлы не найдены.", Color.Green, updateStep);
                        UpdateResult.Code = UpdateResultCode.NoNewerOrChangedFiles;
                       

                        if (updateParams.AutoCloseProgressForm)
                           CloseForm();
                       
                        break;
                    case UploadResultCode.Cancelled:

                        btnCancel.Text = "Закрыть";
                        rtbProtocol.WriteLine(indentText + "Обновление отменено.", Color.Green, updateStep);

                        UpdateCancelled();
                        break;
                    // Retries go through btnUpdate_ClickUploadToDb, which switches the source to
                    // DbServer again.
                    case UploadResultCode.NoConnection:

                        btnUpdate.Enabled = true;
                        btnUpdate.Click += new EventHandler(btnUpdate_ClickUploadToDb);

                        rtbProtocol.AddTextLine(indentText + GetNoConnectionMessage(true), Color.Red, updateStep);
                        rtbProtocol.AddTextLine(indentText + "Повторите попытку обновления.", updateStep);

                        UpdateNoConnection(e.Result.Error);
                        AddErrorMessage();
                        break;
                    case UploadResultCode.Error:

                        btnUpdate.Enabled = true;
                        btnUpdate.Click += new EventHandler(btnUpdate_ClickUploadToDb);

                        rtbProtocol.AddTextLine(indentText + "Возникла ошибка при загрузке файлов.", Color.Red, updateStep);
                        rtbProtocol.AddTextLine(indentText + "Повторите попытку обновления.", updateStep);

                        UpdateError(e.Result.Error);
                        AddErrorMessage();
                        break;
                }
        }

        /// <summary>
        /// Действия перед началом обновления.
        /// </summary>
        private void updateWorker_UpdateStarted(object sender, UpdateEventArgs e)
        {
            // From here the worker replaces the application, so all buttons and closing stay
            // locked until UpdateFinished.
            updateStep = UpdateOperation.Update;

            //Параметры окна
            pbProgress.Visible = true;
            pbProgressStop.Visible = false;
            btnUpdate.Enabled = false;

            btnCancel.Enabled = false;
            closeFormEnabled = false;

            rtbProtocol.WriteLine("-> Закрытие приложения ...", updateStep);

            HideNotifyIcon();
        }


        /// <summary>
        /// Closing is enabled again for any code, but only Cancelled and Error get protocol lines
        /// and result codes here. Error arms btnUpdate_ClickUpdate for a retry with the same
        /// selectedVersion.
        /// </summary>
        private void updateWorker_UpdateFinished(object sender, UpdateCompletedEventArgs e)
        {
            pbProgressStop.Visible = true;
            pbProgress.Visible = false;
            btnCancel.Enabled = true;
            closeFormEnabled = true;
            btnCancel.Text = "Закрыть";

            switch (e.Result.Code)
            {
                case UpdateResultCode.Cancelled:

                    rtbProtocol.WriteLine(indentText + "Обновление отменено.", updateStep);
                    UpdateCancelled();

                    break;

                case UpdateResultCode.Error:

                    btnUpdate.Enabled = true;
                    btnUpdate.Click += new EventHandler(btnUpdate_ClickUpdate);

                    rtbProtocol.AddTextLine(indentText + "Ошибка обновления!", Color.Red, updateStep);
                    rtbProtocol.WriteLine(indentText + "Повторите попытку обновления.", updateStep);

                    UpdateError(e.Result.Error);
                    AddErrorMessage();
                    break;
            }
        }

        /// <summary>
        /// Действия для запуска модуля обновления для перезагрузки приложения.
        /// </summary>
        private void updateWorker_RunReloader(object sender, EventArgs e)
        {
            // Passes the worker's request on to the form's subscribers on the main thread.
            OnRunReloader();
        }


        #region notifyIconUpdate

        /// <summary>
        /// A balloon click and an icon click both bring up the window through ShowForm.
        /// </summary>
        private void notifyIconUpdate_BalloonTipClicked(object sender, EventArgs e)
        {
            ShowForm();
        }

        //Отображает интерфейс программы при режиме обновлений BySchedule и background.
        private void ShowForm()
        {
            // Manual and OnStartup need nothing here. AfterStart only becomes fully opaque, while
            // the background modes also appear in the taskbar, centre on screen, show and take
            // focus.
            switch (updateParams.Mode)
            {
                case UpdateMode.Manual:
                case UpdateMode.OnStartup:
                    break;
                case UpdateMode.AfterStart:
                    Opacity = 1;
                    break;
                case UpdateMode.BySchedule:
                case UpdateMode.Background:
                    ShowInTaskbar = true;
                    StartPosition = MonoFormStartPosition.CenterScreen;
                    Opacity = 1;
                    Show();
                    Focus();
                    break;
            }
        }

        private void notifyIconUpdate_MouseClick(object sender, MonoMouseEventArgs e)
        {
            ShowForm();
        }

        private void ShowGoodNotifyIcon()
        {
        }

        private void ShowBadNotifyIcon()
        {
        }

        private void HideNotifyIcon()
        {
        }

        #endregion

        #endregion


        #region Прочие методы формы

        /// <summary>
        /// Устанавливает параметры окна по умолчанию.
        /// </summary>
        private void SetDefaultProperties()
        {
            // Each run starts with a new result object, which the steps then fill.
            UpdateResult = new UpdateResult();

            dbUpdate = null;
            selectedVersion = null;
            history = null;
            updateDbDialogResult = null;

            // Stays disabled until a result handler enables it together with the next step's click
            // handler.
            btnUpdate.Enabled = false;

            btnCancel.Enabled = true;
            btnCancel.Text = "Отмена";
            btnHistory.Visible = false;

            rtbProtocol.Clear();

            cmbVersions.Items.Clear();
            cmbVersions.Enabled = false;

            pbProgressStop.Visible = true;
            pbProgress.Visible = false;

            // Same defaults that updateWorker_UploadStarted writes to the progress labels.
            lblDownloadFileName.Text = "";
            progressDownload.Value = 0;
            groupBox.Text = "Загрузка файлов";
            lblDownloadFileName.Text = "Подготовка к загрузке ...";
            lblDownloadedFiles.Text = "-";
            lblTimeLeft.Text = "-";
            lblSpeed.Text = "-";

            // Closing is allowed until a step that must not be interrupted begins.
            closeFormEnabled = true;
        }


        /// <summary>
        /// Закрыть окно.
        /// </summary>
        private void CloseForm()
        {
            // Passes through FormUpdate_FormClosing, so the close is dropped while
            // closeFormEnabled is false.
            Close();
        }

        /// <summary>
        /// Builds the destination phrase for the upload messages from the source type; withAddress
        /// adds the server, the database name or the directory. Any other source type throws
        /// NotImplementedException.
        /// </summary>
        private string GetDestinationDataSourceName(bool withAddress)
        {
            switch (updateWorker.UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (withAddress)
                        return string.Format("на сервер обновлений {0}", updateWorker.UpdateServer);
                    return "на сервер обновлений";
                case UpdateSourceType.DbServer:
                    if (withAddress)
                        return string.Format("в БД \"{0}\"", updateWorker.DbServer.Database());
                    return "в БД";
                case UpdateSourceType.FileServer:
                    if (withAddress)
                        return string.Format("в каталог \"{0}\"", updateWorker.FileServer);
                    return "в каталог";
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Heading for the connect step, always with the address of the current source; unknown
        /// source types throw.
        /// </summary>
        private string GetConnectionString()
        {
            switch (updateWorker.UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    return string.Format("Соединение с сервером обновлений: {0}", updateWorker.UpdateServer);
                case UpdateSourceType.DbServer:
                    return string.Format("Подключение к БД: \"{0}\"", updateWorker.DbServer.Database());
                case UpdateSourceType.FileServer:
                    return string.Format("Открытие каталога с обновлениями: \"{0}\"", updateWorker.FileServer);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Failure text for the current source. The connect step passes false, and the later steps
        /// pass true to include the address.
        /// </summary>
        private string GetNoConnectionMessage(bool withAddress)
        {
            switch (updateWorker.UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (withAddress)
                        return string.Format("Не удалось установить соединение с сервером обновлений: {0}", updateWorker.UpdateServer);
                    return "Не удалось установить соединение с сервером обновлений.";
                case UpdateSourceType.DbServer:
                    if (withAddress)
                        return string.Format("Не удалось подключиться к БД: \"{0}\"", updateWorker.DbServer.Database());
                    return "Не удалось подключиться к БД.";
                case UpdateSourceType.FileServer:
                    if (withAddress)
                        return string.Format("Не удалось открыть каталог: \"{0}\"", updateWorker.FileServer);
                    return "Не удалось открыть каталог.";
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Records Cancelled and applies the close rule: Manual and OnStartup close only for
        /// non-admins with AutoCloseProgressForm, and the other modes always close.
        /// </summary>
        private void UpdateCancelled()
        {
            UpdateResult.Code = UpdateResultCode.Cancelled;
            switch (updateParams.Mode)
            {
                case UpdateMode.Manual:
                case UpdateMode.OnStartup:
                    if (!updateWorker.IsAdmin && updateParams.AutoCloseProgressForm)
                        CloseForm();
                    break;
                case UpdateMode.BySchedule:
                case UpdateMode.Background:
                case UpdateMode.AfterStart:
                    CloseForm();
                    break;
            }
        }

        /// <summary>
        /// Records NoConnection with its exception. Manual and OnStartup keep the window open for a
        /// retry, and AfterStart closes or shows itself depending on AutoCloseProgressForm.
        /// Background modes prefer the tray icon, close only when it is off and auto-close is on,
        /// and otherwise stay as they are.
        /// </summary>
        private void UpdateNoConnection(Exception error)
        {
            UpdateResult.Code = UpdateResultCode.NoConnection;
            UpdateResult.Error = error;
            
            switch (updateParams.Mode)
            {
                case UpdateMode.Manual:
                case UpdateMode.OnStartup:
                    break;
                case UpdateMode.AfterStart:
                    if (updateParams.AutoCloseProgressForm)
                        CloseForm();
                    else
                        ShowForm();
                    break;
                case UpdateMode.BySchedule:
                case UpdateMode.Background:
                    if (updateParams.ShowTrayIcon)
                        ShowBadNotifyIcon();
                    else if (updateParams.AutoCloseProgressForm)
                        CloseForm();
                    break;
            }
        }

        /// <summary>
        /// Same rules as UpdateNoConnection, but it records Error. AddErrorMessage, called right
        /// after, prints the stored exception.
        /// </summary>
        private void UpdateError(Exception error)
        {
            UpdateResult.Code = UpdateResultCode.Error;
            UpdateResult.Error = error;

            switch (updateParams.Mode)
            {
                case UpdateMode.Manual:
                case UpdateMode.OnStartup:
                    break;
                case UpdateMode.AfterStart:
                    if (updateParams.AutoCloseProgressForm)
                        CloseForm();
                    else
                        ShowForm();
                    break;
                case UpdateMode.BySchedule:
                case UpdateMode.Background:
                    if (updateParams.ShowTrayIcon)
                        ShowBadNotifyIcon();
                    else if (updateParams.AutoCloseProgressForm)
                        CloseForm();
                    break;
            }
        }

        /// <summary>
        /// Failures in event subscribers go to debug output and, when logging is on, to the
        /// worker's log; nothing is shown to the user.
        /// </summary>
        private void HandleEventError(string eventName, Exception err)
        {
            string text = string.Format("Ошибка при обработке события '{0}' формы обновления.", eventName) +
                          Environment.NewLine +
                          err.ToString();

            Debug.WriteLine(text);

            WriteToLog(text);
        }

        #endregion


        #region Другое

        /// <summary>
        /// Выводит сообщения в лог.
        /// </summary>
        private void WriteToLog(string message)
        {
            try
            {
                // Writes only when updateParams.LoggingOn is set, through the worker's logger.
                if (updateParams.LoggingOn)
                    updateWorker.Logger.WriteEntry(message);
            }
            catch (Exception err) { throw err; }
        }

        /// <summary>
        /// Отображает часы минуты и секунды в текстовом формате.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private static string GetTimeString(TimeSpan time)
        {
            // Shows the two largest non-zero units. Spans of two days or more show "...", which
            // covers the 1000-day zero-speed case. Examples: 90 s gives "1 мин и 30 сек.", 3700 s
            // gives "1 час и 1 мин.", and under one second gives "Примерно 1 сек.".
            if (time.Days > 1)
                return string.Format("...");
            if (time.Days > 0)
                return string.Format("{0} день и {1} час.", time.Days, time.Hours);
            if (time.Hours > 0)
                return string.Format("{0} час и {1} мин.", time.Hours, time.Minutes);
            if (time.Minutes > 0)
                return string.Format("{0} мин и {1} сек.", time.Minutes, time.Seconds);
            if (time.Seconds > 0)
                return string.Format("Примерно {0} сек.", time.Seconds);
            return "Примерно 1 сек.";
        }

        #endregion

        #region Dispose
        // Track whether Dispose has been called.
        private bool disposed = false;

        /// <summary>
        /// Освобождает неуправляемые и управляемые ресурсы
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Locked and guarded by disposed, so a second call returns at once; SetUpdateParams
            // and BeginUpdate check the same flag.
            lock (this)
            {
                if (disposed)
                    return;

                // If disposing equals true, dispose all managed 
                // and unmanaged resources. 
                if (disposing)
                {
                    // Dispose managed resources.
                    if (components != null)
                        components.Dispose();

                    // Dropping the subscribers means no later raise of these three events reaches
                    // them.
                    _updateBegin = null;
                    _updateEnd = null;
                    _downloadNotification = null;

                    // The worker belongs to this form and is disposed with it.
                    if (updateWorker != null)
                        updateWorker.Dispose();
                }

                // Release unmanaged resources. If disposing is false, 
                // only the following code is executed.
                base.Dispose(disposing);

                // Set after base.Dispose, so the guard takes effect only once disposal has
                // completed.
                disposed = true;
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Компонент, выполняющий обновление.
        /// </summary>
        protected UpdateWorker updateWorker;

        /// <summary>
        /// Created inside the components container, so it is disposed together with components.
        /// </summary>
        private MonoNotifyIcon notifyIconUpdate;

        private IContainer components = null;

        /// <summary>
        /// Creates the worker with default settings (update-server source, DB enabled, buffered
        /// transfers, non-admin, logging off) and subscribes every worker event to this form.
        /// btnUpdate gets no Click handler here, because each step attaches its own. The form's
        /// load, closing and closed events are wired to the start and end logic.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(FormUpdate));
            this.updateWorker = new UpdateWorker();
            this.notifyIconUpdate = new MonoNotifyIcon(components);
            this.cmbVersions.Visible = false;

            //
            // btnCancel
            //
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Click += new EventHandler(btnCancel_Click);
            this.btnHistory.LinkClicked += new LinkLabelLinkClickedEventHandler(btnHistory_LinkClicked);
            // 
            // updateWorker
            // 
            this.updateWorker.ControlOwner = this;
            this.updateWorker.UpdateSourceType = UpdateSourceType.UpdateServer;
            this.updateWorker.DbEnabled = true;
            this.updateWorker.FileDownloadMode = TransferMode.Buffered;
            this.updateWorker.IsAdmin = false;
            this.updateWorker.LoggingOn = false;
            this.updateWorker.UseOutsideAccount = false;
            this.updateWorker.ZipDownload = false;
            this.updateWorker.UploadStarted += new EventHandler<UploadEventArgs>(updateWorker_UploadStarted);
            this.updateWorker.UploadProgress += new EventHandler<UploadProgressEventArgs>(updateWorker_UploadProgress);
            this.updateWorker.UpdateDbStarted += new EventHandler<UpdateDbEventArgs>(updateWorker_UpdateDbStarted);
            this.updateWorker.CheckUpdatesStarted += new EventHandler<CheckUpdatesEventArgs>(updateWorker_CheckUpdatesStarted);
            this.updateWorker.UpdateDbFinished += new EventHandler<UpdateDbCompletedEventArgs>(updateWorker_UpdateDbFinished);
            this.updateWorker.DownloadFinished += new EventHandler<DownloadCompletedEventArgs>(updateWorker_DownloadFinished);
            this.updateWorker.UpdateStarted += new EventHandler<UpdateEventArgs>(updateWorker_UpdateStarted);
            this.updateWorker.DownloadStarted += new EventHandler<DownloadEventArgs>(updateWorker_DownloadStarted);
            this.updateWorker.DownloadProgress += new EventHandler<DownloadProgressEventArgs>(updateWorker_DownloadProgress);
            this.updateWorker.UpdateFinished += new EventHandler<UpdateCompletedEventArgs>(updateWorker_UpdateFinished);
            this.updateWorker.CheckUpdatesFinished += new EventHandler<CheckUpdatesCompletedEventArgs>(updateWorker_CheckUpdatesFinished);
            this.updateWorker.ConnectStarted += new EventHandler<ConnectToServerEventArgs>(updateWorker_ConnectToServerStarted);
            this.updateWorker.UploadFinished += new EventHandler<UploadCompletedEventArgs>(updateWorker_UploadFinished);
            this.updateWorker.DownloadParamsChanged += new EventHandler<DownloadParamsChangedEventArgs>(updateWorker_DownloadParamsChanged);
            this.updateWorker.ConnectFinished += new EventHandler<ConnectToServerCompletedEventArgs>(updateWorker_ConnectToServerFinished);
            this.updateWorker.UpdateDbProgress += new EventHandler<UpdateDbProgressEventArgs>(updateWorker_UpdateDbProgress);
            this.updateWorker.RunReloader += new EventHandler(updateWorker_RunReloader);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Size = new Size(509, 319);
            this.Name = "FormUpdate";
            this.Load += new EventHandler(FormUpdate_Load);
            this.FormClosed += new MonoForm.FormClosedEventHandler(FormUpdate_FormClosed);
            this.FormClosing += new MonoForm.FormClosingEventHandler(FormUpdate_FormClosing);
        }
        #endregion
    }
}
