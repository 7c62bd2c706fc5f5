/*
 * A tabbed SQL editor form runs the selected text (or the whole text, if nothing is selected) on a
 * BackgroundWorker through ConnectionManager.SQLQuery, then shows the returned DataSet as stacked
 * grids, as fixed-width text, or as a saved report file. The worker thread writes the shared
 * fields m_resultsData, m_resultsMessages, m_errorQuery, statusText and LastDB, and
 * RunWorkerCompleted reads them back on the UI thread. To cancel, CancelExecute sets fBreak, and
 * the query code polls that flag through bgwWorker_QueryContinue. While a query runs, a WinForms
 * timer animates the progress panel, and the editor's key and mouse handlers keep the line and
 * column readout current and do block indent and outdent.
 */
#pragma warning disable 1718
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;
using System.Net;
using Allabex.SQLAdmin.Connection;
using Allabex.SQLAdmin.Share;
using Allabex.SQLAdmin.Configuration;
using Microsoft.ApplicationBlocks.Data;

namespace Allabex.SQLAdmin.Forms
{
	public class FormSQLQueryTabForm : System.Windows.Forms.Form
	{
		#region Members
        private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor teQuery;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl utc;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor teMsg;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor teRes;
		private System.ComponentModel.BackgroundWorker bgwWorker;
		private System.Windows.Forms.Panel panelResult;

		/// <summary>
		/// Combined delegate behind the QueryDone event; it is invoked once at the end of every
		/// run, whatever the outcome.
		/// </summary>
		private QueryDoneHandler h;
		/// <summary>
		/// Set by each ExecuteQuery call and read by GetResults to choose how results are shown.
		/// </summary>
		public FormSQLQuery.QueryResultsMode mode = FormSQLQuery.QueryResultsMode.grid;
		private System.Data.DataSet m_resultsData;
		private string m_queryText = "";
		private string m_resultsMessages = "";
		private bool m_errorQuery = false;
		private System.DateTime startQuery;
		/// <summary>
		/// Byte arrays of up to 32 bytes are shown as hex ("0x" plus 64 digits); longer ones are
		/// shown only by their size. The text view therefore reserves 32*2+2 = 66 characters for a
		/// binary column.
		/// </summary>
		private int maxViewedBytesInArray = 32;
        /// <summary>
        /// The database passed to ExecuteQuery; after a successful run it is replaced with the
        /// database name reported in the result.
        /// </summary>
        public string LastDB;
        /// <summary>
        /// True from ExecuteQuery until RunWorkerCompleted; CancelExecute does nothing while it is
        /// false.
        /// </summary>
        public bool InWork = false;
        /// <summary>
        /// Font given to grids created later; it starts as the editor's designer font and is
        /// replaced by SetFont.
        /// </summary>
        public System.Drawing.Font defFont;
        /// <summary>
        /// Text placed in the Main status panel when results are shown; ExecuteQuery, DoWork or the
        /// interrupt path sets it.
        /// </summary>
        private string statusText = "";
        public string FileName;
		#endregion
        /// <summary>
        /// Cancellation flag polled by the running query via bgwWorker_QueryContinue; ExecuteQuery
        /// resets it before each run.
        /// </summary>
        bool fBreak = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Форма
        /// <summary>
        /// The query editor sits above a horizontal split at 213 px, with a tab control below
        /// holding the Result and Messages tabs. The Result page holds both panelResult (for grids)
        /// and teRes (for text), both hidden until a mode shows one of them. The status panels are
        /// looked up by the keys Main, Position and Progress elsewhere, so those keys must stay as
        /// they are.
        /// </summary>
        private void InitializeComponent()
        {
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel progressPanel = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel progressPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.panelResult = new System.Windows.Forms.Panel();
			this.teRes = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.teMsg = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.teQuery = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.utc = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.bgwWorker = new System.ComponentModel.BackgroundWorker();
			this.ultraTabPageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.teRes)).BeginInit();
			this.ultraTabPageControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.teMsg)).BeginInit();
			this.panel1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.teQuery)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utc)).BeginInit();
			this.utc.SuspendLayout();
			this.SuspendLayout();
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.panelResult);
			this.ultraTabPageControl1.Controls.Add(this.teRes);
			this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 20);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(756, 173);
			// 
			// panelResult
			// 
			this.panelResult.AutoScroll = true;
			this.panelResult.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelResult.Location = new System.Drawing.Point(0, 0);
			this.panelResult.Name = "panelResult";
			this.panelResult.Size = new System.Drawing.Size(756, 173);
			this.panelResult.TabIndex = 1;
			this.panelResult.Visible = false;
			// 
			// teRes
			// 
			this.teRes.AcceptsTab = true;
			this.teRes.AlwaysInEditMode = true;
			this.teRes.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Standard;
			this.teRes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.teRes.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.teRes.Location = new System.Drawing.Point(0, 0);
			this.teRes.MaxLength = 0;
			this.teRes.Multiline = true;
			this.teRes.Name = "teRes";
			this.teRes.Scrollbars = System.Windows.Forms.ScrollBars.Both;
			this.teRes.Size = new System.Drawing.Size(756, 173);
			this.teRes.TabIndex = 0;
			this.teRes.Visible = false;
			this.teRes.WordWrap = false;
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.Add(this.teMsg);
			this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(756, 173);
			// 
			// teMsg
			// 
			this.teMsg.AlwaysInEditMode = true;
			appearance2.BackColor = System.Drawing.Color.White;
			this.teMsg.Appearance = appearance2;
			this.teMsg.BackColor = System.Drawing.Color.White;
			this.teMsg.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Standard;
			this.teMsg.Dock = System.Windows.Forms.DockStyle.Fill;
			this.teMsg.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.teMsg.Location = new System.Drawing.Point(0, 0);
			this.teMsg.MaxLength = 0;
			this.teMsg.Multiline = true;
			this.teMsg.Name = "teMsg";
			this.teMsg.ReadOnly = true;
			this.teMsg.Scrollbars = System.Windows.Forms.ScrollBars.Both;
			this.teMsg.Size = new System.Drawing.Size(756, 173);
			this.teMsg.TabIndex = 0;
			this.teMsg.WordWrap = false;
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 411);
			this.statusBar.Name = "statusBar";
			progressPanel.Key = "Main";
			progressPanel.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			progressPanel.Width = 600;
			progressPanel.WrapText = Infragistics.Win.DefaultableBoolean.True;
			appearance1.TextHAlignAsString = "Center";
			ultraStatusPanel2.Appearance = appearance1;
			ultraStatusPanel2.Key = "Position";
			progressPanel1.Key = "Progress";
			progressPanel1.ProgressBarInfo.Maximum = 200;
			progressPanel1.ProgressBarInfo.SegmentWidth = 10;
			progressPanel1.ProgressBarInfo.ShowLabel = false;
			progressPanel1.ProgressBarInfo.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.Continuous;
			progressPanel1.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.UltraProgressBar;
			progressPanel1.Width = 200;
			progressPanel1.WrapText = Infragistics.Win.DefaultableBoolean.True;
			this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            progressPanel,
            ultraStatusPanel2,
            progressPanel1});
			this.statusBar.Size = new System.Drawing.Size(758, 23);
			this.statusBar.TabIndex = 1;
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.splitContainer1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(758, 411);
			this.panel1.TabIndex = 2;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.teQuery);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.utc);
			this.splitContainer1.Size = new System.Drawing.Size(758, 411);
			this.splitContainer1.SplitterDistance = 213;
			this.splitContainer1.TabIndex = 0;
			// 
			// teQuery
			// 
			this.teQuery.AcceptsTab = true;
			this.teQuery.AlwaysInEditMode = true;
			this.teQuery.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Standard;
			this.teQuery.Dock = System.Windows.Forms.DockStyle.Fill;
			this.teQuery.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.teQuery.Location = new System.Drawing.Point(0, 0);
			this.teQuery.MaxLength = 0;
			this.teQuery.Multiline = true;
			this.teQuery.Name = "teQuery";
			this.teQuery.Scrollbars = System.Windows.Forms.ScrollBars.Both;
			this.teQuery.Size = new System.Drawing.Size(758, 213);
			this.teQuery.TabIndex = 0;
			this.teQuery.WordWrap = false;
			this.teQuery.TextChanged += new System.EventHandler(this.teQuery_TextChanged);
			this.teQuery.KeyUp += new System.Windows.Forms.KeyEventHandler(this.teQuery_KeyUp);
			this.teQuery.KeyDown += new System.Windows.Forms.KeyEventHandler(this.teQuery_KeyDown);
			// 
			// utc
			// 
			this.utc.CloseButtonLocation = Infragistics.Win.UltraWinTabs.TabCloseButtonLocation.Right;
			this.utc.Controls.Add(this.ultraTabSharedControlsPage1);
			this.utc.Controls.Add(this.ultraTabPageControl1);
			this.utc.Controls.Add(this.ultraTabPageControl2);
			this.utc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.utc.Location = new System.Drawing.Point(0, 0);
			this.utc.Name = "utc";
			this.utc.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.utc.Size = new System.Drawing.Size(758, 194);
			this.utc.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VS2005;
			this.utc.TabIndex = 0;
			ultraTab2.Key = "result";
			ultraTab2.TabPage = this.ultraTabPageControl1;
			ultraTab2.Text = "Результат";
			ultraTab1.Key = "message";
			ultraTab1.TabPage = this.ultraTabPageControl2;
			ultraTab1.Text = "Сообщения";
			this.utc.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab2,
            ultraTab1});
			this.utc.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2007;
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(756, 173);
			// 
			// bgwWorker
			// 
			this.bgwWorker.WorkerSupportsCancellation = true;
			this.bgwWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwWorker_DoWork);
			this.bgwWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwWorker_RunWorkerCompleted);
			// 
			// FormSQLQueryTabForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(758, 434);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.statusBar);
			this.Name = "FormSQLQueryTabForm";
			this.Text = "FormSQLQueryTabForm";
			this.Load += new System.EventHandler(this.FormSQLQueryTabForm_Load);
			this.ultraTabPageControl1.ResumeLayout(false);
			this.ultraTabPageControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.teRes)).EndInit();
			this.ultraTabPageControl2.ResumeLayout(false);
			this.ultraTabPageControl2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.teMsg)).EndInit();
			this.panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.teQuery)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utc)).EndInit();
			this.utc.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        #endregion

        public FormSQLQueryTabForm()
		{
            InitializeComponent();
			// Captured after InitializeComponent, so it is the designer's Courier New editor font.
			defFont = teQuery.Font;
            // With a 20 ms interval, the elapsed-time text and the progress bar refresh about 50
            // times a second during a query.
            timerQuery.Interval = 20;
            timerQuery.Tick += new EventHandler(timerQuery_Tick);
        }

        /// <summary>
        /// Add and remove take a Monitor lock on the form so that combining into h is atomic.
        /// </summary>
        public event QueryDoneHandler QueryDone
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                this.h = (QueryDoneHandler)System.Delegate.Combine(this.h, value);
                System.Threading.Monitor.Exit(this);
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                this.h = (QueryDoneHandler)System.Delegate.Remove(this.h, value);
                System.Threading.Monitor.Exit(this);
            }
        }

        public FormSQLQuery GetParentForm()
        {
            // Returns null when the form has no MDI parent, and throws InvalidCastException if the
            // parent is not a FormSQLQuery.
            return (FormSQLQuery)this.MdiParent;
        }

        private void FormSQLQueryTabForm_Load(object sender, EventArgs e)
        {
			// Hooks MouseUp on the editor's first child control, which is cast to the inner text
			// box, so that clicking to move the caret also refreshes the position; this relies on
			// that child existing by Load.
			Infragistics.Win.EmbeddableTextBoxWithUIPermissions tb = teQuery.Controls[0] as Infragistics.Win.EmbeddableTextBoxWithUIPermissions;
			tb.MouseUp += new MouseEventHandler(teQuery_MouseUp);
        }

		private void teQuery_ShowCoords()
		{
			if (teQuery.IsInEditMode)
			{
				Infragistics.Win.EmbeddableTextBoxWithUIPermissions tb = teQuery.Controls[0] as Infragistics.Win.EmbeddableTextBoxWithUIPermissions;
				// Ln is the zero-based line index from the inner text box, and Col is the caret
				// offset from the start of that line, clamped at 0; for example, caret 15 on a
				// line starting at 12 gives Col:3.
				statusBar.Panels["Position"].Text = string.Format("Ln:{0}  Col:{1}", tb.GetLineFromCharIndex(teQuery.SelectionStart), Math.Max(0, (teQuery.SelectionStart - tb.GetFirstCharIndexOfCurrentLine())));
			}
		}

		private void teQuery_MouseUp(object sender, MouseEventArgs e)
		{
			teQuery_ShowCoords();
		}

		private void teQuery_TextChanged(object sender, EventArgs e)
		{
			teQuery_ShowCoords();
		}

		private void teQuery_KeyDown(object sender, KeyEventArgs e)
		{
			teQuery_ShowCoords();

			if ((e.KeyCode == Keys.A) && (e.Modifiers == Keys.Control))
			{
				teQuery.SelectAll();
			}

			// Tab with a selection indents the selection and Shift+Tab outdents it; a plain Tab
			// with nothing selected falls through, and AcceptsTab inserts a tab character.
			if (e.KeyCode == Keys.Tab)
			{
				if (((e.Modifiers == Keys.None) && (teQuery.SelectionLength > 0)) || (e.Modifiers == Keys.Shift))
				{
					teQuery.SuspendLayout();
					int nSelection = teQuery.SelectionStart;
					string s = "";
					if (e.Modifiers == Keys.None)
					{
						// Matches each selected line that ends in a line break and prefixes it
						// with a tab, so "a\r\nb\r\n" becomes "\ta\r\n\tb\r\n"; a final line with
						// no trailing break is not matched.
						System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^.*(?:\r\n|\n)", System.Text.RegularExpressions.RegexOptions.Multiline);
						s = r.Replace(teQuery.SelectedText, "\t$0");
					}
					else
					{
						// Strips one leading tab, or up to eight leading spaces, from each
						// newline-terminated line; with ten leading spaces, eight are removed.
						System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^(?:\t| {1,8})(.*(?:\r\n|\n))", System.Text.RegularExpressions.RegexOptions.Multiline);
						s = r.Replace(teQuery.SelectedText, "$1");
					}
					// Replacing the text and then reselecting from the old start over the new
					// length keeps the same block selected, so repeated Tab or Shift+Tab keeps
					// working on it; SuppressKeyPress stops the tab character itself from being
					// typed.
					teQuery.SelectedText = s;
					teQuery.SelectionStart = nSelection;
					teQuery.SelectionLength = s.Length;
					e.SuppressKeyPress = true;
					teQuery.ResumeLayout();
				}
			}
		}

		private void teQuery_KeyUp(object sender, KeyEventArgs e)
		{
			teQuery_ShowCoords();
		}

		public void CancelExecute()
		{
            // Only raises the flag; the worker stops when the query code next calls
            // bgwWorker_QueryContinue.
            if (InWork)
                fBreak = true;
		}

	    public void ExecuteQuery(FormSQLQuery.QueryResultsMode resultsMode, string Database)
	    {
            LastDB = Database;
	        // A non-empty selection takes precedence over the full editor text.
	        m_queryText = teQuery.SelectedText;
	        if (string.IsNullOrEmpty(m_queryText))
	            m_queryText = teQuery.Text;
	        teMsg.Text = "";
	        teRes.Visible = false;
			teRes.Text = "";
	        mode = resultsMode;

		    startQuery = DateTime.Now;
		    timerQuery.Start();
			// The flags are set before RunWorkerAsync, so a cancel request made right after the
			// start is already honoured; RunWorkerAsync throws InvalidOperationException if the
			// worker is still busy.
			fBreak = false;
			InWork = true;
			bgwWorker.RunWorkerAsync();

            // The timer's next tick replaces this text with the elapsed time.
            statusText = "Выполнение запроса.";
            statusBar.Panels["Main"].Text = statusText;
	    }

		/// <summary>
		/// Runs on a pool thread and touches no controls; all outcomes go into fields that
		/// RunWorkerCompleted reads.
		/// </summary>
		private void bgwWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			if (bgwWorker.CancellationPending)
				return;

			InWork = true;

            try
            {
                // The continue delegate lets the query code check between steps whether
                // CancelExecute was called.
                QueryResults res = ConnectionManager.SQLQuery(m_queryText, LastDB, ConnectionParams.ConnectionString, new BackgroundWorkerContinueDelegate(bgwWorker_QueryContinue));

                // When res is null, the result fields keep the values from the previous run.
                if (res != null)
                {
                    if (!res.Error)
                    {
                        m_resultsData = res.Data;
                        m_errorQuery = false;
                        // Bare "\n" is converted to Environment.NewLine so the multiline message
                        // box shows the line breaks.
                        m_resultsMessages = res.Messages.Replace("\n", Environment.NewLine);
                        LastDB = res.DbName;

                        // Elapsed time uses TimeSpan.ToString, for example "00:00:01.2345678".
                        statusText = "Запрос выполнен успешно. Время выполнения: " + (DateTime.Now - startQuery).ToString();
                    }
                    else
                    {
                        m_resultsData = null;
                        m_errorQuery = true;
                        m_resultsMessages = res.ErrorInfo.Replace("\n", Environment.NewLine);

                        statusText = "Запрос выполнен с ошибкой.";
                    }
                }
            }
            catch (WebException ex)
            {
                // Both handlers store null data and a cancellation text followed by the exception
                // message, leaving m_errorQuery and statusText as they were.
                m_resultsData = null;
                m_resultsMessages = "Query was cancelled by user.\r\n" + ex.Message;
            }
            catch (Exception ex)
            {
                m_resultsData = null;
                m_resultsMessages = "Query was cancelled by user.\r\n" + ex.Message;
            }
		}

        /// <summary>
        /// Runs on the UI thread, which is why it can reset the progress panel, stop the timer and
        /// display the results.
        /// </summary>
        private void bgwWorker_RunWorkerCompleted(object sender,  RunWorkerCompletedEventArgs e)
		{
			statusBar.Panels["Progress"].ProgressBarInfo.Value = 0;
            InWork = false;
		    timerQuery.Stop();

            if (fBreak)
            {
                // After an interrupt, any server messages are replaced by the interrupt text, but
                // whatever data DoWork stored is still displayed.
                m_resultsMessages = statusText = "Выполнение запроса прервано.";
                GetResults(m_resultsData);
            }
            else if (!e.Cancelled)
                GetResults(m_resultsData);

			// Raised after every run, including cancelled or failed ones.
			if (h != null)
				h(this, new EventArgs());
		}

		/// <summary>
		/// Called from the worker thread; it returns false once CancelExecute has set fBreak.
		/// </summary>
		public bool bgwWorker_QueryContinue()
		{
            return (!fBreak);
		}

        /// <summary>
        /// A WinForms timer raises Tick on the UI thread, so the handler may update the status bar
        /// directly.
        /// </summary>
        private System.Windows.Forms.Timer timerQuery = new System.Windows.Forms.Timer();

        private void timerQuery_Tick(object sender, System.EventArgs e)
        {
            if (!statusBar.Panels["Progress"].Visible)
                statusBar.Panels["Progress"].Visible = true;
            // The value steps by 10 up to the maximum of 200 and then wraps to the minimum: 10,
            // 20, …, 200, then 210 > 200 gives the minimum.
            int inc = statusBar.Panels["Progress"].ProgressBarInfo.Value + statusBar.Panels["Progress"].ProgressBarInfo.SegmentWidth;
            if (inc > statusBar.Panels["Progress"].ProgressBarInfo.Maximum)
                inc = statusBar.Panels["Progress"].ProgressBarInfo.Minimum;
            statusBar.Panels["Progress"].ProgressBarInfo.Value = inc;
            TimeSpan time = DateTime.Now - startQuery;
            statusBar.Panels["Main"].Text = "Выполняется запрос: " + time.ToString();
        }

		private void GetResults(System.Data.DataSet data)
		{
            statusBar.Panels["Main"].Text = statusText;

			// Any mode value other than text or file falls back to the grid view.
			switch(mode)
			{
				case FormSQLQuery.QueryResultsMode.text:
					teRes.Text = UpdateTextView(data);
					teRes.Visible = true;
					break;

				case FormSQLQuery.QueryResultsMode.file:
					UpdateFileView(data);
					break;
				case FormSQLQuery.QueryResultsMode.grid:
				default:
					UpdateGridView(data);
					break;
			}
		}

		/// <summary>
		/// Builds the same text as the text view, shows an error dialog if the query failed, stops
		/// if there is no text, and otherwise asks for a path and writes the text there.
		/// </summary>
		private void UpdateFileView(System.Data.DataSet dataset)
		{
			string data;
			string errorMessage;

			data = UpdateTextView(dataset);
			if (m_errorQuery)
			{
				errorMessage = "Ошибка выполнения запроса. Не могу сохранить в файл.";
				System.Windows.Forms.MessageBox.Show(errorMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (string.IsNullOrEmpty(data))
			{
				data = m_resultsMessages;
				return;
			}

            FileStream fileStream;
            
			SaveFileDialog SaveFileDialog = new SaveFileDialog();
			SaveFileDialog.InitialDirectory = @"c:\";
            DateTime dd = System.DateTime.Now;
			// The date parts are concatenated without zero padding, so the stamp's length varies.
			string dt = dd.Year.ToString() + dd.Month.ToString() + dd.Day.ToString() + dd.Hour.ToString() + dd.Minute.ToString();
			SaveFileDialog.FileName = string.Format("Report_{0}.rpt", dt); ; // Default file name
			SaveFileDialog.DefaultExt = ".rpt"; // Default path extension            
			SaveFileDialog.Filter = "Report files (*.rpt)|*.rpt|All files (*.*)|*.*"; // Filter path types
			SaveFileDialog.FilterIndex = 1;
			SaveFileDialog.RestoreDirectory = true;

			if (SaveFileDialog.ShowDialog() == DialogResult.OK)
			{
				fileStream = (System.IO.FileStream)SaveFileDialog.OpenFile(); // Get file

				if (fileStream != null)
				{
					try
					{
						// UTF-8 keeps every character, Cyrillic included.
						byte[] chArray = Encoding.UTF8.GetBytes(data); //Encode            
						// GetBytes emits no byte-order mark, so the file holds only the encoded
						// text.
						fileStream.Write(chArray, 0, chArray.Length);
						fileStream.Close();
					}
					catch (Exception e)
					{
						errorMessage = string.Format("Ошибка сохранения файла: {0}", e.Message);
						System.Windows.Forms.MessageBox.Show(errorMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					finally
					{
						fileStream.Close();
					}
				}
			}
		}

		/// <summary>
		/// Builds one read-only DataGridView per table, each in a Top-docked panel followed by a
		/// splitter. Docking lays out the last-added control first at the top, so walking the
		/// tables backwards leaves table 0 at the top, with each panel above its own splitter.
		/// </summary>
		private void UpdateGridView(System.Data.DataSet data)
		{
			teRes.Visible = false;
			teRes.Enabled = false;
			panelResult.Enabled = true;
			panelResult.Visible = true;
			panelResult.Controls.Clear();

			teMsg.Text = m_resultsMessages;
            if (data == null || data.Tables.Count == 0)
                return;

			System.Windows.Forms.DataGridView dgw;
			int height = panelResult.Size.Height;
			height = height / data.Tables.Count;
			for (int i = data.Tables.Count - 1; i >= 0; i--)
			{
				System.Data.DataTable dt = data.Tables[i];

				dgw = new System.Windows.Forms.DataGridView();
				dgw.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(dgw_CellFormatting);
				System.Windows.Forms.Splitter splitter = new System.Windows.Forms.Splitter();
				System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel();

				// Columns are built by hand, 100 px wide, and bound by DataPropertyName to the
				// table's column names.
				dgw.AutoGenerateColumns = false;
				foreach(System.Data.DataColumn dataCol in dt.Columns)
				{
					System.Windows.Forms.DataGridViewCell dataGridViewCell = new System.Windows.Forms.DataGridViewTextBoxCell();
					System.Windows.Forms.DataGridViewColumn dataGridViewColumn = new System.Windows.Forms.DataGridViewColumn(dataGridViewCell);

					dataGridViewColumn.Name = dataGridViewColumn.DataPropertyName = dataCol.ColumnName;
					dataGridViewColumn.Width = 100;
					dgw.Columns.Add(dataGridViewColumn);
				}

				dgw.DataSource = dt;
				dgw.Dock = System.Windows.Forms.DockStyle.Fill;
				dgw.ReadOnly = true;
				dgw.AllowUserToAddRows = false;
				dgw.Font = defFont;
				dgw.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(dgw_CellEnter);

				panel.AutoScroll = true;
				panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				panel.Dock = System.Windows.Forms.DockStyle.Top;
				panel.Location = new System.Drawing.Point(0, 0);
				panel.Size = new System.Drawing.Size(200, 100);

				splitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				splitter.Dock = System.Windows.Forms.DockStyle.Top;
				splitter.Location = new System.Drawing.Point(0, 100);
				splitter.Size = new System.Drawing.Size(20, 3);
				splitter.MinExtra = 0;

				panel.Controls.Add(dgw);
				panelResult.Controls.Add(splitter);
				panelResult.Controls.Add(panel);
			}

		}

		private void dgw_CellEnter(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			DataTable dt = (DataTable)((System.Windows.Forms.DataGridView)sender).DataSource;
			// Row and column are shown 1-based against the totals; for example, entering row 3,
			// column 2 of a 10×4 table shows "Строка 3/10, Колонка 2/4".
			statusBar.Panels["Main"].Text = string.Format("{0}: Строка {1}/{2}, Колонка {3}/{4}", dt.TableName, e.RowIndex + 1, dt.Rows.Count, e.ColumnIndex + 1, dt.Columns.Count);
		}

		/// <summary>
		/// Prefixes "0x" and adds two uppercase hex digits per byte, so {0x0A, 0xFF} gives "0x0AFF"
		/// and an empty array gives "0x".
		/// </summary>
		private string ByteArrayToHex(byte[] data) 
		{
			string strbyte = "0x";
			for(int i=0; i<data.LongLength; i++)
			{
				strbyte = strbyte + string.Format("{0:X2}", data[i]);
			}
			return strbyte;
		}

		private void dgw_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
			System.Windows.Forms.DataGridView dgw = (System.Windows.Forms.DataGridView)sender;

			if (e.Value != null && e.Value.GetType() == typeof(byte[]))
			{
				byte[] data = e.Value as byte[];
				if (data.LongLength <= maxViewedBytesInArray)
				{
					e.Value = ByteArrayToHex(data);
				}
				else
				{
					e.Value = "[Массив байт] Размер: " + data.LongLength.ToString();
				}
				// FormattingApplied tells the grid the value is already final text, so no further
				// type conversion is attempted.
				e.FormattingApplied = true;
			}
			else if (e.Value.GetType() == typeof(DBNull))
			{
				e.Value = "NULL";
				e.CellStyle.ForeColor = System.Drawing.Color.DarkGray;
				e.FormattingApplied = true;
			}
		}
	
		/// <summary>
		/// Also switches the Result tab to the text editor and fills the Messages tab as a side
		/// effect, which is why the file mode calls it too. It returns null when there are no
		/// tables. Otherwise each table becomes a header line, a dash rule, padded rows and a
		/// row-count line, with two spaces between columns.
		/// </summary>
		private string UpdateTextView(System.Data.DataSet data)
		{
			string value;
            panelResult.Visible = false;
            panelResult.Enabled = false;
            teRes.Enabled = true;
            teRes.Visible = true;
            teRes.Text = String.Empty;
            StringBuilder builder = new StringBuilder();

            teMsg.Text = m_resultsMessages;

			if ((data == null) || (data.Tables.Count == 0))
				return null;

			foreach(DataTable dt in data.Tables)
			{
				if (dt.Rows != null)
				{
					int numCols = dt.Columns.Count;
					int numRows = dt.Rows.Count;

					// Extract data and calculate column widths
					int[] colWidths = new int[numCols];
					for (int col = 0; col < numCols; col++)
					{
						if (dt.Columns[col].DataType == typeof(byte[]))
						{
							colWidths[col] = maxViewedBytesInArray * 2 + 2;
						}
						else
						{
							for (int row = 0; row < numRows; row++)
							{
								// The width is the longest cell text, with DBNull counted as
								// "NULL" (4 characters), or the caption if that is longer; with
								// zero rows the loop never runs and the header step sets the
								// width.
								colWidths[col] = Math.Max(colWidths[col], (dt.Rows[row][col] is DBNull) ? "NULL".Length : dt.Rows[row][col].ToString().Length);
								colWidths[col] = Math.Max(colWidths[col], dt.Columns[col].Caption.Length);							
							}
						}
					}
					// Column headers
					for(int iCol = 0; iCol < numCols; iCol++)
					{
						value = dt.Columns[iCol].Caption;
						builder.Append(value);
						colWidths[iCol] = Math.Max(colWidths[iCol], value.Length);
						// Pads to the column width plus a two-space gap; for example, width 5 and
						// caption "id" give 5 - 2 + 2 = 5 spaces.
						int padding = colWidths[iCol] - value.Length + 2;
						value = new string(' ', padding);
						builder.Append(value);
					}
					builder.Append(Environment.NewLine);
					// Line under column headers
					for (int col = 0; col < numCols; col++)
					{
						value = new string('-', colWidths[col]);
						builder.Append(value);

						int padding = 2;
						value = new string(' ', padding);
						builder.Append(value);
					}
					builder.Append(Environment.NewLine);
					// Data
					for (int row = 0; row < numRows; row++)
					{
						for (int col = 0; col < numCols; col++)
						{
							if (dt.Rows[row][col].GetType() == typeof(byte[]))
							{
								byte[] data2 = dt.Rows[row][col] as byte[];
								if (data2.LongLength <= maxViewedBytesInArray)
								{
									value = ByteArrayToHex(data2);
								}
								else
								{
									value = "[Массив байт] Размер: " + data2.LongLength.ToString();
								}
							}
							else if (dt.Rows[row][col].GetType() == typeof(DBNull))
							{
								value = "NULL";
							}
							else
							{
								// Only trailing CR/LF is trimmed; line breaks inside a value stay
								// and break the alignment.
								value = dt.Rows[row][col].ToString().TrimEnd(new char[] { '\r', '\n' });
							}
							builder.Append(value);
							int padding = colWidths[col] - value.Length + 2;
							value = new string(' ', padding);
							builder.Append(value);
						}
						builder.Append(Environment.NewLine);
					}
				}
				builder.Append(Environment.NewLine);
				// The row-count line is added even for a table with no rows.
				builder.Append(string.Format("({0} row(s) affected)", dt.Rows.Count));
				builder.Append(Environment.NewLine);
				builder.Append(Environment.NewLine);
			}

            return builder.ToString();
		}

        public void SetFont(Font font)
        {
            // Grids already on screen keep their font; only grids created afterwards pick up the
            // new defFont.
            this.defFont = font;
            this.teQuery.Font = this.defFont;
            this.teMsg.Font = this.defFont;
            this.teRes.Font = this.defFont;
        }

        public void SetQuery(string q)
        {
            this.teQuery.Text = q;
        }

        public string GetQuery()
        {
            return this.teQuery.Text;
        }

        public void ChildQueryDone(System.Object sender, System.EventArgs e)
        {
        }
	}
}
