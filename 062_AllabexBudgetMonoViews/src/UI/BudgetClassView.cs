/*
 * Edits a budget classification in one grid that is shared by three tabs, each driven by one table
 * of the outcome schema. On a tab change, the grid's layout profile is saved, the visible columns
 * and captions are rebuilt from that tab's schema table, and the new tab's profile is loaded.
 * Toolbar buttons and the OK button forward named commands through OnToolClick, while Exit and
 * Cancel close the view. CheckDocument validates the grid before saving and returns SaveFalse
 * after showing a warning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Objects;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Meta.Views;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.Events;
using SIL = Allabex.Core.MonoControls.Misc;
using KM = Allabex.Core.MonoControls;
using KW = Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Budget.Views.ViewStates;

namespace Allabex.Budget.MonoViews.UI
{
	public class BudgetClassView : Allabex.Meta.MonoViews.UI.BaseDocumentEditView, Allabex.Budget.Views.IBudgetClassView
	{
		private KM.ToolBar.ToolbarsManager ultraToolbarsManager;
		private KM.ToolBar.ToolbarsDockArea _BudgetClassView_Toolbars_Dock_Area_Left;
		private KM.ToolBar.ToolbarsDockArea _BudgetClassView_Toolbars_Dock_Area_Right;
		private KM.ToolBar.ToolbarsDockArea _BudgetClassView_Toolbars_Dock_Area_Top;
		private KM.ToolBar.ToolbarsDockArea _BudgetClassView_Toolbars_Dock_Area_Bottom;
		private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
		private SIL.MonoButton utbOK;
		private SIL.MonoButton utbClose;
		private KW.MonoTabControl ultraTabStripControl;
		private KW.MonoTabSharedControlsPage ultraTabSharedControlsPage;
		private Allabex.Meta.MonoViews.KSControls.KSGrid2 ksGrid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public BudgetClassView()
		{
			InitializeComponent();

			// Tools are found by key in the first toolbar, so these keys must match the ones
			// created in InitializeComponent. Configure runs after the images are assigned.
			Icon = ResourceProvider.LoadIconFromImage("BK.png");
			ultraToolbarsManager.Toolbars[0].Tools["btnSave"].Image = ResourceProvider.LoadImage("save");
			ultraToolbarsManager.Toolbars[0].Tools["btnAddRow"].Image = ResourceProvider.LoadImage("add_element");
			ultraToolbarsManager.Toolbars[0].Tools["btnRemoveRow"].Image = ResourceProvider.LoadImage("delete_element");
			ultraToolbarsManager.Toolbars[0].Tools["btnExit"].Image = ResourceProvider.LoadImage("exit");

			ToolbarUtils.Configure(ultraToolbarsManager);
		}

		/// <summary>
		/// When false, schema fields whose FIELD_DATA or FIELD_KEY is DT_CT are kept hidden.
		/// </summary>
		private bool m_sep;

		/// <summary>
		/// Hides every column, then shows only those named by the tab's schema table. A schema row
		/// matches a column by FIELD_DATA first and by FIELD_KEY second. Rows that match no column
		/// are skipped, and unmatched columns stay hidden.
		/// </summary>
		private void AdjustGridColumns(int tabNumber)
		{
			#region Prepare columns

			foreach (KM.Grid.MonoGridColumn col in ksGrid.MonoGrid.Columns)
				col.Hidden = true;

			// Schema tables are indexed by tab number, so their order must follow the tab order:
			// 0, 1, 2.
			foreach (DataRow fieldRow in ((BudgetClassOutcomeInfo)OutcomeInfo).Schema.Tables[tabNumber].Rows)
			{
				if (!m_sep && (fieldRow["FIELD_DATA"].ToString() == "DT_CT" || fieldRow["FIELD_KEY"].ToString() == "DT_CT"))
					continue;

				KM.Grid.MonoGridColumn currCol;

				if (ksGrid.MonoGrid.Columns.IndexOf(fieldRow["FIELD_DATA"].ToString()) >= 0)
					currCol = ksGrid.MonoGrid.Columns[fieldRow["FIELD_DATA"].ToString()];
				else if (ksGrid.MonoGrid.Columns.IndexOf(fieldRow["FIELD_KEY"].ToString()) >= 0)
					currCol = ksGrid.MonoGrid.Columns[fieldRow["FIELD_KEY"].ToString()];
				else
					continue;

				currCol.Hidden = false;
				currCol.Header.Caption = fieldRow["TITLE"].ToString();
			}

			#endregion
		}

		/// <summary>
		/// The profile key is ProfileKey_ObjectCode_tabIndex; for example, "P", "X" and tab 1 give
		/// "P_X_1". The current layout is saved under the index that ActiveTab reports before the
		/// columns are rebuilt, so the layout is stored before it changes.
		/// </summary>
		private void ultraTabStripControl_ActiveTabChanged(object sender, KW.ActiveTabChangedEventArgs e)
		{
			// Store Profiles
			if(ultraTabStripControl.ActiveTab != null)
				GridUtils.SaveProfile(ksGrid.MonoGrid, string.Format("{0}_{1}_{2}", ksGrid.ProfileKey, ((BudgetClassOutcomeInfo)OutcomeInfo).ObjectCode, ultraTabStripControl.ActiveTab.Index));

			AdjustGridColumns(e.Tab.Index);

			// Restore Profiles
			GridUtils.LoadProfile(ksGrid.MonoGrid, string.Format("{0}_{1}_{2}", ksGrid.ProfileKey, ((BudgetClassOutcomeInfo)OutcomeInfo).ObjectCode, e.Tab.Index));
		}

		/// <summary>
		/// Each cleared bit disables one tab, with bit 1 for tab 2, bit 2 for tab 1 and bit 4 for
		/// tab 0. For example, 5 (binary 101) disables only tab 1. Tabs are never re-enabled here.
		/// </summary>
		private void SetEnabledTab(int showTabs)
		{
			if ((showTabs & 1) == 0)
				ultraTabStripControl.Tabs[2].Enabled = false;

			if ((showTabs & 2) == 0)
				ultraTabStripControl.Tabs[1].Enabled = false;

			if ((showTabs & 4) == 0)
				ultraTabStripControl.Tabs[0].Enabled = false;
		}

		/// <summary>
		/// Returns the grid for any object code.
		/// </summary>
		public override object GetControlByCode(string objectCode)
		{
			return ksGrid;
		}

		protected override void LoadProfile()
		{
			base.LoadProfile();
		}

		protected override void SaveProfile()
		{
			base.SaveProfile();
		}

		/// <summary>
		/// Maps toolbar keys to command names, and keys not listed are ignored.
		/// </summary>
		private void ultraToolbarsManager_ToolClick(object sender, KM.ToolBar.ToolClickEventArgs e)
		{
			switch(e.Tool.Key)
			{
				case "btnSave": OnToolClick(this, new ToolbarEventArgs("Budget.BudgetClass.Save", new ToolbarNode())); break;
				case "btnAddRow": OnToolClick(this, new ToolbarEventArgs("Budget.BudgetClass.AddRow", new ToolbarNode())); break;
				case "btnRemoveRow": OnToolClick(this, new ToolbarEventArgs("Budget.BudgetClass.DeleteRow", new ToolbarNode())); break;
				case "btnExit": ExitGridEditMode(); Close(); break;
			}
		}

		/// <summary>
		/// Returns -1 when there is no active row or when the active row is not a data row.
		/// </summary>
		public override int GetActiveRowIndex()
		{
			return ksGrid.MonoGrid.ActiveRow != null && ksGrid.MonoGrid.ActiveRow.IsDataRow ? ksGrid.MonoGrid.ActiveRow.Index : -1;
		}

		/// <summary>
		/// Activates the last grid row and expects the grid to hold at least one row.
		/// </summary>
		public void AddNewRow(DataRow row)
		{
			ksGrid.MonoGrid.ActiveRow = ksGrid.MonoGrid.Rows[ksGrid.MonoGrid.Rows.Count - 1];
		}

		public void IncrementActiveRowIndex()
		{
			// Moves to the next row, but stays on the last one. For example, with 3 rows, index 1
			// becomes 2, and index 2 stays 2. ActiveRow must not be null.
			ksGrid.MonoGrid.ActiveRow = ksGrid.MonoGrid.Rows[ksGrid.MonoGrid.ActiveRow.Index != ksGrid.MonoGrid.Rows.Count - 1 ? ksGrid.MonoGrid.ActiveRow.Index + 1 : ksGrid.MonoGrid.ActiveRow.Index];
		}

		private void ExitGridEditMode()
		{
		}

		public FormDocumentStatus CheckDocument()
		{
			ExitGridEditMode();

			// Both Requiered and Invalid show the same warning and block the save with SaveFalse.
			// Any other status lets the document proceed.
			switch (ksGrid.GetControlStatus(true))
			{
				case Meta.Views.Objects.ControlStatus.Requiered:
				case Meta.Views.Objects.ControlStatus.Invalid:
                    ErrorHelper.ShowError("<HTML><HEAD><META HTTP-EQUIV=CONTENT-TYPE CONTENT='TEXT/HTML; CHARSET=WINDOWS-1251'><STYLE>" + @"
                    BODY {
	                    FONT-FAMILY: COURIER NEW, COURIER;
	                    FONT-SIZE: X-SMALL;
	                    COLOR: BLACK;
                    }
                    TABLE.GRID_IN {
	                    FONT-FAMILY: COURIER NEW, COURIER;
	                    FONT-SIZE: X-SMALL;
	                    BORDER: 1 GRAY SOLID;
	                    WIDTH: 100%;
                    }
                    TR.TITLE TH {
	                    BACKGROUND: SILVER;
	                    COLOR: BLACK;
	                    BORDER-BOTTOM:1 GRAY SOLID;
	                    PADDING: 0 4 0 4;
                    }
                    #WARN {
	                    COLOR: RED;
	                    FONT-WEIGHT: BOLD;
                    }
                    </STYLE></HEAD><BODY>
                    <HR>
                    <BR><SPAN ID=WARN>Внимание! Проверьте правильность заполнения документа.</SPAN><BR><BR>
                    </BODY></HTML>"
                        );
					return FormDocumentStatus.SaveFalse;
			}

			return FormDocumentStatus.Document;
		}

		private void utbOK_Click(object sender, EventArgs e)
		{
			// Sends the same command as the toolbar Save button.
			OnToolClick(this, new ToolbarEventArgs("Budget.BudgetClass.Save", new ToolbarNode()));
		}

		private void utbClose_Click(object sender, EventArgs e)
		{
			ExitGridEditMode();
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container owns the toolbar manager created in InitializeComponent, so
			// disposing it releases the manager.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			KM.ToolBar.Toolbar ultraToolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
			KM.ToolBar.ButtonTool btnSave = new KM.ToolBar.ButtonTool("btnSave");
			KM.ToolBar.ButtonTool btnAddRow = new KM.ToolBar.ButtonTool("btnAddRow");
			KM.ToolBar.ButtonTool btnRemoveRow = new KM.ToolBar.ButtonTool("btnRemoveRow");
			KM.ToolBar.ButtonTool btnExit = new KM.ToolBar.ButtonTool("btnExit");
			KM.ToolBar.ButtonTool btnSave2 = new KM.ToolBar.ButtonTool("btnSave");
			KM.ToolBar.ButtonTool btnAddRow2 = new KM.ToolBar.ButtonTool("btnAddRow");
			KM.ToolBar.ButtonTool btnRemoveRow2 = new KM.ToolBar.ButtonTool("btnRemoveRow");
			KM.ToolBar.ButtonTool btnExit2 = new KM.ToolBar.ButtonTool("btnExit");
			KW.MonoTab monoTab1 = new KW.MonoTab();
			KW.MonoTab monoTab2 = new KW.MonoTab();
			KW.MonoTab monoTab3 = new KW.MonoTab();
			this.ultraToolbarsManager = new KM.ToolBar.ToolbarsManager(this.components);
			this._BudgetClassView_Toolbars_Dock_Area_Left = new KM.ToolBar.ToolbarsDockArea();
			this._BudgetClassView_Toolbars_Dock_Area_Right = new KM.ToolBar.ToolbarsDockArea();
			this._BudgetClassView_Toolbars_Dock_Area_Top = new KM.ToolBar.ToolbarsDockArea();
			this._BudgetClassView_Toolbars_Dock_Area_Bottom = new KM.ToolBar.ToolbarsDockArea();
			this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.utbOK = new SIL.MonoButton();
			this.utbClose = new SIL.MonoButton();
			this.ultraTabStripControl = new KW.MonoTabControl();
			this.ultraTabSharedControlsPage = new KW.MonoTabSharedControlsPage();
			this.ksGrid = new Allabex.Meta.MonoViews.KSControls.KSGrid2();
			this.SuspendLayout();
			
			ultraToolbar1.Tools.AddRange(new KM.ToolBar.ToolBase[]{
			      btnSave, btnAddRow, btnRemoveRow, btnExit});
			this.ultraToolbarsManager.Toolbars.Add(ultraToolbar1);
			btnSave2.SharedProps.Caption = "Сохранить";
			btnAddRow2.SharedProps.Caption = "Добавить строку";
			btnRemoveRow2.SharedProps.Caption = "Удалить строку";
			btnExit2.SharedProps.Caption = "Выход";
			this.ultraToolbarsManager.Tools.AddRange(new KM.ToolBar.ToolBase[]{
			      btnSave2, btnAddRow2, btnRemoveRow2, btnExit2});
			this.ultraToolbarsManager.ToolClick += new Allabex.Core.MonoControls.ToolBar.ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);
			this._BudgetClassView_Toolbars_Dock_Area_Left.DockedPosition = KM.ToolBar.DockedPosition.Left;
			this._BudgetClassView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._BudgetClassView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
			this._BudgetClassView_Toolbars_Dock_Area_Left.Name = "_BudgetClassView_Toolbars_Dock_Area_Left";
			this._BudgetClassView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 472);
			this._BudgetClassView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
			this._BudgetClassView_Toolbars_Dock_Area_Right.DockedPosition = KM.ToolBar.DockedPosition.Right;
			this._BudgetClassView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._BudgetClassView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(692, 27);
			this._BudgetClassView_Toolbars_Dock_Area_Right.Name = "_BudgetClassView_Toolbars_Dock_Area_Right";
			this._BudgetClassView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 472);
			this._BudgetClassView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
			this._BudgetClassView_Toolbars_Dock_Area_Top.DockedPosition = KM.ToolBar.DockedPosition.Top;
			this._BudgetClassView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._BudgetClassView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._BudgetClassView_Toolbars_Dock_Area_Top.Name = "_BudgetClassView_Toolbars_Dock_Area_Top";
			this._BudgetClassView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(692, 27);
			this._BudgetClassView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
			this._BudgetClassView_Toolbars_Dock_Area_Bottom.DockedPosition = KM.ToolBar.DockedPosition.Bottom;
			this._BudgetClassView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._BudgetClassView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 499);
			this._BudgetClassView_Toolbars_Dock_Area_Bottom.Name = "_BudgetClassView_Toolbars_Dock_Area_Bottom";
			this._BudgetClassView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(692, 0);
			this._BudgetClassView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.utbOK);
			this.ksPanel1.Controls.Add(this.utbClose);
			this.ksPanel1.Controls.Add(this.ultraTabStripControl);
			this.ksPanel1.Dock = KM.MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 27);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(692, 472);
			this.ksPanel1.TabIndex = 6;
			this.utbOK.Anchor = KM.MonoAnchorStyles.Bottom | KM.MonoAnchorStyles.Right;
			this.utbOK.Enabled = false;
			this.utbOK.Location = new System.Drawing.Point(529, 438);
			this.utbOK.Name = "utbOK";
			this.utbOK.Size = new System.Drawing.Size(75, 23);
			this.utbOK.TabIndex = 8;
			this.utbOK.Text = "ОК";
			this.utbOK.Click += new System.EventHandler(this.utbOK_Click);
			this.utbClose.Anchor = KM.MonoAnchorStyles.Bottom | KM.MonoAnchorStyles.Right;
			this.utbClose.DialogResult = KM.MonoDialogResult.Cancel;
			this.utbClose.Location = new System.Drawing.Point(610, 438);
			this.utbClose.Name = "utbClose";
			this.utbClose.Size = new System.Drawing.Size(75, 23);
			this.utbClose.TabIndex = 9;
			this.utbClose.Text = "Отмена";
			this.utbClose.Click += new System.EventHandler(this.utbClose_Click);
			this.ultraTabStripControl.Anchor = KM.MonoAnchorStyles.Left | KM.MonoAnchorStyles.Top | KM.MonoAnchorStyles.Right | KM.MonoAnchorStyles.Bottom;
			this.ultraTabStripControl.Controls.Add(this.ultraTabSharedControlsPage);
			this.ultraTabStripControl.Location = new System.Drawing.Point(6, 6);
			this.ultraTabStripControl.Name = "ultraTabStripControl";
			this.ultraTabStripControl.SharedControls.Add(this.ksGrid);
			this.ultraTabStripControl.SharedControlsPage = this.ultraTabSharedControlsPage;
			this.ultraTabStripControl.Size = new System.Drawing.Size(680, 426);
			this.ultraTabStripControl.TabIndex = 1;
			monoTab1.Text = "Расходы";
			monoTab2.Text = "Доходы";
			monoTab3.Text = "Источники";
			this.ultraTabStripControl.Tabs.AddRange(new KW.MonoTab[]{
			      monoTab1, monoTab2, monoTab3});
			this.ultraTabSharedControlsPage.Controls.Add(this.ksGrid);
			this.ultraTabSharedControlsPage.Location = new System.Drawing.Point(1, 23);
			this.ultraTabSharedControlsPage.Name = "ultraTabSharedControlsPage";
			this.ultraTabSharedControlsPage.Size = new System.Drawing.Size(676, 400);
			this.ksGrid.AddRowPluginName = null;
			this.ksGrid.AllowEmpty = false;
			this.ksGrid.AutoScroll = true;
			this.ksGrid.AutoScrollMinSize = new System.Drawing.Size(676, 0);
			this.ksGrid.BindingPropertyName = null;
			this.ksGrid.Dock = KM.MonoDockStyle.Fill;
			this.ksGrid.EnableAddRow = true;
			this.ksGrid.EnabledGroup = false;
			this.ksGrid.KSControls = null;
			this.ksGrid.LabelControl = null;
			this.ksGrid.Location = new System.Drawing.Point(0, 0);
			this.ksGrid.Name = "ksGrid";
			this.ksGrid.OutcomeInfo = null;
			this.ksGrid.ProfileKey = null;
			this.ksGrid.Schema = null;
			this.ksGrid.Size = new System.Drawing.Size(676, 400);
			this.ksGrid.TabIndex = 0;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = KM.AutoScaleMode.Font;
			this.Caption = "Бюджетная классификация";
			this.Size = new System.Drawing.Size(692, 499);
			this.Controls.Add(this.ksPanel1);
			this.Controls.Add(this._BudgetClassView_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._BudgetClassView_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._BudgetClassView_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._BudgetClassView_Toolbars_Dock_Area_Top);
			this.Name = "BudgetClassView";
			this.ShowInTaskbar = false;
			this.Text = "Бюджетная классификация";
			this.ultraTabStripControl.ActiveTabChanged += this.ultraTabStripControl_ActiveTabChanged;
			
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
			this.ksPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}		
		#endregion
	}
}
