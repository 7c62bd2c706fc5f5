/*
 * Edits an account-state variant whose data is a DataSet taken from the RelationalOutcome in the
 * view's OutcomeInfo. Two tabs each show Tables[1] of that DataSet in a grid. The first grid shows
 * the CHECKED and SIZE1 columns; the second shows GROUPED and SIZE2. Activating a grid row moves
 * the bindings of that tab's title and expression editors to the row's position. Header fields
 * bind to the "head" table and column editors to the "prot" table. Saving and context-menu
 * insertions are passed to listeners through events, and the node add and remove callbacks commit
 * pending DataSet edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Data;

using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.MonoViews;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainControllers.Models;

using Allabex.Budget.Views;
using Allabex.Budget.Views.Objects;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Items;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.MonoWinTree;

namespace Allabex.Budget.MonoViews.UI
{
	/// <summary>
	/// Сводка по и редактированию вариантов состояния Счета
	/// </summary>
	public class AccStateEditView : DocumentTreeView, IAccStateEditView
	{
		private KSPanel ksPanel1;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmMain;
		private ToolbarsDockArea _AccStateVarView_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _AccStateVarView_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _AccStateVarView_Toolbars_Dock_Area_Top;
		private ToolbarsDockArea _AccStateVarView_Toolbars_Dock_Area_Bottom;
		private KSPanel ksPanel2;
		private KSPanel ksPanel4;
		private KSPanel ksPanel3;
		private KSPanel ksPanel17;
		private MonoButton btnClose;
		private MonoButton btnSave;
		private MonoTabControl ultraTabControl1;
		private MonoTabSharedControlsPage ultraTabSharedControlsPage1;
		private MonoTabPageControl ultraTabPageControl1;
		private KSPanel ksPanel5;
		private MonoTabPageControl ultraTabPageControl2;
		private KSPanel ksPanel14;
		private MonoTextEditor uteName;
		private MonoLabel ultraLabel1;
		private KSSplitter3 ksSplitter1;
		private KSPanel ksPanel21;
		private KSPanel ksPanel11;
		private KSPanel ksPanel13;
		private MonoGroupBox ultraGroupBox2;
		private KSTextBox2 kstbSumkind;
		private KSTextBox2 kstbAcc;
		private KSTextBox2 kstbCorr;
		private MonoLabel ultraLabel9;
		private MonoLabel ultraLabel8;
		private MonoLabel ultraLabel3;
		private MonoCheckEditor uceDictType;
		private MonoTextEditor uteColumnExp1;
		private KSPanel ksPanel12;
		private MonoLabel lblColumnExp1;
		private MonoTextEditor uteColumn1;
		private MonoLabel ultraLabel5;
		private MonoSplitter ultraSplitter1;
		private KSPanel ksPanel20;
		private KSPanel ksPanel9;
		private KSPanel ksPanel8;
		private MonoLabel ultraLabel4;
		/// <summary>
		/// Grid on the first tab; GetActiveNode reads it when IsGroupedPage is false.
		/// </summary>
		private MonoGridControl ultraGrid1;
		private KSSplitter3 ksSplitter2;
		private KSPanel ksPanel19;
		private MonoTextEditor uteColumnExp2;
		private MonoLabel lblColumnExp2;
		private MonoTextEditor uteColumn2;
		private MonoLabel ultraLabel7;
		private MonoSplitter ultraSplitter2;
		private KSPanel ksPanel15;
		private KSPanel ksPanel16;
		private KSPanel ksPanel18;
		private MonoLabel ultraLabel6;
		/// <summary>
		/// Grid on the second tab; GetActiveNode reads it when IsGroupedPage is true, and its
		/// editors are read-only.
		/// </summary>
		private MonoGridControl ultraGrid2;

		private readonly AutoCompleteManager m_autoCompleteManager = new AutoCompleteManager();
		/// <summary>
		/// Context menu whose CallItemClicked is handled by OnCallItemClicked; it is detached and
		/// disposed in OnFormViewClosed.
		/// </summary>
		private readonly ContextMenuViewAccState m_сontextMenuView = new ContextMenuViewAccState();

		private IContainer components = null;

		/// <summary>
		/// FormUtils scaling and the platform font are applied after InitializeComponent builds the
		/// layout, and Name and Text then overwrite the values the designer code set.
		/// </summary>
		public AccStateEditView()
		{
            this.AutoScaleMode = AutoScaleMode.None;
            this.InitializeComponent();
			FormUtils.ScaleForm(this);
			FormUtils.SetPlatformSpecificFont(this);
            this.Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("property");
			this.Name = "AccStateVar";
			this.Text = "Вариант состояния счета";
		}
        

		public override Allabex.Core.MonoControls.ToolBar.ToolbarsManager ToolbarsManager
		{
			get { return this.utmMain; }
		}

		/// <summary>
		/// True when the second tab is active; this relies on InitializeComponent adding the
		/// grouping tab at index 1.
		/// </summary>
		private bool IsGroupedPage
		{
            get { return this.ultraTabControl1.ActiveTab == this.ultraTabControl1.Tabs[1]; }
		}

		/// <summary>
		/// Returns null: the view lists its items in grids, and GetActiveNode supplies the current
		/// item's link instead of a tree selection.
		/// </summary>
		public override MonoTree MainTree
		{
			get { return null; }
		}

		/// <summary>
		/// Throws InvalidCastException if OutcomeInfo is not an AccStateEditInfo or its Outcome is
		/// not a RelationalOutcome.
		/// </summary>
		private DataSet DataSource
		{
			get { return ((RelationalOutcome)((AccStateEditInfo)this.OutcomeInfo).Outcome).Data; }
		}

		#region IAccStateEditView Members

		/// <summary>
		/// Raised through FireAfterCheck2 when a subscriber is attached.
		/// </summary>
		public event ViewEventHandler<IAccStateEditView, AutomatAfterCheckEventArgs> AfterCheck2;
        /// <summary>
        /// Raised by the Save button handler; the listener performs the actual save.
        /// </summary>
        public event ViewEventHandler<IAccStateEditView, EventArgs> SaveCall;
        /// <summary>
        /// Raised from the context menu only while ultraGrid1 has focus.
        /// </summary>
        public event ViewEventHandler<IAccStateEditView, AutomatCtrlNodeAddedEventArgs> NodeAdded;

        #endregion
                
		/// <summary>
		/// Looks up the tree item behind the active grid row's LINK and enables each gated tool
		/// from it. A null node or no active row disables every tool; a null or unlisted gate code
		/// enables it. On the grouping tab UP, DOWN, ADD_ITEM and DEL_ITEM are all off. DEL_ITEM is
		/// also off for items whose column type is Regular.
		/// </summary>
		public override bool IsEnabledTool(INode<INavigationItem> node)
		{
			if (node == null) return false;

			string activeNode = GetActiveNode();
			if (string.IsNullOrEmpty(activeNode)) return false;

			INode<INavigationItem> item = DocumentTreeModel.GetNodeItem((DocumentTreeOutcomeInfo)OutcomeInfo, activeNode);
			AutomatCtrlItem currentItem = item == null ? null : (AutomatCtrlItem)item.Data;

			string gateCode = ((ToolbarNode)node.Data).GateCode;
			if (gateCode != null)
			{
				switch (gateCode)
				{
					case "UP": return !IsGroupedPage && item != null && item.HasPrevious;
					case "DOWN": return !IsGroupedPage && item != null && item.HasNext;
					case "ADD_ITEM": return !IsGroupedPage;
					case "DEL_ITEM": return !IsGroupedPage && currentItem != null && currentItem.ColumnType != AutomatCtrlItem.CtrlColumnType.Regular;
				}
			}

			return true;
		}

        /// <summary>
        /// Reads the LINK cell of the active row in the grid of the current tab, and returns null
        /// when that grid has no active row.
        /// </summary>
        public override string GetActiveNode() {
            if (IsGroupedPage) {
                if (ultraGrid2.ActiveRow == null) return null;
                return (ultraGrid2.ActiveRow.Cells["LINK"].Value).ToString(); 
            } else {
                if (ultraGrid1.ActiveRow == null) return null;
                return (ultraGrid1.ActiveRow.Cells["LINK"].Value).ToString();
            }           
        }

		/// <summary>
		/// Commits pending DataSet edits, then finds the row whose LINK equals the new node's link
		/// in ultraGrid1 and applies the per-row activation rule to it.
		/// </summary>
		public override void AddNode(string parentNodeId, INode<INavigationItem> nodeItem)
		{
			if (((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges) DataSource.AcceptChanges();

			MonoGridRow row = GridUtils.GetRowByLink(this.ultraGrid1, "LINK", ((ITreeItem)nodeItem.Data).Link);
			if (row != null)
			{
				CorrectActivationRule(this.ultraGrid1, row);
			}
		}

		/// <summary>
		/// Removal needs no grid work here; it only commits pending DataSet edits.
		/// </summary>
		public override void RemoveNode(string nodeId)
		{
			if (((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges) DataSource.AcceptChanges();
		}

		/// <summary>
		/// Same sequence as AddNode, but targets ultraGrid2 on the grouping tab.
		/// </summary>
		public void AddNode2(INode<INavigationItem> newItem)
		{
			if (((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges) DataSource.AcceptChanges();

			MonoGridRow row = GridUtils.GetRowByLink(ultraGrid2, "LINK", ((ITreeItem)newItem.Data).Link);
			if (row != null)
			{
				CorrectActivationRule(ultraGrid2, row);
			}
		}

		public void RemoveNode2(string nodeId)
		{
			if (((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges) DataSource.AcceptChanges();
		}

        /// <summary>
        /// Every node's Data must be an AutomatCtrlItem, or the cast throws InvalidCastException;
        /// the base node is returned as is.
        /// </summary>
        protected override MonoTreeNode CreateUltraTreeNode(INode<INavigationItem> item)
        {
            var treeNode = base.CreateUltraTreeNode(item);
            if (((AutomatCtrlItem)(item.Data)).ColumnType == AutomatCtrlItem.CtrlColumnType.Link) {
            }
            return treeNode;
        }
		
		/// <summary>
		/// Builds a two-column "menu" table from DataSet Tables[5], keeping only rows whose
		/// HOTKEYTEXT is non-empty. For example, a row with HOTKEYTEXT "" or DBNull is skipped,
		/// because DBNull.ToString() also yields an empty string.
		/// </summary>
		private DataView GetAutoCompleteData()
		{
            DataTable dataTable = new DataTable("menu");
			dataTable.Columns.Add("NAME");
			dataTable.Columns.Add("FULL_NAME");
            foreach (DataRow row in ((RelationalOutcome)((DocumentEditOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[5].Rows)
			{
				if (!string.IsNullOrEmpty(row["HOTKEYTEXT"].ToString()))
				{
					dataTable.Rows.Add(new object[] { row["HOTKEYTEXT"], row["FULL_NAME"] });
				}
			}
			return dataTable.DefaultView;
		}

		/// <summary>
		/// Runs base close handling first, then detaches this view's grid and menu handlers and
		/// disposes the context menu.
		/// </summary>
		protected override void OnFormViewClosed(object sender, MonoFormClosedEventArgs e)
		{
			base.OnFormViewClosed(sender, e);

			this.btnSave.Click -= new EventHandler(OnBtnSaveClick);
			m_сontextMenuView.CallItemClicked -= new ContextMenuViewEventHandler_ItemClicked<AccStateLeaf>(OnCallItemClicked);
			m_сontextMenuView.Dispose();

            this.ultraGrid1.AfterRowActivate -= new EventHandler(OnAfterRowActivate);
            this.ultraGrid2.AfterRowActivate -= new EventHandler(OnAfterRowActivate);

		}

		/// <summary>
		/// Persists both tab splitters' positions along with the base profile; LoadProfile restores
		/// them in the same order.
		/// </summary>
		protected override void SaveProfile()
		{
			base.SaveProfile();

			this.ksSplitter1.SaveProfile();
			this.ksSplitter2.SaveProfile();
		}

		protected override void LoadProfile()
		{
			base.LoadProfile();

			this.ksSplitter1.LoadProfile();
			this.ksSplitter2.LoadProfile();
		}

        

        /// <summary>
        /// Commits pending DataSet edits when the tab changes.
        /// </summary>
        private void OnTabIndexChanged(object sender, EventArgs e)
        {
            if (((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges) DataSource.AcceptChanges();
		}
      
		/// <summary>
		/// Uses OnPropertyChanged so each edit reaches the DataSet immediately. The title and
		/// expression editors on both tabs bind the same "prot" columns; each set is repositioned
		/// separately by OnAfterRowActivate.
		/// </summary>
		private void BindControls()
		{
			ControlUtils.BindData(uteName, "Text", DataSource, "head.name", DataSrcUpdateMode.OnPropertyChanged);
            ControlUtils.BindData(uceDictType, "Checked", DataSource, "head.dict_type", DataSrcUpdateMode.OnPropertyChanged);
			ControlUtils.BindData(this.uteColumn1, "Text", DataSource, "prot.title", DataSrcUpdateMode.OnPropertyChanged);
			ControlUtils.BindData(this.uteColumnExp1, "Text", DataSource, "prot.expression", DataSrcUpdateMode.OnPropertyChanged);

			ControlUtils.BindData(this.uteColumn2, "Text", DataSource, "prot.title", DataSrcUpdateMode.OnPropertyChanged);
			ControlUtils.BindData(this.uteColumnExp2, "Text", DataSource, "prot.expression", DataSrcUpdateMode.OnPropertyChanged);


			ControlUtils.BindData(this.kstbCorr, "Text", DataSource, "head.corr_cnt", DataSrcUpdateMode.OnPropertyChanged);
			ControlUtils.BindData(this.kstbAcc, "Text", DataSource, "head.acc_cnt", DataSrcUpdateMode.OnPropertyChanged);
			ControlUtils.BindData(this.kstbSumkind, "Text", DataSource, "head.sumkind_cnt", DataSrcUpdateMode.OnPropertyChanged);
		}

		/// <summary>
		/// Configures both grids; each call is skipped for a grid already bound to Tables[1].
		/// </summary>
		private void BindData()
		{
			BindData(ultraGrid1);
			BindData(ultraGrid2);
		}

		/// <summary>
		/// Returns early when the grid already shows Tables[1], so repeated RefreshView calls keep
		/// the column setup and bindings. Otherwise the grid is detached, reconfigured and rebound.
		/// Columns are then chosen by their upper-cased header caption.
		/// </summary>
		private void BindData(MonoGridControl ultraGrid)
		{
			if (ultraGrid.DataSource == DataSource.Tables[1])
			{
				return;
			}

			ultraGrid.DataSource = null;

			//配置表格
			GridUtils.ConfigureLite(ultraGrid);
			ultraGrid.DataSource = DataSource.Tables[1];

			int copyColumnsCount = 0;
			foreach (MonoGridColumn column in ultraGrid.Columns)
			{
				string columnKey = column.Header.Caption.ToUpper();

				// The same table carries both check columns: CHECKED shows only in ultraGrid1 and
				// GROUPED only in ultraGrid2, each as a 20-pixel check-box column with no caption.
				if (columnKey == "CHECKED" || columnKey == "GROUPED")
				{
					if ((ultraGrid == this.ultraGrid1 && columnKey == "GROUPED") || (ultraGrid == this.ultraGrid2 && columnKey == "CHECKED"))
					{
						column.Hidden = true;
						continue;
					}
					column.Header.Caption = "";
					column.Style = MonoGridColumnStyle.CheckBox;
					column.Width = 20;
					column.Hidden = false;
					copyColumnsCount++;
					continue;
				}
				else if (columnKey == "IMAGE_D")
				{
					column.Header.Caption = "";
					column.Width = 20;
					column.Hidden = false;
					copyColumnsCount++;
					continue;
				}
				else if (columnKey == "TITLE")
				{
					column.Header.Caption = "Имя";
					column.Hidden = false;
					column.CellActivation = MonoActivation.NoEdit;
					copyColumnsCount++;
					continue;
				}
				else if (columnKey == "SIZE1" || columnKey == "SIZE2")
				{
					if ((ultraGrid == this.ultraGrid1 && columnKey == "SIZE2") || (ultraGrid == this.ultraGrid2 && columnKey == "SIZE1"))
					{
						column.Hidden = true;
						continue;
					}
					column.Header.Caption = "Размер";
					column.Hidden = false;
					copyColumnsCount++;
					continue;
				}
				// Any column not matched above stays hidden.
				column.Hidden = true;
			} //foreach

			CorrectActivationRule(ultraGrid);

			// Removing the handler before adding it keeps exactly one subscription, even if the
			// grid is configured again.
			ultraGrid.AfterRowActivate -= this.OnAfterRowActivate;
			ultraGrid.AfterRowActivate += this.OnAfterRowActivate;

			BindControls();
		}

        private void CorrectActivationRule(MonoGridControl ultraGrid)
        {
            foreach (MonoGridRow row in ultraGrid.Rows)
            {
                CorrectActivationRule(ultraGrid, row);
            }
        }

        /// <summary>
        /// Skips grid rows with no underlying DataRow, and picks the size column that BindData
        /// leaves visible for this grid.
        /// </summary>
        private void CorrectActivationRule(MonoGridControl ultraGrid, MonoGridRow ultraGridRow)
        {
            DataRow currRow = GridUtils.GetDataRow(ultraGridRow);
            if (currRow == null) return;

            string colName = ultraGrid == ultraGrid1 ? "SIZE1" : "SIZE2";

            if (ultraGridRow.Cells.Exists(colName))
            {
            }
        }
		
		/// <summary>
		/// Grids are bound before the base refresh runs, so the base refresh sees bound grids.
		/// </summary>
		public override void RefreshView(IViewState viewState)
		{
			BindData();

			base.RefreshView(viewState);
		}
		
		/// <summary>
		/// Привязывает нажатия кнопки сохранения
		/// </summary>
		private void OnBtnSaveClick(object sender, EventArgs e)
		{
			if (SaveCall != null)
			{
				SaveCall(this, new EventArgs());
			}
        }
        
        /// <summary>
        /// Uses the active row's index within its DataTable as the binding position; for example,
        /// the third row moves the tab's editors to position 2. Only the first grid also switches
        /// the expression editor's state by the row's column type.
        /// </summary>
        private void OnAfterRowActivate(object sender, EventArgs e) {
            
            MonoGridControl grid = (MonoGridControl)sender;
            DataRow activeRow = GridUtils.GetDataRow(grid.ActiveRow);
            int position = activeRow.Table.Rows.IndexOf(activeRow);
            if (grid == ultraGrid1)
            {
                ControlUtils.ChangeBindingPosition(this.uteColumn1, position);
                ControlUtils.ChangeBindingPosition(this.uteColumnExp1, position);
                EnableControls(AutomatCtrlItem.GetColumnType(activeRow));
            }
            else {
                ControlUtils.ChangeBindingPosition(this.uteColumn2, position);
                ControlUtils.ChangeBindingPosition(this.uteColumnExp2, position);
            }
        }

		private void FireAfterCheck2(AutomatAfterCheckEventArgs args)
		{
			if (AfterCheck2 != null)
			{
				AfterCheck2(this, args);
			}
		}

		/// <summary>
		/// Regular disables the expression label and editor. Formula enables them but read-only
		/// with grey text (0x74 per channel). Link makes the editor editable with the default
		/// colour. Other values leave the controls unchanged.
		/// </summary>
		private void EnableControls(AutomatCtrlItem.CtrlColumnType type)
		{
			switch (type)
			{
				case AutomatCtrlItem.CtrlColumnType.Regular:
					this.lblColumnExp1.Enabled = false;
					this.uteColumnExp1.Enabled = false;
					this.uteColumnExp1.ForeColor = Color.Empty;
					break;
				case AutomatCtrlItem.CtrlColumnType.Formula:
					this.lblColumnExp1.Enabled = true;
					this.uteColumnExp1.Enabled = true;
					this.uteColumnExp1.ReadOnly = true;
					this.uteColumnExp1.ForeColor = Color.FromArgb(0x74, 0x74, 0x74);
					break;
				case AutomatCtrlItem.CtrlColumnType.Link:
					this.lblColumnExp1.Enabled = true;
					this.uteColumnExp1.Enabled = true;
					this.uteColumnExp1.ReadOnly = false;
					this.uteColumnExp1.ForeColor = Color.Empty;
					break;
			}
		}

		/// <summary>
		/// Событие - выбран пункт в контекстном меню
		/// </summary>
		private void OnCallItemClicked(object sender, ViewEventArgs<AccStateLeaf> e)
		{
            // The Parent checks also match a child control hosted inside an expression editor. A
            // disabled or read-only expression editor returns early, and nothing is raised for
            // either expression editor. Only ultraGrid1 focus copies the chosen leaf's fields into
            // NodeAdded.
            if (this.ActiveControl == null) return;
            if (this.ActiveControl == this.uteColumnExp1 || this.ActiveControl.Parent == this.uteColumnExp1)
            {
                if (!this.uteColumnExp1.Enabled || this.uteColumnExp1.ReadOnly) return;
                
            }
            else if (this.ActiveControl == this.uteColumnExp2 || this.ActiveControl.Parent == this.uteColumnExp2)
            {
                if (!this.uteColumnExp2.Enabled || this.uteColumnExp2.ReadOnly) return;
                
            }
            else if (this.ActiveControl == this.ultraGrid1)
            {
                if (this.NodeAdded != null)
                {
                    this.NodeAdded(this, new AutomatCtrlNodeAddedEventArgs(null)
                    {
                        Field = e.Data.Field,
                        FullName = e.Data.FullName,
                        HotKeyText = e.Data.HotKeyText,
                        Name = e.Data.Name,
                        Id = e.Data.Id
                    });
                }
            }
		}

		/// <summary>
		/// The Save button is enabled exactly while the outcome reports unsaved changes;
		/// UpdateOnDataChanged applies the same rule.
		/// </summary>
		public override void UpdateOnDataAccepted(object state)
		{
			base.UpdateOnDataAccepted(state);

			this.btnSave.Enabled = ((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges;
		}

		public override void UpdateOnDataChanged(object state)
		{
			base.UpdateOnDataChanged(state);

			this.btnSave.Enabled = ((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges;
		}

		/// <summary>
		/// Disposes the designer container before base disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. A name header sits on top, Save and Close buttons sit at the bottom,
		/// and Close returns DialogResult.Cancel. Between them is a two-tab control, and each tab
		/// pairs a grid on the left with title and expression editors on the right through a
		/// KSSplitter3. The settings tab is added first and the grouping tab second, which
		/// IsGroupedPage depends on. Empty toolbar dock areas on all four sides belong to utmMain.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			MonoTab ultraTab1 = new MonoTab();
			MonoTab ultraTab2 = new MonoTab();
			this.ultraTabPageControl1 = new MonoTabPageControl();
			this.ksPanel5 = new KSPanel();
			this.ksSplitter1 = new KSSplitter3();
			this.ksPanel21 = new KSPanel();
			this.ksPanel11 = new KSPanel();
			this.ksPanel13 = new KSPanel();
			this.ultraGroupBox2 = new MonoGroupBox();
			this.kstbSumkind = new KSTextBox2();
			this.kstbAcc = new KSTextBox2();
			this.kstbCorr = new KSTextBox2();
			this.ultraLabel9 = new MonoLabel();
			this.ultraLabel8 = new MonoLabel();
			this.ultraLabel3 = new MonoLabel();
			this.uceDictType = new MonoCheckEditor();
			this.uteColumnExp1 = new MonoTextEditor();
			this.ksPanel12 = new KSPanel();
			this.lblColumnExp1 = new MonoLabel();
			this.uteColumn1 = new MonoTextEditor();
			this.ultraLabel5 = new MonoLabel();
			this.ultraSplitter1 = new MonoSplitter();
			this.ksPanel20 = new KSPanel();
			this.ksPanel9 = new KSPanel();
			this.ultraGrid1 = new MonoGridControl();
			this.ksPanel8 = new KSPanel();
			this.ultraLabel4 = new MonoLabel();
			this.ultraTabPageControl2 = new MonoTabPageControl();
			this.ksPanel14 = new KSPanel();
			this.ksSplitter2 = new KSSplitter3();
			this.ksPanel19 = new KSPanel();
			this.uteColumnExp2 = new MonoTextEditor();
			this.lblColumnExp2 = new MonoLabel();
			this.uteColumn2 = new MonoTextEditor();
			this.ultraLabel7 = new MonoLabel();
			this.ultraSplitter2 = new MonoSplitter();
			this.ksPanel15 = new KSPanel();
			this.ksPanel16 = new KSPanel();
			this.ultraGrid2 = new MonoGridControl();
			this.ksPanel18 = new KSPanel();
			this.ultraLabel6 = new MonoLabel();
			this.ksPanel1 = new KSPanel();
			this.ksPanel2 = new KSPanel();
			this.ksPanel4 = new KSPanel();
			this.ultraTabControl1 = new MonoTabControl();
			this.ultraTabSharedControlsPage1 = new MonoTabSharedControlsPage();
			this.ksPanel3 = new KSPanel();
			this.uteName = new MonoTextEditor();
			this.ultraLabel1 = new MonoLabel();
			this.ksPanel17 = new KSPanel();
			this.btnClose = new MonoButton();
			this.btnSave = new MonoButton();
			this.utmMain = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
			this._AccStateVarView_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			this._AccStateVarView_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			this._AccStateVarView_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			this._AccStateVarView_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.ksPanel5);
			this.ultraTabPageControl1.Location = new Point(1, 23);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new Size(900, 534);
			// 
			// ksPanel5
			// 
			this.ksPanel5.AutoScroll = false;
			this.ksPanel5.Controls.Add(this.ksSplitter1);
			this.ksPanel5.Dock = MonoDockStyle.Fill;
			this.ksPanel5.Location = new Point(0, 0);
			this.ksPanel5.Name = "ksPanel5";
			this.ksPanel5.Size = new Size(900, 534);
			this.ksPanel5.TabIndex = 10;
			// 
			// ksSplitter1
			// 
			this.ksSplitter1.AllowEmpty = false;
			this.ksSplitter1.AltVisible = false;
			this.ksSplitter1.AutoScroll = false;
			this.ksSplitter1.BindingPropertyName = null;
			this.ksSplitter1.Controls.Add(this.ksPanel21);
			this.ksSplitter1.Controls.Add(this.ultraSplitter1);
			this.ksSplitter1.Controls.Add(this.ksPanel20);
			this.ksSplitter1.DictionaryEnabled = false;
			this.ksSplitter1.Dock = MonoDockStyle.Fill;
			this.ksSplitter1.IsBindable = false;
			this.ksSplitter1.KSControls = null;
			this.ksSplitter1.LabelControl = null;
			this.ksSplitter1.Location = new Point(0, 0);
			this.ksSplitter1.Name = "ksSplitter1";
			this.ksSplitter1.OutcomeInfo = null;
			this.ksSplitter1.Panel1 = this.ksPanel20;
			this.ksSplitter1.Panel2 = this.ksPanel21;
			this.ksSplitter1.ProfileEnabled = true;
			this.ksSplitter1.ProfileKey = null;
			this.ksSplitter1.ReadOnly = false;
			this.ksSplitter1.Schema = null;
			this.ksSplitter1.Size = new Size(900, 534);
			this.ksSplitter1.Splitter = this.ultraSplitter1;
			this.ksSplitter1.TabIndex = 8;
			// 
			// ksPanel21
			// 
			this.ksPanel21.AutoScroll = false;
			this.ksPanel21.Controls.Add(this.ksPanel11);
			this.ksPanel21.Controls.Add(this.ksPanel12);
			this.ksPanel21.Dock = MonoDockStyle.Fill;
			this.ksPanel21.Location = new Point(444, 0);
			this.ksPanel21.MinimumSize = new Size(280, 280);
			this.ksPanel21.Name = "ksPanel21";
			this.ksPanel21.Size = new Size(456, 534);
			this.ksPanel21.TabIndex = 1;
			// 
			// ksPanel11
			// 
			this.ksPanel11.AutoScroll = false;
			this.ksPanel11.Controls.Add(this.ksPanel13);
			this.ksPanel11.Controls.Add(this.uteColumnExp1);
			this.ksPanel11.Dock = MonoDockStyle.Fill;
			this.ksPanel11.Location = new Point(0, 72);
			this.ksPanel11.Name = "ksPanel11";
			this.ksPanel11.Padding = new MonoPadding(6, 0, 8, 4);
			this.ksPanel11.Size = new Size(456, 462);
			this.ksPanel11.TabIndex = 3;
			// 
			// ksPanel13
			// 
			this.ksPanel13.AutoScroll = false;
			this.ksPanel13.Controls.Add(this.ultraGroupBox2);
			this.ksPanel13.Controls.Add(this.uceDictType);
			this.ksPanel13.Dock = MonoDockStyle.Bottom;
			this.ksPanel13.Location = new Point(6, 305);
			this.ksPanel13.Name = "ksPanel13";
			this.ksPanel13.Size = new Size(442, 153);
			this.ksPanel13.TabIndex = 15;
			// 
			// ultraGroupBox2
			// 
			this.ultraGroupBox2.Controls.Add(this.kstbSumkind);
			this.ultraGroupBox2.Controls.Add(this.kstbAcc);
			this.ultraGroupBox2.Controls.Add(this.kstbCorr);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel9);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel8);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel3);
			this.ultraGroupBox2.Dock = MonoDockStyle.Bottom;
			this.ultraGroupBox2.Location = new Point(0, 45);
			this.ultraGroupBox2.Name = "ultraGroupBox2";
			this.ultraGroupBox2.Size = new Size(442, 108);
			this.ultraGroupBox2.TabIndex = 12;
			this.ultraGroupBox2.Text = "Используемые отборы";
			// 
			// kstbSumkind
			// 
			this.kstbSumkind.AllowEmpty = false;
			this.kstbSumkind.AltVisible = false;
			this.kstbSumkind.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.kstbSumkind.DictionaryEnabled = false;
			this.kstbSumkind.DictionaryName = null;
			this.kstbSumkind.DisableChangeBackColor = false;
			this.kstbSumkind.DoNotShowSelectForm = false;
			this.kstbSumkind.KSControls = null;
			this.kstbSumkind.LabelControl = null;
			this.kstbSumkind.Location = new Point(153, 78);
			this.kstbSumkind.Name = "kstbSumkind";
			this.kstbSumkind.OutcomeInfo = null;
			this.kstbSumkind.ProfileKey = null;
			this.kstbSumkind.SaveTextInProfile = false;
			this.kstbSumkind.Schema = null;
			this.kstbSumkind.Size = new Size(283, 21);
			this.kstbSumkind.TabIndex = 16;
			this.kstbSumkind.VisibleFields = null;
			// 
			// kstbAcc
			// 
			this.kstbAcc.AllowEmpty = false;
			this.kstbAcc.AltVisible = false;
			this.kstbAcc.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.kstbAcc.DictionaryEnabled = false;
			this.kstbAcc.DictionaryName = null;
			this.kstbAcc.DisableChangeBackColor = false;
			this.kstbAcc.DoNotShowSelectForm = false;
			this.kstbAcc.KSControls = null;
			this.kstbAcc.LabelControl = null;
			this.kstbAcc.Location = new Point(153, 51);
			this.kstbAcc.Name = "kstbAcc";
			this.kstbAcc.OutcomeInfo = null;
			this.kstbAcc.ProfileKey = null;
			this.kstbAcc.SaveTextInProfile = false;
			this.kstbAcc.Schema = null;
			this.kstbAcc.Size = new Size(283, 21);
			this.kstbAcc.TabIndex = 15;
			this.kstbAcc.VisibleFields = null;
			// 
			// kstbCorr
			// 
			this.kstbCorr.AllowEmpty = false;
			this.kstbCorr.AltVisible = false;
			this.kstbCorr.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.kstbCorr.DictionaryEnabled = false;
			this.kstbCorr.DictionaryName = null;
			this.kstbCorr.DisableChangeBackColor = false;
			this.kstbCorr.DoNotShowSelectForm = false;
			this.kstbCorr.KSControls = null;
			this.kstbCorr.LabelControl = null;
			this.kstbCorr.Location = new Point(153, 24);
			this.kstbCorr.Name = "kstbCorr";
			this.kstbCorr.OutcomeInfo = null;
			this.kstbCorr.ProfileKey = null;
			this.kstbCorr.SaveTextInProfile = false;
			this.kstbCorr.Schema = null;
			this.kstbCorr.Size = new Size(283, 21);
			this.kstbCorr.TabIndex = 14;
			this.kstbCorr.VisibleFields = null;
			// 
			// ultraLabel9
			// 
			this.ultraLabel9.BackColor = Color.Transparent;
			this.ultraLabel9.AutoSize = true;
			this.ultraLabel9.Location = new Point(6, 82);
			this.ultraLabel9.Name = "ultraLabel9";
			this.ultraLabel9.Size = new Size(81, 14);
			this.ultraLabel9.TabIndex = 13;
			this.ultraLabel9.Text = "Виды средств:";
			// 
			// ultraLabel8
			// 
			this.ultraLabel8.BackColor = Color.Transparent;
			this.ultraLabel8.AutoSize = true;
			this.ultraLabel8.Location = new Point(6, 55);
			this.ultraLabel8.Name = "ultraLabel8";
			this.ultraLabel8.Size = new Size(74, 14);
			this.ultraLabel8.TabIndex = 12;
			this.ultraLabel8.Text = "Типы счетов:";
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.BackColor = Color.Transparent;
			this.ultraLabel3.AutoSize = true;
			this.ultraLabel3.Location = new Point(6, 28);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new Size(130, 14);
			this.ultraLabel3.TabIndex = 11;
			this.ultraLabel3.Text = "Типы корреспондентов:";
			// 
			// uceDictType
			// 
			this.uceDictType.AutoSize = true;
			this.uceDictType.Location = new Point(6, 12);
			this.uceDictType.Name = "uceDictType";
			this.uceDictType.Size = new Size(274, 17);
			this.uceDictType.TabIndex = 0;
			this.uceDictType.Text = "Использовать расширенный справочник счетов";
			// 
			// uteColumnExp1
			// 
			this.uteColumnExp1.Dock = MonoDockStyle.Fill;
			this.uteColumnExp1.Location = new Point(6, 0);
			this.uteColumnExp1.Multiline = true;
			this.uteColumnExp1.Name = "uteColumnExp1";
			this.uteColumnExp1.Size = new Size(442, 458);
			this.uteColumnExp1.TabIndex = 14;
			// 
			// ksPanel12
			// 
			this.ksPanel12.AutoScroll = false;
			this.ksPanel12.Controls.Add(this.lblColumnExp1);
			this.ksPanel12.Controls.Add(this.uteColumn1);
			this.ksPanel12.Controls.Add(this.ultraLabel5);
			this.ksPanel12.Dock = MonoDockStyle.Top;
			this.ksPanel12.Location = new Point(0, 0);
			this.ksPanel12.Name = "ksPanel12";
			this.ksPanel12.Size = new Size(456, 72);
			this.ksPanel12.TabIndex = 2;
			// 
			// lblColumnExp1
			// 
			this.lblColumnExp1.BackColor = Color.Transparent;
			this.lblColumnExp1.AutoSize = true;
			this.lblColumnExp1.Location = new Point(6, 54);
			this.lblColumnExp1.Name = "lblColumnExp1";
			this.lblColumnExp1.Size = new Size(147, 14);
			this.lblColumnExp1.TabIndex = 16;
			this.lblColumnExp1.Text = "Формула расчета колонки:";
			// 
			// uteColumn1
			// 
			this.uteColumn1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.uteColumn1.Location = new Point(6, 24);
			this.uteColumn1.Name = "uteColumn1";
			this.uteColumn1.Size = new Size(469, 21);
			this.uteColumn1.TabIndex = 15;
			// 
			// ultraLabel5
			// 
			this.ultraLabel5.BackColor = Color.Transparent;
			this.ultraLabel5.AutoSize = true;
			this.ultraLabel5.Location = new Point(6, 7);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new Size(108, 14);
			this.ultraLabel5.TabIndex = 14;
			this.ultraLabel5.Text = "Заголовок колонки:";
			// 
			// ultraSplitter1
			// 
			this.ultraSplitter1.Location = new Point(438, 0);
			this.ultraSplitter1.Name = "ultraSplitter1";
			this.ultraSplitter1.Size = new Size(6, 534);
			this.ultraSplitter1.TabIndex = 2;
			// 
			// ksPanel20
			// 
			this.ksPanel20.AutoScroll = false;
			this.ksPanel20.Controls.Add(this.ksPanel9);
			this.ksPanel20.Controls.Add(this.ksPanel8);
			this.ksPanel20.Dock = MonoDockStyle.Left;
			this.ksPanel20.Location = new Point(0, 0);
			this.ksPanel20.MinimumSize = new Size(100, 100);
			this.ksPanel20.Name = "ksPanel20";
			this.ksPanel20.Size = new Size(438, 534);
			this.ksPanel20.TabIndex = 0;
			// 
			// ksPanel9
			// 
			this.ksPanel9.AutoScroll = false;
			this.ksPanel9.Controls.Add(this.ultraGrid1);
			this.ksPanel9.Dock = MonoDockStyle.Fill;
			this.ksPanel9.Location = new Point(0, 24);
			this.ksPanel9.Name = "ksPanel9";
			this.ksPanel9.Padding = new MonoPadding(8, 0, 2, 4);
			this.ksPanel9.Size = new Size(438, 510);
			this.ksPanel9.TabIndex = 3;
			// 
			// ultraGrid1
			// 
			this.ultraGrid1.Dock = MonoDockStyle.Fill;
			this.ultraGrid1.Location = new Point(8, 0);
			this.ultraGrid1.Name = "ultraGrid1";
			this.ultraGrid1.Size = new Size(428, 506);
			this.ultraGrid1.TabIndex = 6;
			this.ultraGrid1.Text = "ultraGrid1";
			// 
			// ksPanel8
			// 
			this.ksPanel8.AutoScroll = false;
			this.ksPanel8.Controls.Add(this.ultraLabel4);
			this.ksPanel8.Dock = MonoDockStyle.Top;
			this.ksPanel8.Location = new Point(0, 0);
			this.ksPanel8.Name = "ksPanel8";
			this.ksPanel8.Size = new Size(438, 24);
			this.ksPanel8.TabIndex = 2;
			// 
			// ultraLabel4
			// 
			this.ultraLabel4.BackColor = Color.Transparent;
			this.ultraLabel4.AutoSize = true;
			this.ultraLabel4.Location = new Point(11, 5);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new Size(187, 14);
			this.ultraLabel4.TabIndex = 13;
			this.ultraLabel4.Text = "Перечень отображаемых колонок:";
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.Add(this.ksPanel14);
			this.ultraTabPageControl2.Location = new Point(-10000, -10000);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new Size(900, 534);
			// 
			// ksPanel14
			// 
			this.ksPanel14.AutoScroll = false;
			this.ksPanel14.Controls.Add(this.ksSplitter2);
			this.ksPanel14.Dock = MonoDockStyle.Fill;
			this.ksPanel14.Location = new Point(0, 0);
			this.ksPanel14.Name = "ksPanel14";
			this.ksPanel14.Size = new Size(900, 534);
			this.ksPanel14.TabIndex = 2;
			// 
			// ksSplitter2
			// 
			this.ksSplitter2.AllowEmpty = false;
			this.ksSplitter2.AltVisible = false;
			this.ksSplitter2.AutoScroll = false;
			this.ksSplitter2.BindingPropertyName = null;
			this.ksSplitter2.Controls.Add(this.ksPanel19);
			this.ksSplitter2.Controls.Add(this.ultraSplitter2);
			this.ksSplitter2.Controls.Add(this.ksPanel15);
			this.ksSplitter2.DictionaryEnabled = false;
			this.ksSplitter2.Dock = MonoDockStyle.Fill;
			this.ksSplitter2.IsBindable = false;
			this.ksSplitter2.KSControls = null;
			this.ksSplitter2.LabelControl = null;
			this.ksSplitter2.Location = new Point(0, 0);
			this.ksSplitter2.Name = "ksSplitter2";
			this.ksSplitter2.OutcomeInfo = null;
			this.ksSplitter2.Panel1 = this.ksPanel15;
			this.ksSplitter2.Panel2 = this.ksPanel19;
			this.ksSplitter2.ProfileEnabled = true;
			this.ksSplitter2.ProfileKey = null;
			this.ksSplitter2.ReadOnly = false;
			this.ksSplitter2.Schema = null;
			this.ksSplitter2.Size = new Size(900, 534);
			this.ksSplitter2.Splitter = this.ultraSplitter2;
			this.ksSplitter2.TabIndex = 7;
			// 
			// ksPanel19
			// 
			this.ksPanel19.AutoScroll = false;
			this.ksPanel19.Controls.Add(this.uteColumnExp2);
			this.ksPanel19.Controls.Add(this.lblColumnExp2);
			this.ksPanel19.Controls.Add(this.uteColumn2);
			this.ksPanel19.Controls.Add(this.ultraLabel7);
			this.ksPanel19.Dock = MonoDockStyle.Fill;
			this.ksPanel19.Location = new Point(449, 0);
			this.ksPanel19.Name = "ksPanel19";
			this.ksPanel19.Size = new Size(451, 534);
			this.ksPanel19.TabIndex = 4;
			// 
			// uteColumnExp2
			// 
			this.uteColumnExp2.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.uteColumnExp2.Location = new Point(6, 72);
			this.uteColumnExp2.Multiline = true;
			this.uteColumnExp2.Name = "uteColumnExp2";
			this.uteColumnExp2.ReadOnly = true;
			this.uteColumnExp2.Size = new Size(436, 459);
			this.uteColumnExp2.TabIndex = 18;
			// 
			// lblColumnExp2
			// 
			this.lblColumnExp2.BackColor = Color.Transparent;
			this.lblColumnExp2.AutoSize = true;
			this.lblColumnExp2.Location = new Point(6, 54);
			this.lblColumnExp2.Name = "lblColumnExp2";
			this.lblColumnExp2.Size = new Size(147, 14);
			this.lblColumnExp2.TabIndex = 17;
			this.lblColumnExp2.Text = "Формула расчета колонки:";
			// 
			// uteColumn2
			// 
			this.uteColumn2.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.uteColumn2.Location = new Point(6, 24);
			this.uteColumn2.Name = "uteColumn2";
			this.uteColumn2.ReadOnly = true;
			this.uteColumn2.Size = new Size(436, 21);
			this.uteColumn2.TabIndex = 16;
			// 
			// ultraLabel7
			// 
			this.ultraLabel7.BackColor = Color.Transparent;
			this.ultraLabel7.AutoSize = true;
			this.ultraLabel7.Location = new Point(6, 7);
			this.ultraLabel7.Name = "ultraLabel7";
			this.ultraLabel7.Size = new Size(108, 14);
			this.ultraLabel7.TabIndex = 15;
			this.ultraLabel7.Text = "Заголовок колонки:";
			// 
			// ultraSplitter2
			// 
			this.ultraSplitter2.Location = new Point(443, 0);
			this.ultraSplitter2.Name = "ultraSplitter2";
			this.ultraSplitter2.Size = new Size(6, 534);
			this.ultraSplitter2.TabIndex = 3;
			// 
			// ksPanel15
			// 
			this.ksPanel15.AutoScroll = false;
			this.ksPanel15.Controls.Add(this.ksPanel16);
			this.ksPanel15.Controls.Add(this.ksPanel18);
			this.ksPanel15.Dock = MonoDockStyle.Left;
			this.ksPanel15.Location = new Point(0, 0);
			this.ksPanel15.Name = "ksPanel15";
			this.ksPanel15.Size = new Size(443, 534);
			this.ksPanel15.TabIndex = 2;
			// 
			// ksPanel16
			// 
			this.ksPanel16.AutoScroll = false;
			this.ksPanel16.Controls.Add(this.ultraGrid2);
			this.ksPanel16.Dock = MonoDockStyle.Fill;
			this.ksPanel16.Location = new Point(0, 24);
			this.ksPanel16.Name = "ksPanel16";
			this.ksPanel16.Padding = new MonoPadding(8, 0, 2, 4);
			this.ksPanel16.Size = new Size(443, 510);
			this.ksPanel16.TabIndex = 1;
			// 
			// ultraGrid2
			// 
			this.ultraGrid2.Dock = MonoDockStyle.Fill;
			this.ultraGrid2.Location = new Point(8, 0);
			this.ultraGrid2.Name = "ultraGrid2";
			this.ultraGrid2.Size = new Size(433, 506);
			this.ultraGrid2.TabIndex = 7;
			this.ultraGrid2.Text = "ultraGrid2";
			// 
			// ksPanel18
			// 
			this.ksPanel18.AutoScroll = false;
			this.ksPanel18.Controls.Add(this.ultraLabel6);
			this.ksPanel18.Dock = MonoDockStyle.Top;
			this.ksPanel18.Location = new Point(0, 0);
			this.ksPanel18.Name = "ksPanel18";
			this.ksPanel18.Size = new Size(443, 24);
			this.ksPanel18.TabIndex = 0;
			// 
			// ultraLabel6
			// 
			this.ultraLabel6.BackColor = Color.Transparent;
			this.ultraLabel6.AutoSize = true;
			this.ultraLabel6.Location = new Point(11, 6);
			this.ultraLabel6.Name = "ultraLabel6";
			this.ultraLabel6.Size = new Size(196, 14);
			this.ultraLabel6.TabIndex = 13;
			this.ultraLabel6.Text = "Перечень колонок для группировки:";
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.ksPanel2);
			this.ksPanel1.Dock = MonoDockStyle.Fill;
			this.ksPanel1.Location = new Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new Size(904, 642);
			this.ksPanel1.TabIndex = 0;
			// 
			// ksPanel2
			// 
			this.ksPanel2.AutoScroll = false;
			this.ksPanel2.Controls.Add(this.ksPanel4);
			this.ksPanel2.Controls.Add(this.ksPanel3);
			this.ksPanel2.Controls.Add(this.ksPanel17);
			this.ksPanel2.Dock = MonoDockStyle.Fill;
			this.ksPanel2.Location = new Point(0, 0);
			this.ksPanel2.Name = "ksPanel2";
			this.ksPanel2.Size = new Size(904, 642);
			this.ksPanel2.TabIndex = 1;
			// 
			// ksPanel4
			// 
			this.ksPanel4.AutoScroll = false;
			this.ksPanel4.Controls.Add(this.ultraTabControl1);
			this.ksPanel4.Dock = MonoDockStyle.Fill;
			this.ksPanel4.Location = new Point(0, 45);
			this.ksPanel4.Name = "ksPanel4";
			this.ksPanel4.Size = new Size(904, 560);
			this.ksPanel4.TabIndex = 2;
			// 
			// ultraTabControl1
			// 
			this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
			this.ultraTabControl1.Dock = MonoDockStyle.Fill;
			this.ultraTabControl1.Location = new Point(0, 0);
			this.ultraTabControl1.Name = "ultraTabControl1";
			this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.ultraTabControl1.Size = new Size(904, 560);
			this.ultraTabControl1.TabIndex = 2;
			ultraTab1.TabPage = this.ultraTabPageControl1;
			ultraTab1.Text = "Настройка варианта расчета";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			ultraTab2.Text = "Дополнительная группировка";
			this.ultraTabControl1.Tabs.AddRange(new MonoTab[] { ultraTab1, ultraTab2 });
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new Size(900, 534);
			// 
			// ksPanel3
			// 
			this.ksPanel3.AutoScroll = false;
			this.ksPanel3.Controls.Add(this.uteName);
			this.ksPanel3.Controls.Add(this.ultraLabel1);
			this.ksPanel3.Dock = MonoDockStyle.Top;
			this.ksPanel3.Location = new Point(0, 0);
			this.ksPanel3.Name = "ksPanel3";
			this.ksPanel3.Size = new Size(904, 45);
			this.ksPanel3.TabIndex = 1;
			// 
			// uteName
			// 
			this.uteName.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.uteName.Location = new Point(114, 12);
			this.uteName.Name = "uteName";
			this.uteName.Size = new Size(779, 21);
			this.uteName.TabIndex = 11;
			this.uteName.Text = "Новый вариант расчета состояния счета";
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.BackColor = Color.Transparent;
			this.ultraLabel1.AutoSize = true;
			this.ultraLabel1.Location = new Point(13, 16);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new Size(86, 14);
			this.ultraLabel1.TabIndex = 10;
			this.ultraLabel1.Text = "Наименование:";
			// 
			// ksPanel17
			// 
			this.ksPanel17.AutoScroll = false;
			this.ksPanel17.Controls.Add(this.btnClose);
			this.ksPanel17.Controls.Add(this.btnSave);
			this.ksPanel17.Dock = MonoDockStyle.Bottom;
			this.ksPanel17.Location = new Point(0, 605);
			this.ksPanel17.Name = "ksPanel17";
			this.ksPanel17.Size = new Size(904, 37);
			this.ksPanel17.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			this.btnClose.DialogResult = MonoDialogResult.Cancel;
			this.btnClose.Location = new Point(819, 5);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(75, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Закрыть";
			// 
			// btnSave
			// 
			this.btnSave.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			this.btnSave.Location = new Point(738, 5);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(75, 23);
			this.btnSave.TabIndex = 0;
			this.btnSave.Text = "Сохранить";
			// 
			// _AccStateVarView_Toolbars_Dock_Area_Left
			// 
			this._AccStateVarView_Toolbars_Dock_Area_Left.BackColor = SystemColors.Control;
			this._AccStateVarView_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			this._AccStateVarView_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
			this._AccStateVarView_Toolbars_Dock_Area_Left.Location = new Point(0, 0);
			this._AccStateVarView_Toolbars_Dock_Area_Left.Name = "_AccStateVarView_Toolbars_Dock_Area_Left";
			this._AccStateVarView_Toolbars_Dock_Area_Left.Size = new Size(0, 642);
			this._AccStateVarView_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmMain;
			// 
			// _AccStateVarView_Toolbars_Dock_Area_Right
			// 
			this._AccStateVarView_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			this._AccStateVarView_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
			this._AccStateVarView_Toolbars_Dock_Area_Right.Location = new Point(904, 0);
			this._AccStateVarView_Toolbars_Dock_Area_Right.Name = "_AccStateVarView_Toolbars_Dock_Area_Right";
			this._AccStateVarView_Toolbars_Dock_Area_Right.Size = new Size(0, 642);
			this._AccStateVarView_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmMain;
			// 
			// _AccStateVarView_Toolbars_Dock_Area_Top
			// 
			this._AccStateVarView_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			this._AccStateVarView_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
			this._AccStateVarView_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
			this._AccStateVarView_Toolbars_Dock_Area_Top.Name = "_AccStateVarView_Toolbars_Dock_Area_Top";
			this._AccStateVarView_Toolbars_Dock_Area_Top.Size = new Size(904, 0);
			this._AccStateVarView_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmMain;
			// 
			// _AccStateVarView_Toolbars_Dock_Area_Bottom
			// 
			this._AccStateVarView_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			this._AccStateVarView_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
			this._AccStateVarView_Toolbars_Dock_Area_Bottom.Location = new Point(0, 642);
			this._AccStateVarView_Toolbars_Dock_Area_Bottom.Name = "_AccStateVarView_Toolbars_Dock_Area_Bottom";
			this._AccStateVarView_Toolbars_Dock_Area_Bottom.Size = new Size(904, 0);
			this._AccStateVarView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmMain;
			// 
			// AccStateEditView
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Size = new Size(904, 642);
			this.Controls.Add(this.ksPanel1);
			this.Controls.Add(this._AccStateVarView_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._AccStateVarView_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._AccStateVarView_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._AccStateVarView_Toolbars_Dock_Area_Top);
			this.MinimumSize = new Size(640, 480);
			this.Name = "AccStateEditView";
			this.Text = "AccStateEditView";
		}
	}
}
