/*
 * A form for editing the settings of a server-side SQL event trace: the event set, the login
 * filter, the minimum duration, the output file on the server and the run time. Draw copies the
 * SqlTraceFileOutcome held in OutcomeInfo into the editors. btnStart_Click writes the editors back
 * into that same object and then raises TraceStart for a subscriber to act on. OnTraceStarted
 * locks the inputs and records m_runningTime, which the closing handler uses to decide whether to
 * offer to stop a trace that is still running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.SqlAdmin.Enumerators;
using Allabex.Core.Localization;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinMaskedEdit;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.SqlAdmin;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.MonoViews.UI
{
    /// <summary>
    /// Окно настроек трассировки событий
    /// </summary>
    public class SqlTraceFileView : NestedFormView, ISqlTraceFileView
    {
        public SqlTraceFileView()
            : base()
        {
            AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.None;
            InitializeComponent();

            // Scaling and font adjustment run after InitializeComponent, so they reach every
            // control it has already created.
            FormUtils.ScaleForm(this);
            FormUtils.SetPlatformSpecificFont(this);
            
            this.Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("sql");
            this.Name = "SqlTraceFile";
        }

        /// <summary>
        /// Holds the start moment and is set only in OnTraceStarted, so before a start it keeps its
        /// default value.
        /// </summary>
        DateTime m_runningTime;
        
        #region ISqlTraceFileView Members

        public event ViewEventHandler<ISqlTraceFileView, EventArgs> TraceStart;
        public event ViewEventHandler<ISqlTraceFileView, EventArgs> TraceStop;
        public event EventHandler<DbServerFolderEventArgs> FolderListRequest;

        public override void Draw(IViewState viewState)
        {
            // The server name comes from the outcome's own data source if there is one, otherwise
            // from the current connection settings, and is appended to the designer title.
            string srv = OutcomeInfo.DataSource == null ? ApplicationContext.Current.ConnectionSettings.Server : OutcomeInfo.DataSource.Connection.Server;
            this.Text += srv;
            SqlTraceFileOutcome outcome = (SqlTraceFileOutcome)OutcomeInfo.Outcome;
            optsetEvents.Value = (byte)outcome.EventSet;
            uteLogins.Text = outcome.Logins;
            neMinDuration.Value = outcome.MinDuration;
            txtFilePath.Text = outcome.TracingFile;
            // TracingTime is a TimeSpan, so it is shown by adding it to today's midnight; for
            // example, 01:30 appears as 01:30 in the hh:mm mask.
            dteTracingTime.Value = DateTime.Today.Add(outcome.TracingTime);
            // Selects the two characters starting at index 3, which is the minutes part of hh:mm;
            // any failure is ignored so drawing still completes.
            try
            {
                dteTracingTime.SelectionStart = 3;
                dteTracingTime.SelectionLength = 2;
            }
            catch
            { }

            base.Draw(viewState);
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            // Walks up to the topmost parent so that, when this view is nested, the hosting window
            // is minimized; if that parent is not a MonoForm, this form is minimized instead.
            MonoControl printForm = this;
            while (printForm.Parent != null)
                printForm = printForm.Parent;
            (printForm as MonoForm ?? this).WindowState = MonoFormWindowState.Minimized;
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // With no file path the click does nothing and no event is raised.
            if (string.IsNullOrEmpty(txtFilePath.Text))
                return;
            if (TraceStart != null)
            {
                // The outcome is updated in place, so a TraceStart handler reads the user's
                // settings from OutcomeInfo.Outcome.
                SqlTraceFileOutcome outcome = (SqlTraceFileOutcome)OutcomeInfo.Outcome;
                outcome.EventSet = (SqlTraceEventSet)(byte)optsetEvents.Value;
                outcome.Logins= uteLogins.Text;
                outcome.MinDuration = (int)neMinDuration.Value;
                outcome.TracingFile = txtFilePath.Text;
                DateTime dt = (DateTime)dteTracingTime.Value;
                // Only hours and minutes are kept; for example, a value of 02:15:40 becomes a 2 h
                // 15 min run time.
                outcome.TracingTime = new TimeSpan(dt.Hour, dt.Minute, 0);
                TraceStart(this, new EventArgs());
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void OnFormViewClosing(object sender, MonoFormClosingEventArgs e)
        {
            SqlTraceFileOutcome outcome = (SqlTraceFileOutcome)OutcomeInfo.Outcome;
            // The prompt appears only while a positive TraceId exists and the current time is
            // before start plus run time. Yes lets the close go ahead and raises TraceStop; No or
            // Cancel cancel the close.
            if (outcome.TraceId > 0 && DateTime.Now < m_runningTime.Add(outcome.TracingTime))
            {
                e.Cancel = ChooseBoxDialogResult.Yes != ChooseBox.Show("Остановить трассировку событий?",
                    icon: ChooseIcons.Warning, buttons: ChooseBoxButtons.YesNoCancel);
                if (!e.Cancel && TraceStop != null)
                {
                    TraceStop(this, new EventArgs());
                }
            }
            // The base handler runs even when the close has been cancelled.
            base.OnFormViewClosing(sender, e);
        }
         
        /// <summary>
        /// Makes every settings editor read-only and disables Start, then shows the start time that
        /// the closing check uses.
        /// </summary>
        public void OnTraceStarted()
        {
            btnStart.Enabled = false;
            optsetEvents.Enabled = false;
            uteLogins.ReadOnly = true;
            neMinDuration.ReadOnly = true;
            txtFilePath.ReadOnly = true;
            dteTracingTime.ReadOnly = true;
            m_runningTime = DateTime.Now;
            lblRunningTime.Text = string.Format("Время запуска: {0}", m_runningTime.ToLongTimeString());
            lblRunningTime.Visible = true;
        }

        public void SetDbPath(string folder)
        {
            // Keeps only the file name of the current path and puts it under the chosen folder.
            // With an empty path it generates a name from "trace_", the current time as
            // yyyy-MM-dd_HH-mm-ss, and ".trc".
            string uf = Path.GetFileName(txtFilePath.Text);
            txtFilePath.Text =
                Path.Combine(folder,
                !string.IsNullOrEmpty(uf) ? uf : string.Format("trace_{0}.trc", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"))
                );
        }



        #endregion

        /// <summary>
        /// Asks for a server-rooted browse in file-selection mode, built from the current
        /// OutcomeInfo.
        /// </summary>
        private void txtFilePath_EditorButtonClick(object sender, MonoEditorButtonEventArgs e)
        {
            if (FolderListRequest != null)
                FolderListRequest(this, new DbServerFolderEventArgs(OutcomeInfo)
                {
                    RootFolderMode = DbServerFolderTypeMode.Server,
                    FolderViewMode = DbServerFolderViewMode.SelectFile
                });
        }

        private KSPanel ksPanel1;
        private MonoOptionSet optsetEvents;
        private MonoLabel ultraLabel1;
        private MonoDateTimeEditor dteTracingTime;
        private MonoNumericEditor neMinDuration;
        private MonoLabel ultraLabel3;
        private MonoTextEditor uteLogins;
        private MonoLabel ultraLabel2;
        private MonoLabel ultraLabel4;
        private MonoLabel ultraLabel5;
        private MonoLabel ultraLabel6;
        private MonoLabel ultraLabel7;
        private MonoTextEditor txtFilePath;
        private MonoButton btnStart;
        private MonoButton btnCancel;
        private MonoButton btnMinimize;
        private MonoLabel lblRunningTime;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The option items carry byte values 1 to 3, which Draw and btnStart_Click convert to and
        /// from SqlTraceEventSet.
        /// </summary>
        private void InitializeComponent()
        {
            MonoEditorButton editorButton1 = new MonoEditorButton();
            MonoAppearance appearance1 = new MonoAppearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlTraceFileView));
            MonoAppearance appearance2 = new MonoAppearance();
            MonoValueListItem valueListItem1 = new MonoValueListItem();
            MonoValueListItem valueListItem2 = new MonoValueListItem();
            MonoValueListItem valueListItem3 = new MonoValueListItem();
            MonoAppearance appearance3 = new MonoAppearance();
            this.ksPanel1 = new KSPanel();
            this.btnCancel = new MonoButton();
            this.btnMinimize = new MonoButton();
            this.btnStart = new MonoButton();
            this.txtFilePath = new MonoTextEditor();
            this.ultraLabel7 = new MonoLabel();
            this.ultraLabel6 = new MonoLabel();
            this.ultraLabel5 = new MonoLabel();
            this.ultraLabel4 = new MonoLabel();
            this.ultraLabel3 = new MonoLabel();
            this.uteLogins = new MonoTextEditor();
            this.ultraLabel2 = new MonoLabel();
            this.neMinDuration = new MonoNumericEditor();
            this.dteTracingTime = new MonoDateTimeEditor();
            this.optsetEvents = new MonoOptionSet();
            this.ultraLabel1 = new MonoLabel();
            this.lblRunningTime = new MonoLabel();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.lblRunningTime);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.btnMinimize);
            this.ksPanel1.Controls.Add(this.btnStart);
            this.ksPanel1.Controls.Add(this.txtFilePath);
            this.ksPanel1.Controls.Add(this.ultraLabel7);
            this.ksPanel1.Controls.Add(this.ultraLabel6);
            this.ksPanel1.Controls.Add(this.ultraLabel5);
            this.ksPanel1.Controls.Add(this.ultraLabel4);
            this.ksPanel1.Controls.Add(this.ultraLabel3);
            this.ksPanel1.Controls.Add(this.uteLogins);
            this.ksPanel1.Controls.Add(this.ultraLabel2);
            this.ksPanel1.Controls.Add(this.neMinDuration);
            this.ksPanel1.Controls.Add(this.dteTracingTime);
            this.ksPanel1.Controls.Add(this.optsetEvents);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new Size(463, 271);
            this.ksPanel1.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnCancel.Location = new Point(371, 236);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnMinimize.Location = new Point(371, 196);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new Size(80, 23);
            this.btnMinimize.TabIndex = 7;
            this.btnMinimize.Text = "Свернуть";
            this.btnMinimize.Click += new EventHandler(this.btnMinimize_Click);
            // 
            // btnStart
            // 
            this.btnStart.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnStart.Location = new Point(285, 196);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(80, 23);
            this.btnStart.TabIndex = 6;
            this.btnStart.Text = "Запустить";
            this.btnStart.Click += new EventHandler(this.btnStart_Click);
            // 
            // txtFilePath
            // 
            this.txtFilePath.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            appearance1.ImageBackgroundAlpha = MonoAlpha.Transparent;
            appearance1.ImageHAlign = MonoHAlign.Center;
            appearance1.ImageVAlign = MonoVAlign.Middle;
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            editorButton1.Appearance = appearance1;
            editorButton1.Width = 26;
            this.txtFilePath.ButtonsRight.Add(editorButton1);
            this.txtFilePath.Location = new Point(14, 152);
            this.txtFilePath.MaxLength = 250;
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.ShowOverflowIndicator = true;
            this.txtFilePath.Size = new Size(437, 21);
            this.txtFilePath.TabIndex = 4;
            this.txtFilePath.EditorButtonClick += new MonoEditorButtonEventHandler(this.txtFilePath_EditorButtonClick);
            // 
            // ultraLabel7
            // 
            this.ultraLabel7.AutoSize = true;
            this.ultraLabel7.Location = new Point(14, 132);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new Size(163, 14);
            this.ultraLabel7.TabIndex = 33;
            this.ultraLabel7.Text = "Сохранить в файл на сервере";
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left;
            this.ultraLabel6.AutoSize = true;
            this.ultraLabel6.Location = new Point(180, 201);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new Size(54, 14);
            this.ultraLabel6.TabIndex = 32;
            this.ultraLabel6.Text = "(час:мин)";
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left;
            this.ultraLabel5.AutoSize = true;
            this.ultraLabel5.Location = new Point(14, 201);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new Size(83, 14);
            this.ultraLabel5.TabIndex = 31;
            this.ultraLabel5.Text = "Время работы:";
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.AutoSize = true;
            this.ultraLabel4.Location = new Point(433, 98);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new Size(18, 14);
            this.ultraLabel4.TabIndex = 30;
            this.ultraLabel4.Text = "мс";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.AutoSize = true;
            this.ultraLabel3.Location = new Point(14, 98);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new Size(271, 14);
            this.ultraLabel3.TabIndex = 29;
            this.ultraLabel3.Text = "Сохранять события, длительность которых более:";
            // 
            // uteLogins
            // 
            this.uteLogins.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.uteLogins.Location = new Point(81, 59);
            this.uteLogins.MaxLength = 250;
            this.uteLogins.Name = "uteLogins";
            this.uteLogins.Size = new Size(370, 21);
            this.uteLogins.TabIndex = 2;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new Point(14, 63);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new Size(47, 14);
            this.ultraLabel2.TabIndex = 27;
            this.ultraLabel2.Text = "Логины:";
            // 
            // neMinDuration
            // 
            this.neMinDuration.Location = new Point(362, 94);
            this.neMinDuration.MinValue = 0;
            this.neMinDuration.Name = "neMinDuration";
            this.neMinDuration.PromptChar = ' ';
            this.neMinDuration.Size = new Size(65, 21);
            this.neMinDuration.SpinButtonDisplayStyle = MonoButtonDisplayStyle.OnMouseEnter;
            this.neMinDuration.TabIndex = 3;
            // 
            // dteTracingTime
            // 
            this.dteTracingTime.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left;
            this.dteTracingTime.AutoFillTime = MonoAutoFillTime.HourAndMinute;
            this.dteTracingTime.DropDownButtonDisplayStyle = MonoButtonDisplayStyle.Always;
            this.dteTracingTime.FormatString = "";
            this.dteTracingTime.Location = new Point(109, 197);
            this.dteTracingTime.MaskInput = "{LOC}hh:mm";
            this.dteTracingTime.Name = "dteTracingTime";
            this.dteTracingTime.Size = new Size(65, 21);
            this.dteTracingTime.SpinButtonDisplayStyle = MonoButtonDisplayStyle.OnMouseEnter;
            this.dteTracingTime.TabIndex = 5;
            // 
            // optsetEvents
            // 
            appearance2.BackColorDisabled = Color.Transparent;
            this.optsetEvents.Appearance = appearance2;
            this.optsetEvents.BorderStyle = MonoUIElementBorderStyle.None;
            valueListItem1.CheckState = CheckState.Checked;
            valueListItem1.DataValue = (byte)1;
            valueListItem1.DisplayText = "Стандартный";
            valueListItem2.DataValue = (byte)2;
            valueListItem2.DisplayText = "Расширенный";
            valueListItem3.DataValue = (byte)3;
            valueListItem3.DisplayText = "Детальный";
            this.optsetEvents.Items.AddRange(new MonoValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
            this.optsetEvents.ItemSpacingHorizontal = 10;
            this.optsetEvents.Location = new Point(132, 21);
            this.optsetEvents.Name = "optsetEvents";
            this.optsetEvents.Size = new Size(312, 27);
            this.optsetEvents.TabIndex = 1;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.ultraLabel1.Location = new Point(14, 21);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new Size(91, 14);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Набор событий:";
            // 
            // lblRunningTime
            // 
            this.lblRunningTime.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left;
            appearance3.ForeColor = Color.Firebrick;
            this.lblRunningTime.Appearance = appearance3;
            this.lblRunningTime.AutoSize = true;
            this.lblRunningTime.Location = new Point(14, 241);
            this.lblRunningTime.Name = "lblRunningTime";
            this.lblRunningTime.Size = new Size(61, 14);
            this.lblRunningTime.TabIndex = 34;
            this.lblRunningTime.Text = "Запущена:";
            this.lblRunningTime.Visible = false;
            // 
            // SqlTraceFileView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new Size(463, 271);
            this.Controls.Add(this.ksPanel1);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(479, 309);
            this.MinimumSize = new Size(479, 309);
            this.Name = "SqlTraceFileView";
            this.StartPosition = MonoFormStartPosition.CenterParent;
            this.Text = "Трассировка событий сервера ";
        }
    }
}
