/*
 * Shows a borderless popup window that lists report-generation tasks in a grid bound to a
 * two-table DataSet, where each task row in dtTasks links to a level row in dtTree. Double-clicks,
 * toolbar buttons and context-menu items do no work themselves: each raises one of four public
 * events, passing a task identifier or the menu strip's Tag as the sender, so the owner does the
 * actual open, select or save. UpdateToolbarState enables the buttons from the active row's Status
 * and SignAndSave cells. Closing or Escape only hides the window, so the same instance is reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews.ReportManager;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.ReportManager.Enumerators;
using Allabex.Core.Utils;

namespace Allabex.Core.MonoViews.ReportManager
{
	public class ReportManagerTaskHistoryForm: ReportManagerForm
	{
		public ReportManagerTaskHistoryForm(MonoScreen screen)
		{
			CurrentScreen = screen;
			OpacityAnimated = 1F;
			InitializeComponent();
			
			// Removing each handler before adding it keeps exactly one subscription per event. The
			// title panel and label both drag the borderless window through the base class's popup
			// mouse handlers.
			pnlTitle.MouseMove -= PopupFormMouseMove;
			pnlTitle.MouseMove += PopupFormMouseMove;
			pnlTitle.MouseDown -= PopupFormMouseDown;
			pnlTitle.MouseDown += PopupFormMouseDown;
			pnlTitle.MouseUp -= PopupFormMouseUp;
			pnlTitle.MouseUp += PopupFormMouseUp;			
			lblTitle.MouseMove -= PopupFormMouseMove;
			lblTitle.MouseMove += PopupFormMouseMove;
			lblTitle.MouseDown -= PopupFormMouseDown;
			lblTitle.MouseDown += PopupFormMouseDown;
			lblTitle.MouseUp -= PopupFormMouseUp;
			lblTitle.MouseUp += PopupFormMouseUp;		
		}
		
		/// <summary>
		/// Reports events
		/// </summary>
		public event EventHandler OnOpenReportNeed;
		public event EventHandler OnOpenProtocolNeed;
		public event EventHandler OnSelectFileNeed;
		public event EventHandler OnSaveReportToStorage;
				
		/// <summary>
		/// Cancelling the close and hiding instead keeps the form and its bound DataSet alive for
		/// the next time it is shown.
		/// </summary>
		private void ReportManagerTaskHistoryFormClosing(object sender, MonoFormClosingEventArgs e)
		{
			this.Hide();
			e.Cancel = true;
			FireFormMoved();
		}

		/// <summary>
		/// FireFormMoved runs after every key release, not only after Escape.
		/// </summary>
		void ReportManagerTaskHistoryKeyUp(object sender, MonoKeyEventArgs e)
		{
			if (e.KeyCode == MonoKeys.Escape)
			{
				this.Hide();
			}
			FireFormMoved();
		}

		void UltraGridMouseUp(object sender, MonoMouseEventArgs e)
		{
			if (sender == null)
				return;
		}

		/// <summary>
		/// A Ready task opens its report. Any other status, including errors and unfinished tasks,
		/// opens the protocol instead. For example, a row whose Status is Error raises
		/// OnOpenProtocolNeed with that row's Id.
		/// </summary>
		void UltraGridDoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
		{
			if (e.Row == null)
				return;

			var row = e.Row;
			var id = (Guid)row.Cells["Id"].Value;
			
			var status = row.Cells["Status"].Value.ToString();
			if (status == GenerateStatusEnum.Ready.ToString())
			{
				if (OnOpenReportNeed != null)
				{
                    OnOpenReportNeed(id, EventArgs.Empty);
				}
			}
			else
			{
				 if (OnOpenProtocolNeed != null)
				 {
					 OnOpenProtocolNeed(id, EventArgs.Empty);
				 }
			}
						
		}

		void ReportManagerTaskHistorySizeChanged(object sender, EventArgs e)
		{
			FormSizeChanged();						
		}
			
		void ReportManagerTaskHistoryShown(object sender, EventArgs e)
		{
			ApplyStyle(this.ksPanelMain, pnlTitle, new List<MonoLabel>(){lblClose});
			// The toolbar is refreshed here so the buttons match the current row as soon as the
			// window appears.
			UltraGridAfterRowActivate(ultraGrid, EventArgs.Empty);
		}
		
		void LblCloseMouseEnter(object sender, EventArgs e)
		{
			var label = sender as MonoLabel;
			if (label == null)
				return;

			// The original colour is stored in Tag only the first time. A second hover therefore
			// cannot overwrite it with the hover colour.
			if (label.Tag == null) label.Tag = label.ForeColor;
			label.ForeColor = Color.WhiteSmoke;

			if (this.pnlTitle.Tag == null) this.pnlTitle.Tag = this.pnlTitle.BackColor;
			this.pnlTitle.BackColor = this.TitleColor;
		}

		void LblCloseMouseLeave(object sender, EventArgs e)
		{
			var label = sender as MonoLabel;
			if (label == null)
				return;

            // Colours are restored only if a Color was stored in Tag. Anything else left in Tag is
            // ignored.
            if ( (label.Tag as Color?) != null )
				label.ForeColor = (Color)label.Tag;
            if ( (this.pnlTitle.Tag as Color?) != null )
				this.pnlTitle.BackColor = (Color)this.pnlTitle.Tag;
		}

		void LblCloseClick(object sender, EventArgs e)
		{
			this.Hide();
			FireFormMoved();
		}

		void PnlTitleMouseEnter(object sender, EventArgs e)
		{
			if (this.pnlTitle.Tag == null) this.pnlTitle.Tag = this.pnlTitle.BackColor;
			this.pnlTitle.BackColor = this.TitleColor;
		}

		void PnlTitleMouseLeave(object sender, EventArgs e)
		{
            if ( (this.pnlTitle.Tag as Color?) != null )
                this.pnlTitle.BackColor = (Color)this.pnlTitle.Tag;
		}

		void MnuOpenReportClick(object sender, EventArgs e)
		{
			// The sender is the context menu strip's Tag, which nothing in this class assigns.
			if (OnOpenReportNeed != null) OnOpenReportNeed(contextMenuStrip.Tag, EventArgs.Empty);
		}

		void MnuOpenProtocolClick(object sender, EventArgs e)
		{
			if (OnOpenProtocolNeed != null) OnOpenProtocolNeed(contextMenuStrip.Tag, EventArgs.Empty);
		}

		void MnuFileSelectClick(object sender, EventArgs e)
		{
			if (OnSelectFileNeed != null) OnSelectFileNeed(contextMenuStrip.Tag, EventArgs.Empty);
		}

		void MnuSaveToStorageClick(object sender, EventArgs e)
		{
			if (OnSaveReportToStorage != null) OnSaveReportToStorage(contextMenuStrip.Tag, EventArgs.Empty);
		}

		void BtnOpenClick(object sender, EventArgs e)
		{
			// The buttons are disabled whenever no row is active, so ActiveRow is set when a click
			// can reach this point.
			var id = (Guid)ultraGrid.ActiveRow.Cells["ID"].Value;
			if (OnOpenReportNeed != null) OnOpenReportNeed(id, EventArgs.Empty);
        }

		void BtnProtocolClick(object sender, EventArgs e)
		{
			var id = (Guid)ultraGrid.ActiveRow.Cells["ID"].Value;
			if (OnOpenProtocolNeed != null) OnOpenProtocolNeed(id, EventArgs.Empty);
		}

		void BtnSaveClick(object sender, EventArgs e)
		{
			var id = (Guid)ultraGrid.ActiveRow.Cells["ID"].Value;
			if (OnSaveReportToStorage != null) OnSaveReportToStorage(id, EventArgs.Empty);
		}

		void UltraGridAfterRowActivate(object sender, EventArgs e)
		{
			UpdateToolbarState();
		}

		/// <summary>
		/// If exactly one row exists and none is active, that row is activated and the checks go
		/// on. With zero rows, or with two or more rows and none active, all three buttons are
		/// disabled. Open requires Ready. Protocol is off only for QueryCreated and Error. Save
		/// requires Ready plus a true SignAndSave. For example, Ready with SignAndSave false
		/// enables Open and Protocol but not Save.
		/// </summary>
		public void UpdateToolbarState()
		{
			if (ultraGrid.ActiveRow == null)
			{
				if (ultraGrid.Rows.Count == 1)
                {
					ultraGrid.ActiveRow = ultraGrid.Rows[0];
                }
                else
                {
					btnOpen.Enabled = false;
					btnProtocol.Enabled = false;
					btnSave.Enabled = false;
					return;
				}
			}

			string generateState = Allabex.Core.Calculator.Utils.ConvertToString(ultraGrid.ActiveRow.Cells["Status"].Value);
			bool signAndSave = Allabex.Core.Calculator.Utils.ConvertToBool(ultraGrid.ActiveRow.Cells["SignAndSave"].Value);
		
			btnOpen.Enabled = generateState == GenerateStatusEnum.Ready.ToString();
			btnProtocol.Enabled = !Allabex.Core.Utils.Utils.InList(generateState, new object[] { GenerateStatusEnum.QueryCreated.ToString(), GenerateStatusEnum.Error.ToString() });
			btnSave.Enabled = signAndSave && generateState == GenerateStatusEnum.Ready.ToString();
		}

		protected override void Dispose(bool disposing) 
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows Forms Designer generated code
		
		/// <summary>
		/// The schema built here supplies the Id, Status and SignAndSave columns that the handlers
		/// read by name. dtTasks.Link_self refers to dtTree.Link, with cascading update and delete.
		/// The grid is bound to dtTasks.
		/// </summary>
		private void InitializeComponent() {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportManagerTaskHistoryForm));
          Allabex.Core.MonoControls.MonoToolTipInfo ultraToolTipInfo1 = new Allabex.Core.MonoControls.MonoToolTipInfo("Сохранить отчёт на сервер", Allabex.Core.MonoControls.MonoToolTipImage.Default, null, Allabex.Core.MonoControls.MonoDefaultableBoolean.Default);
          Allabex.Core.MonoControls.MonoToolTipInfo ultraToolTipInfo2 = new Allabex.Core.MonoControls.MonoToolTipInfo("Открыть протокол", Allabex.Core.MonoControls.MonoToolTipImage.Default, null, Allabex.Core.MonoControls.MonoDefaultableBoolean.Default);
          Allabex.Core.MonoControls.MonoToolTipInfo ultraToolTipInfo3 = new Allabex.Core.MonoControls.MonoToolTipInfo("Открыть отчёт", Allabex.Core.MonoControls.MonoToolTipImage.Default, null, Allabex.Core.MonoControls.MonoDefaultableBoolean.Default);
          this.contextMenuStrip = new Allabex.Core.MonoControls.Menu.MonoContextMenuStrip(this.components);
          this.mnuOpenReport = new Allabex.Core.MonoControls.Menu.MonoToolStripMenuItem("openReport");
          this.mnuOpenProtocol = new Allabex.Core.MonoControls.Menu.MonoToolStripMenuItem("openProtocol");
          this.mnuFileSelect = new Allabex.Core.MonoControls.Menu.MonoToolStripMenuItem("fileSelect");
          this.mnuSaveSeparator = new Allabex.Core.MonoControls.Menu.MonoToolStripSeparator();
          this.mnuSaveToStorage = new Allabex.Core.MonoControls.Menu.MonoToolStripMenuItem("saveToStorage");
          this.dataSet = new System.Data.DataSet();
          this.dataTable1 = new System.Data.DataTable();
          this.dataColumn1 = new System.Data.DataColumn();
          this.dataColumn2 = new System.Data.DataColumn();
          this.dataTable2 = new System.Data.DataTable();
          this.dataColumn5 = new System.Data.DataColumn();
          this.dataColumn6 = new System.Data.DataColumn();
          this.dataColumn7 = new System.Data.DataColumn();
          this.dataColumn8 = new System.Data.DataColumn();
          this.dataColumn9 = new System.Data.DataColumn();
          this.dataColumn3 = new System.Data.DataColumn();
          this.dataColumn4 = new System.Data.DataColumn();
          this.ksPanelMain = new Allabex.Core.MonoViews.Controls.KSPanel();
          this.btnSave = new Allabex.Core.MonoControls.Misc.MonoButton();
          this.btnProtocol = new Allabex.Core.MonoControls.Misc.MonoButton();
          this.btnOpen = new Allabex.Core.MonoControls.Misc.MonoButton();
          this.ksSeparatorLine4 = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
          this.ksSeparatorLine3 = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
          this.ksSeparatorLine2 = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
          this.ksSeparatorLine1 = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
          this.ultraGrid = new Allabex.Core.MonoControls.Grid.MonoGridControl();
          this.pnlTitle = new Allabex.Core.MonoControls.MonoPanel();
          this.lblClose = new Allabex.Core.MonoControls.MonoLabel();
          this.lblTitle = new Allabex.Core.MonoControls.MonoLabel();
          this.ultraToolTipManager1 = new Allabex.Core.MonoControls.MonoToolTipManager();
          this.contextMenuStrip.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.dataTable2)).BeginInit();
          this.ksPanelMain.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
          this.pnlTitle.SuspendLayout();
          this.SuspendLayout();
          // 
          // contextMenuStrip
          // 
          this.contextMenuStrip.Items.AddRange(new Allabex.Core.MonoControls.Menu.MonoToolStripItem[] {
            this.mnuOpenReport,
            this.mnuOpenProtocol,
            this.mnuFileSelect,
            this.mnuSaveSeparator,
            this.mnuSaveToStorage});
          this.contextMenuStrip.Name = "contextMenuStrip";
          this.contextMenuStrip.Size = new System.Drawing.Size(205, 98);
          // 
          // mnuOpenReport
          // 
          this.mnuOpenReport.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
          this.mnuOpenReport.Name = "mnuOpenReport";
          this.mnuOpenReport.Text = "Открыть отчёт";
          this.mnuOpenReport.Click += new System.EventHandler(this.MnuOpenReportClick);
          // 
          // mnuOpenProtocol
          // 
          this.mnuOpenProtocol.Name = "mnuOpenProtocol";
          this.mnuOpenProtocol.Text = "Протокол расчёта";
          this.mnuOpenProtocol.Click += new System.EventHandler(this.MnuOpenProtocolClick);
          // 
          // mnuFileSelect
          // 
          this.mnuFileSelect.Name = "mnuFileSelect";
          this.mnuFileSelect.Text = "Показать в директории";
          this.mnuFileSelect.Click += new System.EventHandler(this.MnuFileSelectClick);
          // 
          // mnuSaveSeparator
          // 
          this.mnuSaveSeparator.Name = "mnuSaveSeparator";
          // 
          // mnuSaveToStorage
          // 
          this.mnuSaveToStorage.Name = "mnuSaveToStorage";
          this.mnuSaveToStorage.Text = "Сохранить на сервере...";
          this.mnuSaveToStorage.Click += new System.EventHandler(this.MnuSaveToStorageClick);
          // 
          // dataSet
          // 
          this.dataSet.DataSetName = "NewDataSet";
          this.dataSet.Relations.AddRange(new System.Data.DataRelation[] {
            new System.Data.DataRelation("Уровни", "dtTree", "dtTasks", new string[] {
            "Link"}, new string[] {
            "Link_self"}, false)});
          this.dataSet.Tables.AddRange(new System.Data.DataTable[] {
            this.dataTable1,
            this.dataTable2});
          // 
          // dataTable1
          // 
          this.dataTable1.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2});
          this.dataTable1.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "Link"}, true)});
          this.dataTable1.PrimaryKey = new System.Data.DataColumn[] {
        this.dataColumn1};
          this.dataTable1.TableName = "dtTree";
          // 
          // dataColumn1
          // 
          this.dataColumn1.AllowDBNull = false;
          this.dataColumn1.ColumnName = "Link";
          this.dataColumn1.DataType = typeof(byte);
          // 
          // dataColumn2
          // 
          this.dataColumn2.Caption = "Уровень";
          this.dataColumn2.ColumnName = "Name";
          // 
          // dataTable2
          // 
          this.dataTable2.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn5,
            this.dataColumn6,
            this.dataColumn7,
            this.dataColumn8,
            this.dataColumn9,
            this.dataColumn3,
            this.dataColumn4});
          this.dataTable2.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "Id"}, true),
            new System.Data.ForeignKeyConstraint("Уровни", "dtTree", new string[] {
                        "Link"}, new string[] {
                        "Link_self"}, System.Data.AcceptRejectRule.Cascade, System.Data.Rule.Cascade, System.Data.Rule.Cascade)});
          this.dataTable2.PrimaryKey = new System.Data.DataColumn[] {
        this.dataColumn5};
          this.dataTable2.TableName = "dtTasks";
          // 
          // dataColumn5
          // 
          this.dataColumn5.AllowDBNull = false;
          this.dataColumn5.ColumnName = "Id";
          this.dataColumn5.DataType = typeof(System.Guid);
          // 
          // dataColumn6
          // 
          this.dataColumn6.Caption = "Время";
          this.dataColumn6.ColumnName = "Time";
          // 
          // dataColumn7
          // 
          this.dataColumn7.Caption = "Наименование документа";
          this.dataColumn7.ColumnName = "Name";
          // 
          // dataColumn8
          // 
          this.dataColumn8.Caption = "Статус";
          this.dataColumn8.ColumnName = "Status";
          // 
          // dataColumn9
          // 
          this.dataColumn9.ColumnName = "Link_self";
          this.dataColumn9.DataType = typeof(byte);
          // 
          // dataColumn3
          // 
          this.dataColumn3.Caption = "Статус";
          this.dataColumn3.ColumnName = "StatusStr";
          // 
          // dataColumn4
          // 
          this.dataColumn4.ColumnName = "SignAndSave";
          // 
          // ksPanelMain
          // 
          this.ksPanelMain.AutoScroll = false;
          this.ksPanelMain.Controls.Add(this.btnSave);
          this.ksPanelMain.Controls.Add(this.btnProtocol);
          this.ksPanelMain.Controls.Add(this.btnOpen);
          this.ksPanelMain.Controls.Add(this.ksSeparatorLine4);
          this.ksPanelMain.Controls.Add(this.ksSeparatorLine3);
          this.ksPanelMain.Controls.Add(this.ksSeparatorLine2);
          this.ksPanelMain.Controls.Add(this.ksSeparatorLine1);
          this.ksPanelMain.Controls.Add(this.ultraGrid);
          this.ksPanelMain.Controls.Add(this.pnlTitle);
          this.ksPanelMain.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
          this.ksPanelMain.Location = new System.Drawing.Point(0, 0);
          this.ksPanelMain.Name = "ksPanelMain";
          this.ksPanelMain.Size = new System.Drawing.Size(580, 170);
          this.ksPanelMain.TabIndex = 1;
          // 
          // btnSave
          // 
          this.btnSave.Location = new System.Drawing.Point(59, 18);
          this.btnSave.Name = "btnSave";
          this.btnSave.Size = new System.Drawing.Size(28, 26);
          this.btnSave.TabIndex = 16;
          ultraToolTipInfo1.ToolTipText = "Сохранить отчёт на сервер";
          this.ultraToolTipManager1.SetUltraToolTip(this.btnSave, ultraToolTipInfo1);
          this.btnSave.Click += new System.EventHandler(this.BtnSaveClick);
          // 
          // btnProtocol
          // 
          this.btnProtocol.Location = new System.Drawing.Point(31, 18);
          this.btnProtocol.Name = "btnProtocol";
          this.btnProtocol.Size = new System.Drawing.Size(28, 26);
          this.btnProtocol.TabIndex = 15;
          ultraToolTipInfo2.ToolTipText = "Открыть протокол";
          this.ultraToolTipManager1.SetUltraToolTip(this.btnProtocol, ultraToolTipInfo2);
          this.btnProtocol.Click += new System.EventHandler(this.BtnProtocolClick);
          // 
          // btnOpen
          // 
          this.btnOpen.Location = new System.Drawing.Point(3, 18);
          this.btnOpen.Name = "btnOpen";
          this.btnOpen.Size = new System.Drawing.Size(28, 26);
          this.btnOpen.TabIndex = 14;
          ultraToolTipInfo3.ToolTipText = "Открыть отчёт";
          this.ultraToolTipManager1.SetUltraToolTip(this.btnOpen, ultraToolTipInfo3);
          this.btnOpen.Click += new System.EventHandler(this.BtnOpenClick);
          // 
          // ksSeparatorLine4
          // 
          this.ksSeparatorLine4.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.ksSeparatorLine4.Location = new System.Drawing.Point(0, 0);
          this.ksSeparatorLine4.Name = "ksSeparatorLine4";
          this.ksSeparatorLine4.Orientation = Allabex.Core.MonoControls.MonoOrientation.Horizontal;
          this.ksSeparatorLine4.Size = new System.Drawing.Size(580, 2);
          this.ksSeparatorLine4.TabIndex = 12;
          this.ksSeparatorLine4.TabStop = false;
          // 
          // ksSeparatorLine3
          // 
          this.ksSeparatorLine3.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Right) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)));
          this.ksSeparatorLine3.Location = new System.Drawing.Point(579, 0);
          this.ksSeparatorLine3.Name = "ksSeparatorLine3";
          this.ksSeparatorLine3.Orientation = Allabex.Core.MonoControls.MonoOrientation.Vertical;
          this.ksSeparatorLine3.Size = new System.Drawing.Size(2, 170);
          this.ksSeparatorLine3.TabIndex = 13;
          this.ksSeparatorLine3.TabStop = false;
          // 
          // ksSeparatorLine2
          // 
          this.ksSeparatorLine2.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.ksSeparatorLine2.Location = new System.Drawing.Point(0, 169);
          this.ksSeparatorLine2.Name = "ksSeparatorLine2";
          this.ksSeparatorLine2.Orientation = Allabex.Core.MonoControls.MonoOrientation.Horizontal;
          this.ksSeparatorLine2.Size = new System.Drawing.Size(580, 2);
          this.ksSeparatorLine2.TabIndex = 10;
          this.ksSeparatorLine2.TabStop = false;
          // 
          // ksSeparatorLine1
          // 
          this.ksSeparatorLine1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)));
          this.ksSeparatorLine1.Location = new System.Drawing.Point(0, 0);
          this.ksSeparatorLine1.Name = "ksSeparatorLine1";
          this.ksSeparatorLine1.Orientation = Allabex.Core.MonoControls.MonoOrientation.Vertical;
          this.ksSeparatorLine1.Size = new System.Drawing.Size(2, 170);
          this.ksSeparatorLine1.TabIndex = 11;
          this.ksSeparatorLine1.TabStop = false;
          // 
          // ultraGrid
          // 
          this.ultraGrid.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.ultraGrid.ContextMenuStrip = this.contextMenuStrip;
          this.ultraGrid.DataMember = "dtTasks";
          this.ultraGrid.DataSource = this.dataSet;
          this.ultraGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
          this.ultraGrid.Location = new System.Drawing.Point(3, 46);
          this.ultraGrid.Name = "ultraGrid";
          this.ultraGrid.Size = new System.Drawing.Size(574, 121);
          this.ultraGrid.TabIndex = 8;
          this.ultraGrid.Text = "Grid Caption Area";
          this.ultraGrid.AfterRowActivate += new System.EventHandler(this.UltraGridAfterRowActivate);
          this.ultraGrid.DoubleClickRow += new Allabex.Core.MonoControls.Grid.MonoDoubleClickRowEventHandler(this.UltraGridDoubleClickRow);
          this.ultraGrid.MouseUp += new Allabex.Core.MonoControls.MonoMouseEventHandler(this.UltraGridMouseUp);
          // 
          // pnlTitle
          // 
          this.pnlTitle.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.pnlTitle.BackColor = System.Drawing.Color.LightBlue;
          this.pnlTitle.Controls.Add(this.lblClose);
          this.pnlTitle.Controls.Add(this.lblTitle);
          this.pnlTitle.Location = new System.Drawing.Point(2, 2);
          this.pnlTitle.Name = "pnlTitle";
          this.pnlTitle.Size = new System.Drawing.Size(578, 14);
          this.pnlTitle.TabIndex = 9;
          this.pnlTitle.MouseEnter += new System.EventHandler(this.PnlTitleMouseEnter);
          this.pnlTitle.MouseLeave += new System.EventHandler(this.PnlTitleMouseLeave);
          // 
          // lblClose
          // 
          this.lblClose.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.lblClose.AutoSize = true;
          this.lblClose.BackColor = System.Drawing.Color.Transparent;
          this.lblClose.Cursor = Allabex.Core.MonoControls.MonoCursors.Hand;
          this.lblClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
          this.lblClose.ForeColor = System.Drawing.Color.SteelBlue;
          this.lblClose.Location = new System.Drawing.Point(558, 0);
          this.lblClose.Name = "lblClose";
          this.lblClose.Size = new System.Drawing.Size(15, 13);
          this.lblClose.TabIndex = 6;
          this.lblClose.Text = "X";
          this.lblClose.Click += new System.EventHandler(this.LblCloseClick);
          this.lblClose.MouseEnter += new System.EventHandler(this.LblCloseMouseEnter);
          this.lblClose.MouseLeave += new System.EventHandler(this.LblCloseMouseLeave);
          // 
          // lblTitle
          // 
          this.lblTitle.AutoSize = true;
          this.lblTitle.BackColor = System.Drawing.Color.Transparent;
          this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
          this.lblTitle.ForeColor = System.Drawing.Color.WhiteSmoke;
          this.lblTitle.Location = new System.Drawing.Point(3, 0);
          this.lblTitle.Name = "lblTitle";
          this.lblTitle.Size = new System.Drawing.Size(265, 13);
          this.lblTitle.TabIndex = 6;
          this.lblTitle.Text = "МЕНЕДЖЕР ПЕЧАТИ 2.0:  ИСТОРИЯ ПЕЧАТИ";
          this.lblTitle.MouseEnter += new System.EventHandler(this.PnlTitleMouseEnter);
          this.lblTitle.MouseLeave += new System.EventHandler(this.PnlTitleMouseLeave);
          // 
          // ultraToolTipManager1
          // 
          this.ultraToolTipManager1.ContainingControl = this;
          // 
          // ReportManagerTaskHistoryForm
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = MonoControls.AutoScaleMode.Font;
          this.Size = new System.Drawing.Size(580, 170);
          this.Controls.Add(this.ksPanelMain);
          this.FormBorderStyle = MonoControls.MonoFormBorderStyle.None;
          this.Location = new System.Drawing.Point(2000, 2000);
          this.Name = "ReportManagerTaskHistoryForm";
          this.ShowInTaskbar = false;
          this.Text = " Менеджер Печати 2.0: история печати";
          this.SizeChanged += new System.EventHandler(this.ReportManagerTaskHistorySizeChanged);
          this.KeyUp += new Allabex.Core.MonoControls.MonoKeyEventHandler(this.ReportManagerTaskHistoryKeyUp);
          this.Shown += new System.EventHandler(this.ReportManagerTaskHistoryShown);
          this.FormClosing += new MonoControls.MonoForm.FormClosingEventHandler(this.ReportManagerTaskHistoryFormClosing);
          this.contextMenuStrip.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.dataTable2)).EndInit();
          this.ksPanelMain.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
          this.pnlTitle.ResumeLayout(false);
          this.pnlTitle.PerformLayout();
          this.ResumeLayout(false);

		}
		#endregion
		
		private System.Data.DataTable dataTable1;
		/// <summary>
		/// This field is public, so code outside the form can fill the tables the grid displays.
		/// </summary>
		public System.Data.DataSet dataSet;
		private System.Data.DataTable dataTable2;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataColumn dataColumn7;
		private System.Data.DataColumn dataColumn8;
		private System.Data.DataColumn dataColumn9;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private MonoContextMenuStrip contextMenuStrip;
        private MonoToolStripMenuItem mnuOpenReport;
		private MonoToolStripMenuItem mnuOpenProtocol;
        private MonoToolStripMenuItem mnuFileSelect;
		private KSPanel ksPanelMain;
		public MonoGridControl ultraGrid;
		private MonoPanel pnlTitle;
		private MonoLabel lblClose;
		private MonoLabel lblTitle;
		private KSSeparatorLine ksSeparatorLine4;
		private KSSeparatorLine ksSeparatorLine3;
		private KSSeparatorLine ksSeparatorLine2;
		private KSSeparatorLine ksSeparatorLine1;
		private System.Data.DataColumn dataColumn3;
		private MonoToolStripSeparator mnuSaveSeparator;
		private MonoToolStripMenuItem mnuSaveToStorage;
		private System.Data.DataColumn dataColumn4;
		private MonoToolTipManager ultraToolTipManager1;
		private MonoControls.Misc.MonoButton btnSave;
		private MonoControls.Misc.MonoButton btnProtocol;
		private MonoControls.Misc.MonoButton btnOpen;
		private System.ComponentModel.IContainer components = null;
	}
}
