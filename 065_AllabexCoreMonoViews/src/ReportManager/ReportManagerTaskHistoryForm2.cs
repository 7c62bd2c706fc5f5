/*
 * Shows the history of report generation tasks in a grid bound to the "dtTasks" table and turns
 * user actions into presenter events. The toolbar, the context menu and double clicks each raise
 * an event whose sender is the task's Guid, not the form. Each time the active row changes, the
 * enabled state of the open, protocol and save buttons is recomputed from that row's Status and
 * SignAndSave cells. The format menu changes the menu icon and stores the chosen format through
 * the view. Closing the form only hides it, so the same instance can be shown again.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Utils;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ReportManager;
using Allabex.Core.ReportManager.Enumerators;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;

namespace Allabex.Core.MonoViews.ReportManager
{
	/// <summary>
	/// The constructor must run InitializeComponent before configuring the toolbar or setting the
	/// format icon, because both use ultraToolbarsManager.
	/// </summary>
	public class ReportManagerTaskHistoryForm2: ReportManagerForm
	{
		#region [ Private consts ]
		/// <summary>
		/// Tool keys compared in the toolbar click handler and looked up in the first toolbar by
		/// UpdateToolbarState.
		/// </summary>
		private const String BtnSave = "btnSave";
		private const String BtnOpen = "btnOpen";
		private const String BtnProt = "btnProtocol";

		/// <summary>
		/// Prefix shared by every format menu key; the click handler uses StartsWith on it to
		/// recognise format picks.
		/// </summary>
		private const String MnuFormat = "mnuFormat";
		private const String MnuFormatMenu = "mnuFormatMenu";
		private const String MnuFormatExcelX = "mnuFormatExcelX";
		private const String MnuFormatExcel = "mnuFormatExcel";
		private const String MnuFormatHtml = "mnuFormatHtml";
		private const String MnuFormatOpenOffice = "mnuFormatOpenOffice";
		private const String MnuFormatNotSet = "mnuFormatNotSet";

		/// <summary>
		/// Icon keys passed to ToolbarUtils.SetToolImage for the format menu.
		/// </summary>
		private const String FormatExcel = "excel";
		private const String FormatHtml = "html";
		private const String FormatOpenOffice = "openoffice";
		private const String FormatPrint = "print";

		// Для контекстного меню
		private const String MnuOpen = "mnuOpen";
		private const String MnuProtocol = "mnuProtocol";
		private const String MnuFileSelect = "mnuFileSelect";
		private const String MnuSave = "mnuSave";

		#endregion

		/// <summary>
		/// Reads and stores the report format chosen in the format menu.
		/// </summary>
		private readonly ReportManagerView View;

		/// <summary>
		/// Is true only while UpdateFormatState runs, so any ToolClick raised during the icon
		/// change is ignored.
		/// </summary>
		private Boolean m_toolbarButtonDisable = false;

		private IContainer components = null;

		private KSPanel ksPanel;
		private ToolbarsManager ultraToolbarsManager;
		private MonoPanel ksPanel_Fill_Panel;
		private ToolbarsDockArea _ksPanel_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _ksPanel_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _ksPanel_Toolbars_Dock_Area_Bottom;
		private ToolbarsDockArea _ksPanel_Toolbars_Dock_Area_Top;
		public MonoGridControl ultraGrid;
		public DataSet dataSet;
		private DataTable dataTable;
		private DataColumn dataColumn5;
		private DataColumn dataColumn6;
		private DataColumn dataColumn7;
		private DataColumn dataColumn8;
		private DataColumn dataColumn9;
		private DataColumn dataColumn3;
		private DataColumn dataColumn4;
		private MonoContextMenuStrip contextMenuStrip;
		private MonoToolStripMenuItem mnuOpen;
		private MonoToolStripMenuItem mnuProtocol;
		private MonoToolStripMenuItem mnuFileSelect;
		private MonoToolStripSeparator mnuSaveSeparator;
		private MonoToolStripMenuItem mnuSave;
		private MonoToolTipManager ultraToolTipManager;
		private MonoImageList imageListSmall;
		private MonoImageList imageListLarge;
		private DataColumn dataColumn1;

		#region [ Events to presenter ]

		/// <summary>
		/// Each event is raised with the task Guid (or Guid.Empty) as sender and EventArgs.Empty as
		/// arguments.
		/// </summary>
		public event EventHandler OnOpenReportNeed;
		public event EventHandler OnOpenProtocolNeed;
		public event EventHandler OnSelectFileNeed;
		public event EventHandler OnSaveReportToStorage;

		#endregion
		/// <summary>
		/// Конструктор
		/// </summary>
		public ReportManagerTaskHistoryForm2(ReportManagerView view, MonoScreen screen )
			:base()
		{
            this.CurrentScreen = screen;
			this.View = view;

			OpacityAnimated = 1.0;

			InitializeComponent();

			// Настройка панели инструментов.
			ToolbarUtils.Configure(ultraToolbarsManager);

            // Shows the icon for the format already stored in the view; the view is not written
            // back here.
            this.UpdateFormatState(view.GetReportFormat());
		}
        
		/// <summary>
		/// Закрытие
		/// </summary>
		private void ReportManagerTaskHistoryFormClosing(object sender, MonoFormClosingEventArgs e)
		{
			Hide();
			// Cancelling the close keeps the form and its grid data alive after Hide.
			e.Cancel = true;
			this.FireFormMoved();
		}

		/// <summary>
		/// Нажатие кнопки escape
		/// </summary>
		private void ReportManagerTaskHistoryKeyUp(object sender, MonoKeyEventArgs e)
		{
			if (e.KeyCode == MonoKeys.Escape) Hide();

			// Runs on every key release, not only on Escape.
			this.FireFormMoved();
		}

		/// <summary>
		/// Измнение размеров
		/// </summary>
		private void ReportManagerTaskHistorySizeChanged(object sender, EventArgs e)
		{
			this.FormSizeChanged();
		}


		#region [ Event for tasks tree view ]

		private void ReportManagerTaskHistoryShown(object sender, EventArgs e)
		{
			// Brings the buttons in line with whatever row is active when the form first appears,
			// even if AfterRowActivate never fired.
			UltraGridAfterRowActivate(ultraGrid, EventArgs.Empty);
		}

		private void UltraGridMouseUp(object sender, MonoMouseEventArgs e)
		{
			if (sender == null) return;
			if (e.Button != MonoMouseButtons.Right) return;

			MonoGridControl ultra = (MonoGridControl)sender;
			Point point = new Point(e.X, e.Y);
		}
		/// <summary>
		/// Для просмотра отчета по двойному нажатию
		/// </summary>
		private void UltraGridDoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
		{
			// Index below zero is rejected, so only rows with an index of zero or more reach the
			// Id cast.
			if (e.Row == null || e.Row.Index < 0) return;
			
			MonoGridRow row = e.Row;


			// Id is a non-null Guid column and the table's primary key, so this cast relies on
			// that schema.
			Guid id = (Guid)row.Cells["Id"].Value;

			string status = row.Cells["Status"].Value.ToString();


			// Completed tasks open the report; any other status, such as New, opens the
			// calculation protocol instead.
			if (status == GenerateStatusEnum.Completed.ToString())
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
		#endregion

		/// <summary>
		/// Перемещение по гриду
		/// </summary>
		private void UltraGridAfterRowActivate(object sender, EventArgs e)
		{
			UpdateToolbarState();
		}

		/// <summary>
		/// Клик по мню в контекстном меню
		/// </summary>
		private void MnuClick(object sender, EventArgs e)
		{
			String name = ((MonoToolStripItem)sender).Name;

			// The Tag value is passed on unchanged as the event sender, whatever object it holds.
			Object guid = contextMenuStrip.Tag;

            switch (name)
			{
				// Открыть
                case MnuOpen:
                    if (OnOpenReportNeed != null) OnOpenReportNeed(guid, EventArgs.Empty);
					break;
				// Протокол
                case MnuProtocol:
                    if (OnOpenProtocolNeed != null) OnOpenProtocolNeed(guid, EventArgs.Empty);
					break;
				// Сохранить
                case MnuSave:
                    if (OnSaveReportToStorage != null) OnSaveReportToStorage(guid, EventArgs.Empty);
					break;
				// Выбрать
                case MnuFileSelect:
                    if (OnSelectFileNeed != null) OnSelectFileNeed(guid, EventArgs.Empty);
					break;
			}
		}

		/// <summary>
		/// Клик по кнопкам панели
		/// </summary>
		private void UltraToolbarsManagerToolClick(object sender, ToolClickEventArgs e)
		{
			// With no active row every tool click is dropped, except picks from the format
			// menu.
			if (m_toolbarButtonDisable) return;

			ToolbarsManager ultra = (ToolbarsManager)sender;
            string key = ultra.ActiveTool.Key;
			// Format picks still go through when no row is active; they then carry Guid.Empty, and
			// a format key matches no case in the first switch.
			if (ultraGrid.ActiveRow == null && !key.StartsWith(MnuFormat)) return;
			Guid guid = ultraGrid.ActiveRow == null ? Guid.Empty : (Guid)ultraGrid.ActiveRow.Cells["ID"].Value;

            switch (key)
			{
				// Открыть
                case BtnOpen:
                    if (OnOpenReportNeed != null) OnOpenReportNeed(guid, EventArgs.Empty);
					break;
				// Протокол
                case BtnProt:
                    if (OnOpenProtocolNeed != null) OnOpenProtocolNeed(guid, EventArgs.Empty);
					break;
				// Сохранить
                case BtnSave:
                    if (OnSaveReportToStorage != null) OnSaveReportToStorage(guid, EventArgs.Empty);
					break;
			}

			// Проверяем необходимо ли обновить иконку.
            if (key.StartsWith(MnuFormat))
			{
                switch (key)
				{
					// Не сохранять
                    case MnuFormatNotSet:
                        // The icon is updated before the format is stored; the same pairing is
                        // used for every format key below.
                        UpdateFormatState(ReportFormatEnum.Undefined);
                        View.SetReportFormat(ReportFormatEnum.Undefined);
						break;
					// Excel
                    case MnuFormatExcel:
                        UpdateFormatState(ReportFormatEnum.Excel);
                        View.SetReportFormat(ReportFormatEnum.Excel);
						break;
					// OpenOffice
                    case MnuFormatOpenOffice:
                        UpdateFormatState(ReportFormatEnum.OpenOffice);
                        View.SetReportFormat(ReportFormatEnum.OpenOffice);
						break;
					// Html
                    case MnuFormatHtml:
                        UpdateFormatState(ReportFormatEnum.Html);
                        View.SetReportFormat(ReportFormatEnum.Html);
						break;
				
                    case MnuFormatExcelX:
                        UpdateFormatState(ReportFormatEnum.ExcelX);
                        View.SetReportFormat(ReportFormatEnum.ExcelX);
                        break;
				}
			}
		}

		/// <summary>
		///  Обновляет состояние кнопок
		/// </summary>
		public void UpdateToolbarState()
		{
			// Requires the first toolbar to contain all three buttons; the indexer lookup runs
			// before the active row is checked.
			ToolBase btnOpen = ultraToolbarsManager.Toolbars[0].Tools[BtnOpen];
			ToolBase btnProtocol = ultraToolbarsManager.Toolbars[0].Tools[BtnProt];
			ToolBase btnSave = ultraToolbarsManager.Toolbars[0].Tools[BtnSave];

			// With no active row, status stays "New", so all three buttons end up disabled.
			String status = GenerateStatusEnum.New.ToString();
            Boolean signandsave = false;

			if (ultraGrid.ActiveRow != null)
			{
				status = Allabex.Core.Calculator.Utils.ConvertToString(ultraGrid.ActiveRow.Cells["Status"].Value);
				signandsave = Allabex.Core.Calculator.Utils.ConvertToBool(ultraGrid.ActiveRow.Cells["SignAndSave"].Value);
			}

			// Example: Completed with SignAndSave true enables all three buttons; Completed with
			// SignAndSave false enables open and protocol only; any status other than Completed,
			// Undefined or New enables protocol only.
			btnOpen.SharedProps.Enabled = status == GenerateStatusEnum.Completed.ToString();
			btnProtocol.SharedProps.Enabled = !Allabex.Core.Utils.Utils.InList(status, GenerateStatusEnum.Undefined.ToString(), GenerateStatusEnum.New.ToString());
            btnSave.SharedProps.Enabled= signandsave && (status == GenerateStatusEnum.Completed.ToString());
		}

		/// <summary>
		/// Настройка параметров меню выбора формата.
		/// </summary>
		private void UpdateFormatState(Allabex.Core.ReportManager.Enumerators.ReportFormatEnum format)
		{
			m_toolbarButtonDisable = true;

			String iconKey;

			// Excel and ExcelX share one icon; Undefined and any value not listed fall to the
			// print icon.
			switch (format)
			{
				case Allabex.Core.ReportManager.Enumerators.ReportFormatEnum.ExcelX:
                case Allabex.Core.ReportManager.Enumerators.ReportFormatEnum.Excel:
                    iconKey = FormatExcel;
					break;
				case Allabex.Core.ReportManager.Enumerators.ReportFormatEnum.OpenOffice:
                    iconKey = FormatOpenOffice;
					break;
                case Allabex.Core.ReportManager.Enumerators.ReportFormatEnum.Html:
                    iconKey = FormatHtml;
					break;
				default:
                    iconKey = FormatPrint;
					break;
			}

			ToolbarUtils.SetToolImage(ultraToolbarsManager.Tools[MnuFormatMenu], iconKey);

			m_toolbarButtonDisable = false;
		}

		protected override void Dispose(bool disposing)
		{
			// The toolbars manager, both image lists and the context menu were created with
			// components as their container, so disposing it releases them too.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout: toolbar dock areas round a fill panel holding the grid, a DataSet
		/// with one table "dtTasks" whose name must match the grid's DataMember, Id as a non-null
		/// Guid primary key with a unique constraint, and the Status and SignAndSave columns read
		/// by UpdateToolbarState. It also attaches the grid, toolbar, menu and form handlers, and
		/// ends with EndInit on the grid, data objects and toolbar manager.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.ksPanel = new KSPanel();
			this.ksPanel_Fill_Panel = new MonoPanel();
			this.ultraGrid = new MonoGridControl();
			this.dataSet = new DataSet();
			this.dataTable = new DataTable();
			this.dataColumn5 = new DataColumn();
			this.dataColumn6 = new DataColumn();
			this.dataColumn7 = new DataColumn();
			this.dataColumn8 = new DataColumn();
			this.dataColumn9 = new DataColumn();
			this.dataColumn3 = new DataColumn();
			this.dataColumn4 = new DataColumn();
			this._ksPanel_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			this.ultraToolbarsManager = new ToolbarsManager(this.components);
			this.imageListLarge = new MonoImageList(this.components);
			this.imageListSmall = new MonoImageList(this.components);
			this._ksPanel_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			this._ksPanel_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			this._ksPanel_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			this.contextMenuStrip = new MonoContextMenuStrip(this.components);
			this.mnuOpen = new MonoToolStripMenuItem("open");
			this.mnuProtocol = new MonoToolStripMenuItem("protocol");
			this.mnuFileSelect = new MonoToolStripMenuItem("select");
			this.mnuSaveSeparator = new MonoToolStripSeparator();
			this.mnuSave = new MonoToolStripMenuItem("save");
			this.ultraToolTipManager = new MonoToolTipManager();
			this.dataColumn1 = new DataColumn();
			// 
			// ksPanel
			// 
			this.ksPanel.AutoScroll = false;
			this.ksPanel.Controls.Add(this.ksPanel_Fill_Panel);
			this.ksPanel.Controls.Add(this._ksPanel_Toolbars_Dock_Area_Left);
			this.ksPanel.Controls.Add(this._ksPanel_Toolbars_Dock_Area_Right);
			this.ksPanel.Controls.Add(this._ksPanel_Toolbars_Dock_Area_Bottom);
			this.ksPanel.Controls.Add(this._ksPanel_Toolbars_Dock_Area_Top);
			this.ksPanel.Dock = MonoDockStyle.Fill;
			this.ksPanel.Location = new Point(0, 0);
			this.ksPanel.Name = "ksPanel";
			this.ksPanel.Size = new Size(634, 166);
			this.ksPanel.TabIndex = 0;
			// 
			// ksPanel_Fill_Panel
			// 
			this.ksPanel_Fill_Panel.ClientArea.Controls.Add(this.ultraGrid);
			this.ksPanel_Fill_Panel.Cursor = MonoCursors.Default;
			this.ksPanel_Fill_Panel.Dock = MonoDockStyle.Fill;
			this.ksPanel_Fill_Panel.Location = new Point(0, 27);
			this.ksPanel_Fill_Panel.Name = "ksPanel_Fill_Panel";
			this.ksPanel_Fill_Panel.Size = new Size(634, 139);
			this.ksPanel_Fill_Panel.TabIndex = 0;
			// 
			// ultraGrid
			// 
			this.ultraGrid.DataMember = "dtTasks";
			this.ultraGrid.DataSource = this.dataSet;
			this.ultraGrid.Dock = MonoDockStyle.Fill;
			this.ultraGrid.Font = new Font("Microsoft Sans Serif", 8.25F);
			this.ultraGrid.Location = new Point(0, 0);
			this.ultraGrid.Name = "ultraGrid";
			this.ultraGrid.Size = new Size(634, 139);
			this.ultraGrid.TabIndex = 9;
			this.ultraGrid.DoubleClickRow += new MonoDoubleClickRowEventHandler(this.UltraGridDoubleClickRow);
			this.ultraGrid.MouseUp += new MonoMouseEventHandler(this.UltraGridMouseUp);
			this.ultraGrid.AfterRowActivate += new EventHandler(this.UltraGridAfterRowActivate);
			// 
			// dataSet
			// 
			this.dataSet.DataSetName = "NewDataSet";
			this.dataSet.Tables.AddRange(new DataTable[] { this.dataTable });
			// 
			// dataTable
			// 
			this.dataTable.Columns.AddRange(new DataColumn[] {
				this.dataColumn5,
				this.dataColumn6,
				this.dataColumn7,
				this.dataColumn8,
				this.dataColumn9,
				this.dataColumn3,
				this.dataColumn4,
				this.dataColumn1});
			this.dataTable.Constraints.AddRange(new Constraint[] {
				new UniqueConstraint("Constraint1", new string[] { "Id" }, true)});
			this.dataTable.PrimaryKey = new DataColumn[] { this.dataColumn5 };
			this.dataTable.TableName = "dtTasks";
			// 
			// dataColumn5
			// 
			this.dataColumn5.AllowDBNull = false;
			this.dataColumn5.ColumnName = "Id";
			this.dataColumn5.DataType = typeof(Guid);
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
			// _ksPanel_Toolbars_Dock_Area_Left
			// 
			this._ksPanel_Toolbars_Dock_Area_Left.BackColor = SystemColors.Control;
			this._ksPanel_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			this._ksPanel_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
			this._ksPanel_Toolbars_Dock_Area_Left.Location = new Point(0, 27);
			this._ksPanel_Toolbars_Dock_Area_Left.Name = "_ksPanel_Toolbars_Dock_Area_Left";
			this._ksPanel_Toolbars_Dock_Area_Left.Size = new Size(0, 139);
			this._ksPanel_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// ultraToolbarsManager
			// 
			this.ultraToolbarsManager.ToolClick += new ToolClickEventHandler(this.UltraToolbarsManagerToolClick);
			// 
			// imageListLarge
			// 
			this.imageListLarge.TransparentColor = Color.Transparent;
			this.imageListLarge.Images.SetKeyName(0, "open.png");
			this.imageListLarge.Images.SetKeyName(1, "edit.png");
			this.imageListLarge.Images.SetKeyName(2, "save_to_server.png");
			this.imageListLarge.Images.SetKeyName(3, "excel.png");
			this.imageListLarge.Images.SetKeyName(4, "html.png");
			this.imageListLarge.Images.SetKeyName(5, "openoffice.png");
			this.imageListLarge.Images.SetKeyName(6, "print.png");
			// 
			// imageListSmall
			// 
			this.imageListSmall.TransparentColor = Color.Transparent;
			this.imageListSmall.Images.SetKeyName(0, "open.png");
			this.imageListSmall.Images.SetKeyName(1, "edit.png");
			this.imageListSmall.Images.SetKeyName(2, "save_to_server.png");
			this.imageListSmall.Images.SetKeyName(3, "excel.png");
			this.imageListSmall.Images.SetKeyName(4, "html.png");
			this.imageListSmall.Images.SetKeyName(5, "openoffice.png");
			this.imageListSmall.Images.SetKeyName(6, "print.png");
			// 
			// _ksPanel_Toolbars_Dock_Area_Right
			// 
			this._ksPanel_Toolbars_Dock_Area_Right.BackColor = SystemColors.Control;
			this._ksPanel_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			this._ksPanel_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
			this._ksPanel_Toolbars_Dock_Area_Right.Location = new Point(634, 27);
			this._ksPanel_Toolbars_Dock_Area_Right.Name = "_ksPanel_Toolbars_Dock_Area_Right";
			this._ksPanel_Toolbars_Dock_Area_Right.Size = new Size(0, 139);
			this._ksPanel_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _ksPanel_Toolbars_Dock_Area_Bottom
			// 
			this._ksPanel_Toolbars_Dock_Area_Bottom.BackColor = SystemColors.Control;
			this._ksPanel_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			this._ksPanel_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
			this._ksPanel_Toolbars_Dock_Area_Bottom.Location = new Point(0, 166);
			this._ksPanel_Toolbars_Dock_Area_Bottom.Name = "_ksPanel_Toolbars_Dock_Area_Bottom";
			this._ksPanel_Toolbars_Dock_Area_Bottom.Size = new Size(634, 0);
			this._ksPanel_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _ksPanel_Toolbars_Dock_Area_Top
			// 
			this._ksPanel_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
			this._ksPanel_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			this._ksPanel_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
			this._ksPanel_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
			this._ksPanel_Toolbars_Dock_Area_Top.Name = "_ksPanel_Toolbars_Dock_Area_Top";
			this._ksPanel_Toolbars_Dock_Area_Top.Size = new Size(634, 27);
			this._ksPanel_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new MonoToolStripItem[] {
				this.mnuOpen,
				this.mnuProtocol,
				this.mnuFileSelect,
				this.mnuSaveSeparator,
				this.mnuSave});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new Size(205, 98);
			// 
			// mnuOpen
			// 
			this.mnuOpen.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
			this.mnuOpen.Name = "mnuOpen";
			this.mnuOpen.Text = "Открыть отчёт";
			this.mnuOpen.Click += new EventHandler(this.MnuClick);
			// 
			// mnuProtocol
			// 
			this.mnuProtocol.Name = "mnuProtocol";
			this.mnuProtocol.Text = "Протокол расчёта";
			this.mnuProtocol.Click += new EventHandler(this.MnuClick);
			// 
			// mnuFileSelect
			// 
			this.mnuFileSelect.Name = "mnuFileSelect";
			this.mnuFileSelect.Text = "Показать в директории";
			this.mnuFileSelect.Click += new EventHandler(this.MnuClick);
			// 
			// mnuSaveSeparator
			// 
			this.mnuSaveSeparator.Name = "mnuSaveSeparator";
			// 
			// mnuSave
			// 
			this.mnuSave.Name = "mnuSave";
			this.mnuSave.Text = "Сохранить на сервере...";
			this.mnuSave.Click += new EventHandler(this.MnuClick);
			// 
			// ultraToolTipManager
			// 
			this.ultraToolTipManager.ContainingControl = this;
			// 
			// dataColumn1
			// 
			this.dataColumn1.Caption = "Длительность";
			this.dataColumn1.ColumnName = "TimeDuration";
			// 
			// ReportManagerTaskHistoryForm2
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
			this.Size = new Size(634, 166);
			this.Controls.Add(this.ksPanel);
			this.FormBorderStyle = MonoFormBorderStyle.SizableToolWindow;
			this.MinimumSize = new Size(500, 170);
			this.Name = "ReportManagerTaskHistoryForm2";
			this.Text = "Менеджер Печати";
			this.SizeChanged += new EventHandler(this.ReportManagerTaskHistorySizeChanged);
			this.Shown += new EventHandler(this.ReportManagerTaskHistoryShown);
			this.KeyUp += new MonoKeyEventHandler(this.ReportManagerTaskHistoryKeyUp);
			this.FormClosing += new MonoForm.FormClosingEventHandler(this.ReportManagerTaskHistoryFormClosing);
			this.ksPanel.ResumeLayout(false);
			this.ksPanel_Fill_Panel.ClientArea.ResumeLayout(false);
			this.ksPanel_Fill_Panel.ResumeLayout(false);
			((ISupportInitialize)this.ultraGrid).EndInit();
			((ISupportInitialize)this.dataSet).EndInit();
			((ISupportInitialize)this.dataTable).EndInit();
			((ISupportInitialize)this.ultraToolbarsManager).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
