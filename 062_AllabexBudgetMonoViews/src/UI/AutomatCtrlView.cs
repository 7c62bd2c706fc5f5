/*
 * Edits one automated-control record in a two-tab form. The first tab shows name, message, mode
 * and formula fields bound to the "head" table of the outcome's data set, next to a checkable
 * tree. The second tab shows a protocol tree whose active node chooses which "prot" row the column
 * title and column expression editors show. The view changes no data itself: it turns tree checks,
 * label edits, save clicks, tab switches and context-menu picks into events. Callers push changes
 * back through RefreshView, UpdateProtocolPage and the UpdateOnData methods. Handlers are attached
 * in OnHandleCreated and OnLoad and detached in OnClosed, and most members cast the shared
 * OutcomeInfo to AutomatCtrlInfo or one of its base outcome types.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Items;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Objects;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Meta.MonoViews;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Events;
#pragma warning disable 67

#endregion

namespace Allabex.Budget.MonoViews.UI
{




public class AutomatCtrlView : DocumentTreeView, IAutomatCtrlView
{

	#region Fields

	/// <summary>
	/// Chooses the tree by the active tab, so inherited toolbar and tree logic, including
	/// IsEnabledTool here, always acts on the tree the user can see.
	/// </summary>
	public override MonoTree MainTree
	{
		get { return IsProtocolPage ? _mainTree2 : _mainTree1; }
	}

	public override Allabex.Core.MonoControls.ToolBar.ToolbarsManager ToolbarsManager
	{
		get { return utmMain; }
	}

	/// <summary>
	/// True only while the tab at index 1 is active; InitializeComponent adds the protocol tab
	/// second, so reordering Tabs.AddRange changes what this reports.
	/// </summary>
	private bool IsProtocolPage
	{
		get { return ultraTabControl1.ActiveTab == ultraTabControl1.Tabs[1]; }
	}

	private DataSet DataSource
	{
		// Each cast in the chain throws InvalidCastException if OutcomeInfo is not an
		// AutomatCtrlInfo whose Outcome is a RelationalOutcome; every binding in BindData reads
		// through this property.
		get { return ((RelationalOutcome)((Allabex.Meta.Views.Objects.DocumentEditOutcomeInfo)(AutomatCtrlInfo)OutcomeInfo).Outcome).Data; }
	}

	#endregion

	#region IAutomatCtrlView - AfterCheck1

	public event ViewEventHandler<IAutomatCtrlView, AutomatAfterCheckEventArgs> AfterCheck1;

	#endregion

	#region IAutomatCtrlView - AfterCheck2

	public event ViewEventHandler<IAutomatCtrlView, AutomatAfterCheckEventArgs> AfterCheck2;

	#endregion

	#region IAutomatCtrlView - SaveCall

	public event ViewEventHandler<IAutomatCtrlView, System.EventArgs> SaveCall;

	#endregion

	#region IAutomatCtrlView - TabChanged

	public event ViewEventHandler<IAutomatCtrlView, System.EventArgs> TabChanged;

	#endregion

	#region IAutomatCtrlView - NodeTextChanged

	public event ViewEventHandler<IAutomatCtrlView, AutomatNodeTextChangedEventArgs> NodeTextChanged;

	#endregion

	#region IAutomatCtrlView - NodeAdded

	public event ViewEventHandler<IAutomatCtrlView, AutomatCtrlNodeAddedEventArgs> NodeAdded;

	#endregion

	/// <summary>
	/// One context menu shared by the formula editor, the column expression editor and the protocol
	/// tree; OnCallItemClicked uses ActiveControl to tell which one the click belongs to.
	/// </summary>
	private readonly ContextMenuViewAccState m_сontextMenuView = new ContextMenuViewAccState();
	private AutoCompleteManager              m_autoCompleteManager = new AutoCompleteManager();
	/// <summary>
	/// Holds a node's text from before a label edit, so the edit handler can skip raising an event
	/// when the text did not change.
	/// </summary>
	private string m_label;

	/// <summary>
	/// Scaling and the platform font are applied after InitializeComponent because they work on the
	/// controls it creates.
	/// </summary>
	public AutomatCtrlView()
	{
		AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.None;
		InitializeComponent();
		FormUtils.ScaleForm(this);
		FormUtils.SetPlatformSpecificFont(this);

		Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("property");
		Name = "AutomatCtrl";
	}

	/// <summary>
	/// Tree handlers are attached once the handle exists and removed in OnClosed; the save, tab and
	/// menu handlers are attached in OnLoad instead.
	/// </summary>
	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);
		_mainTree1.AfterCheck += OnMainTree1AfterCheck;
		_mainTree2.AfterCheck += OnMainTree2AfterCheck;
		_mainTree1.NodeActivated += OnMainTree1AfterActivate;
		_mainTree2.NodeActivated += OnMainTree2AfterActivate;
	}

	/// <summary>
	/// Clears and rebuilds the protocol tree from ProtocolTreeOutcome.Tree. EndUpdate sits in
	/// finally so tree painting resumes even if the build throws. The active node is reselected
	/// afterwards so it stays highlighted.
	/// </summary>
	public void UpdateProtocolPage(bool check)
	{
		_mainTree2.BeginUpdate();
		try
		{
			_mainTree2.Nodes.Clear();
			TreeBuilder.Build(_mainTree2, ((AutomatCtrlInfo)OutcomeInfo).ProtocolTreeOutcome.Tree, false, check, null,
							  CreateUltraTreeNode);
		}
		finally
		{
			_mainTree2.EndUpdate();
		}
		if (_mainTree2.ActiveNode != null)
			_mainTree2.ActiveNode.Selected = true;
	}

	/// <summary>
	/// Node additions and removals always go to the protocol tree, whichever tab is active.
	/// </summary>
	public override void AddNode(string parentNodeId, INode<INavigationItem> nodeItem)
	{
		AddNode(_mainTree2, parentNodeId, nodeItem);
	}

	public override void RemoveNode(string nodeId)
	{
		base.RemoveNode(_mainTree2, nodeId);
	}

	protected override MonoTreeNode CreateUltraTreeNode(INode<INavigationItem> item)
	{
		MonoTreeNode node = base.CreateUltraTreeNode(item);
		return node;
	}

	/// <summary>
	/// Decides whether a toolbar tool is enabled from its gate code. UP and DOWN require the active
	/// node to have a previous or next sibling. ADD_ITEM requires the protocol tab. DEL_ITEM also
	/// requires an active item whose Object is null or empty; for example, on the protocol tab an
	/// item with Object "" gives true and one with a non-empty Object gives false. Unknown codes
	/// give true. node.Data must be a ToolbarNode or the cast throws.
	/// </summary>
	public override bool IsEnabledTool(INode<INavigationItem> node)
	{
		if (node == null)
			return false;

		var		  treeNode = MainTree.ActiveNode;
		// With no active node the null-conditionals make navNode and item null, so DEL_ITEM is
		// false and UP/DOWN are decided by the null treeNode check.
		INode<INavigationItem> navNode  = (INode<INavigationItem>) MainTree.ActiveNode?.Tag;
		AutomatCtrlItem		   item	    = (AutomatCtrlItem)navNode?.Data;

		string gateCode = ((ToolbarNode)node.Data).GateCode;

		switch (gateCode)
		{
			case "UP":
				return treeNode != null ? treeNode.HasSibling(MonoTreeNode.NodePosition.Previous) : false;

			case "DOWN":
				return treeNode != null ? treeNode.HasSibling(MonoTreeNode.NodePosition.Next) : false;

			case "ADD_ITEM":
				return IsProtocolPage;

			case "DEL_ITEM":
				return IsProtocolPage && item != null ? string.IsNullOrEmpty(item.Object) : false;

			default:
				return true;
		}
	}

	/// <summary>
	/// Trees are configured before being built, and BuildUltraTree fills both trees, so the
	/// protocol tree's active node exists before EnableControls reads it. Handlers, the context
	/// menu and autocomplete are set up after that.
	/// </summary>
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);

		TreeUtils.Configure(_mainTree1, false);
		TreeUtils.Configure(_mainTree2, false);

		BuildUltraTree(true);

		if (_mainTree2.ActiveNode != null)
			EnableControls((AutomatCtrlItem)((INode<INavigationItem>)_mainTree2.ActiveNode.Tag).Data);

		btnSave.Click += OnBtnSaveClick;

		ultraTabControl1.ActiveTabChanged += OnTabIndexChanged;

		m_сontextMenuView.Build(((AutomatCtrlInfo)OutcomeInfo).MenuTree, null);

		uteFormula.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
		uteColumnExp.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
		_mainTree2.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
		m_сontextMenuView.CallItemClicked += OnCallItemClicked;

		// Each call to GetAutoCompleteData builds a separate DataView, so the two editors do not
		// share one view.
		m_autoCompleteManager.InitializeAutoComplete(uteColumnExp, GetAutoCompleteData(), "name");
		m_autoCompleteManager.InitializeAutoComplete(uteFormula, GetAutoCompleteData(), "name");
	}

	/// <summary>
	/// Copies every row of data-set table 4 with a non-empty HOTKEYTEXT into a new two-column
	/// table, with HOTKEYTEXT stored in NAME, the column autocomplete matches on. A DBNull
	/// HOTKEYTEXT turns into an empty string through ToString, so that row is skipped like one
	/// holding "".
	/// </summary>
	private DataView GetAutoCompleteData()
	{
		DataTable dt = new DataTable("menu");
		dt.Columns.Add("NAME");
		dt.Columns.Add("FULL_NAME");
		foreach (DataRow row in ((RelationalOutcome)((Allabex.Meta.Views.Objects.DocumentEditOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[4].Rows)
		{
			if (!string.IsNullOrEmpty(row["HOTKEYTEXT"].ToString()))
			{
				dt.Rows.Add(new object[] {row["HOTKEYTEXT"], row["FULL_NAME"]});
			}
		}
		return dt.DefaultView;
	}
	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
	}

	/// <summary>
	/// Removes the handlers attached in OnLoad and OnHandleCreated and disposes the shared context
	/// menu. Its components were already assigned to the editors and tree, so they still reference
	/// it after disposal.
	/// </summary>
	protected override void OnClosed(EventArgs e)
	{
		base.OnClosed(e);

		btnSave.Click -= OnBtnSaveClick;

		ultraTabControl1.ActiveTabChanged -= OnTabIndexChanged;

		m_сontextMenuView.CallItemClicked -= OnCallItemClicked;
		m_сontextMenuView.Dispose();
		_mainTree1.AfterCheck -= OnMainTree1AfterCheck;
		_mainTree2.AfterCheck -= OnMainTree2AfterCheck;
		_mainTree1.NodeActivated -= OnMainTree1AfterActivate;
		_mainTree2.NodeActivated -= OnMainTree2AfterActivate;
	}

	private void OnTabIndexChanged(object sender, EventArgs e)
	{

		if (TabChanged != null)
			TabChanged(this, new EventArgs());
	}

	/// <summary>
	/// Saves the text from before the edit for comparison in OnMainTree2AfterLabelEdit.
	/// </summary>
	private void OnMainTree2BeforeLabelEdit(object sender, CancelableNodeEventArgs e)
	{
		m_label = e.TreeNode.Text;
	}

	/// <summary>
	/// Raises NodeTextChanged only when the text really changed; the node id comes from
	/// TreeUtils.GetNodeId.
	/// </summary>
	private void OnMainTree2AfterLabelEdit(object sender, NodeEventArgs e)
	{
		if (m_label == e.TreeNode.Text)
			return;

		if (NodeTextChanged != null)
			NodeTextChanged(this, new AutomatNodeTextChangedEventArgs(TreeUtils.GetNodeId(e.TreeNode), e.TreeNode.Text));
	}

	/// <summary>
	/// Binds the editors to "table.column" paths in DataSource. The combo items are cleared and
	/// reloaded on every call, so repeated refreshes do not add duplicates. Each ValuesControl
	/// value must have the form caption|image; without a '|', mas[1] is out of range. The items are
	/// loaded before head.mode is bound so the bound value can match an item.
	/// </summary>
	private void BindData()
	{
		ControlUtils.BindData(uteName, "Text", DataSource, "head.name");
		ControlUtils.BindData(uteMessage, "Text", DataSource, "head.info");
		ControlUtils.BindData(uteFormula, "Text", DataSource, "head.expression");
		ControlUtils.BindData(uceShowProtocol, "Checked", DataSource, "head.show_prot");
		ControlUtils.BindData(uceShowForm, "Checked", DataSource, "head.show_form");
		ControlUtils.BindData(uteColumn, "Text", DataSource, "prot.title");
		ControlUtils.BindData(uteColumnExp, "Text", DataSource, "prot.expression");

		ucmbControl.Items.Clear();

		foreach (KeyValuePair<int, string> par in ((AutomatCtrlInfo)OutcomeInfo).ValuesControl)
		{
			string[] mas = par.Value.Split('|');
			ucmbControl.Items.Add(par.Key, mas[0]).Appearance.Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage(mas[1]);
		}
		ControlUtils.BindData(ucmbControl, "Value", DataSource, "head.mode");
	}

	/// <summary>
	/// Rebuilds both trees and rebinds the editors before the base refresh; only the tree of the
	/// current tab has its active node reassigned.
	/// </summary>
	public override void RefreshView(Allabex.Core.Views.ViewStates.IViewState viewState)
	{
		BuildUltraTree(true);
		BindData();
		if (MainTree.ActiveNode != null)
			MainTree.ActiveNode = MainTree.ActiveNode;
		base.RefreshView(viewState);
	}

	private void OnBtnSaveClick(object sender, EventArgs e)
	{
		if (SaveCall != null)
			SaveCall(this, new EventArgs());
	}

	/// <summary>
	/// Rebuilds the first tree and then, through UpdateProtocolPage, the protocol tree, so one call
	/// refreshes both with the same check flag.
	/// </summary>
	public override void BuildUltraTree(bool check)
	{
		_mainTree1.BeginUpdate();
		try
		{
			_mainTree1.Nodes.Clear();
			TreeBuilder.Build(_mainTree1, ((Allabex.Meta.Views.Objects.DocumentTreeOutcomeInfo)OutcomeInfo).TreeOutcome.Tree, false, check, null, CreateUltraTreeNode);
		}
		finally
		{
			_mainTree1.EndUpdate();
		}
		if (_mainTree1.ActiveNode != null)
			_mainTree1.ActiveNode.Selected = true;
		UpdateProtocolPage(check);
	}

	private void OnMainTree1AfterActivate(object sender, NodeEventArgs e)
	{
		_mainTree1.ActiveNode.Selected = true;
	}

	/// <summary>
	/// Turns the control's tri-state into the event enum: Checked gives CHECKED, Unchecked gives
	/// UNCHECKED, and any other state gives INDETERMINATE_CHECKED.
	/// </summary>
	private void OnMainTree1AfterCheck(object sender, NodeEventArgs e)
	{
		if (AfterCheck1 != null)
			AfterCheck1(this,
				new AutomatAfterCheckEventArgs(
					TreeUtils.GetNodeId(e.TreeNode),
					e.TreeNode.CheckedState == Allabex.Core.MonoControls.CheckState.Checked
						? AutomatAfterCheckEventArgs.CheckState.CHECKED
						: e.TreeNode.CheckedState == Allabex.Core.MonoControls.CheckState.Unchecked
							? AutomatAfterCheckEventArgs.CheckState.UNCHECKED
							: AutomatAfterCheckEventArgs.CheckState.INDETERMINATE_CHECKED));
	}

	/// <summary>
	/// Moves the column bindings to the row behind the activated node. Example: if the node's
	/// DataRow is the third row of its table, IndexOf returns 2 and both column editors move to
	/// position 2. The node's Data must be an AutomatCtrlItem that is also a DataNavigationItem.
	/// </summary>
	private void OnMainTree2AfterActivate(object sender, NodeEventArgs e)
	{
		_mainTree2.ActiveNode.Selected = true;

		var item = (AutomatCtrlItem)((INode<INavigationItem>)_mainTree2.ActiveNode.Tag).Data;

		DataRow dr = ((DataNavigationItem)item).DataRow;
		int position = dr.Table.Rows.IndexOf(dr);
		ControlUtils.ChangeBindingPosition(uteColumn, position);
		ControlUtils.ChangeBindingPosition(uteColumnExp, position);

		EnableControls(item);
	}

	/// <summary>
	/// CONST disables the expression editor and leaves ReadOnly unchanged. EXPRESSION enables it
	/// read-only in grey. FUNCTION enables it for editing. Any other column type leaves the
	/// controls as they were.
	/// </summary>
	private void EnableControls(AutomatCtrlItem item)
	{
		switch (item.ColumnType)
		{
			case AutomatCtrlItem.CtrlColumnType.CONST:
				lblColumnExp.Enabled = false;
				uteColumnExp.Enabled = false;
				uteColumnExp.ForeColor = System.Drawing.Color.Empty;
				break;
			case AutomatCtrlItem.CtrlColumnType.EXPRESSION:
				lblColumnExp.Enabled = true;
				uteColumnExp.Enabled = true;
				uteColumnExp.ReadOnly = true;
				uteColumnExp.ForeColor = System.Drawing.Color.FromArgb(116, 116, 116);
				break;
			case AutomatCtrlItem.CtrlColumnType.FUNCTION:
				lblColumnExp.Enabled = true;
				uteColumnExp.Enabled = true;
				uteColumnExp.ReadOnly = false;
				uteColumnExp.ForeColor = System.Drawing.Color.Empty;
				break;
		}
	}

	private void OnMainTree2AfterCheck(object sender, NodeEventArgs e)
	{
		if (AfterCheck2 != null)
			AfterCheck2(this,
				new AutomatAfterCheckEventArgs(
					TreeUtils.GetNodeId(e.TreeNode),
					e.TreeNode.CheckedState == Allabex.Core.MonoControls.CheckState.Checked
						? AutomatAfterCheckEventArgs.CheckState.CHECKED
						: e.TreeNode.CheckedState == Allabex.Core.MonoControls.CheckState.Unchecked
							? AutomatAfterCheckEventArgs.CheckState.UNCHECKED
							: AutomatAfterCheckEventArgs.CheckState.INDETERMINATE_CHECKED));
	}

	/// <summary>
	/// The formula and column expression branches also match when focus is on a child control of
	/// the editor. They return early when that editor is disabled or read-only. When the protocol
	/// tree has focus, NodeAdded is raised with the clicked leaf's field, names, hot-key text and
	/// id. Any other focused control leads to no action.
	/// </summary>
	private void OnCallItemClicked(object sender, ViewEventArgs<AccStateLeaf> e)
	{
		if (ActiveControl == null)
			return;

		if (ActiveControl == uteFormula || ActiveControl.Parent == uteFormula)
		{
			if (!uteFormula.Enabled || uteFormula.ReadOnly)
				return;
		}
		else if (ActiveControl == uteColumnExp || ActiveControl.Parent == uteColumnExp)
		{
			if (!uteColumnExp.Enabled || uteColumnExp.ReadOnly)
				return;
		}
		else if (ActiveControl == _mainTree2)
		{
			if (NodeAdded != null)
				NodeAdded(this, new AutomatCtrlNodeAddedEventArgs(null)
				{
					Field = e.Data.Field,
					FullName = e.Data.FullName,
					HotKeyText = e.Data.HotKeyText,
					Name = e.Data.Name,
					Id = e.Data.Id
				});
		}
	}

	/// <summary>
	/// The save button follows HasChanges after the base update, so it is enabled only while
	/// unsaved edits exist.
	/// </summary>
	public override void UpdateOnDataAccepted(object state)
	{
		base.UpdateOnDataAccepted(state);
		btnSave.Enabled = ((Allabex.Meta.Views.Objects.DocumentEditOutcomeInfo)OutcomeInfo).HasChanges;
	}

	/// <summary>
	/// Same rule as after data is accepted: the save button mirrors HasChanges.
	/// </summary>
	public override void UpdateOnDataChanged(object state)
	{
		base.UpdateOnDataChanged(state);
		btnSave.Enabled = ((Allabex.Meta.Views.Objects.DocumentEditOutcomeInfo)OutcomeInfo).HasChanges;
	}

	#region Designer

	/// <summary>
	/// Container for designer components such as utmMain; it is disposed in Dispose when disposing
	/// is true.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}


	/// <summary>
	/// Builds the layout with layout suspended until every control is configured. The first tab
	/// holds the header fields, the formula editor and _mainTree1. The second tab holds _mainTree2,
	/// the column editors and the protocol option check boxes.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		Allabex.Core.MonoControls.MonoAppearance appearance = new Allabex.Core.MonoControls.MonoAppearance();
		Allabex.Core.MonoControls.MonoAppearance appearance2 = new Allabex.Core.MonoControls.MonoAppearance();
		Allabex.Core.MonoControls.MonoAppearance appearance3 = new Allabex.Core.MonoControls.MonoAppearance();
		Allabex.Core.MonoControls.MonoAppearance appearance4 = new Allabex.Core.MonoControls.MonoAppearance();
		Allabex.Core.MonoControls.MonoAppearance appearance5 = new Allabex.Core.MonoControls.MonoAppearance();
		Allabex.Core.MonoControls.MonoAppearance appearance6 = new Allabex.Core.MonoControls.MonoAppearance();
		Allabex.Core.MonoControls.MonoAppearance appearance7 = new Allabex.Core.MonoControls.MonoAppearance();
		Allabex.Core.MonoControls.MonoAppearance appearance8 = new Allabex.Core.MonoControls.MonoAppearance();
		Allabex.Core.MonoControls.MonoAppearance appearance9 = new Allabex.Core.MonoControls.MonoAppearance();
		Allabex.Core.MonoControls.MonoAppearance appearance10 = new Allabex.Core.MonoControls.MonoAppearance();
		Allabex.Core.MonoControls.MonoWinTabControl.MonoTab monoTab1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab();
		Allabex.Core.MonoControls.MonoWinTabControl.MonoTab monoTab2 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab();
		this.ultraTabPageControl1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl();
		this.ksPanel3 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ksPanel5 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ksPanel7 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ksPanel9 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.uteFormula = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
		this.ksPanel8 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ultraLabel4 = new Allabex.Core.MonoControls.MonoLabel();
		this.ksPanel6 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ksPanel11 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this._mainTree1 = new Allabex.Core.MonoControls.MonoWinTree.MonoTree();
		this.ksPanel10 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ultraLabel5 = new Allabex.Core.MonoControls.MonoLabel();
		this.ksPanel4 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ucmbControl = new Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor();
		this.ultraLabel3 = new Allabex.Core.MonoControls.MonoLabel();
		this.uteMessage = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
		this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
		this.uteName = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
		this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
		this.ultraTabPageControl2 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl();
		this.ksPanel12 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ksPanel13 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ksPanel14 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this._mainTree2 = new Allabex.Core.MonoControls.MonoWinTree.MonoTree();
		this.ksPanel15 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ultraLabel6 = new Allabex.Core.MonoControls.MonoLabel();
		this.ksPanel16 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ultraGroupBox1 = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
		this.uceShowForm = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
		this.uceShowProtocol = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
		this.uteColumnExp = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
		this.lblColumnExp = new Allabex.Core.MonoControls.MonoLabel();
		this.uteColumn = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
		this.ultraLabel7 = new Allabex.Core.MonoControls.MonoLabel();
		this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.ultraTabControl1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabControl();
		this.ksPanel2 = new Allabex.Core.MonoViews.Controls.KSPanel();
		this.btnClose = new Allabex.Core.MonoControls.Misc.MonoButton();
		this.btnSave = new Allabex.Core.MonoControls.Misc.MonoButton();
		this._AutomatCtrlView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
		this.utmMain = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
		this._AutomatCtrlView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
		this._AutomatCtrlView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
		this._AutomatCtrlView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
		this.ultraTabPageControl1.SuspendLayout();
		this.ksPanel3.SuspendLayout();
		this.ksPanel5.SuspendLayout();
		this.ksPanel7.SuspendLayout();
		this.ksPanel9.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.uteFormula)).BeginInit();
		this.ksPanel8.SuspendLayout();
		this.ksPanel6.SuspendLayout();
		this.ksPanel11.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this._mainTree1)).BeginInit();
		this.ksPanel10.SuspendLayout();
		this.ksPanel4.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.ucmbControl)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.uteMessage)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.uteName)).BeginInit();
		this.ultraTabPageControl2.SuspendLayout();
		this.ksPanel12.SuspendLayout();
		this.ksPanel13.SuspendLayout();
		this.ksPanel14.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this._mainTree2)).BeginInit();
		this.ksPanel15.SuspendLayout();
		this.ksPanel16.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
		this.ultraGroupBox1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.uceShowForm)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.uceShowProtocol)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.uteColumnExp)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.uteColumn)).BeginInit();
		this.ksPanel1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
		this.ultraTabControl1.SuspendLayout();
		this.ksPanel2.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.utmMain)).BeginInit();
		this.SuspendLayout();
		// 
		// ultraTabPageControl1
		// 
		this.ultraTabPageControl1.Controls.Add(this.ksPanel3);
		this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
		this.ultraTabPageControl1.Name = "ultraTabPageControl1";
		this.ultraTabPageControl1.Size = new System.Drawing.Size(712, 476);
		// 
		// ksPanel3
		// 
		this.ksPanel3.AutoScroll = false;
		this.ksPanel3.Controls.Add(this.ksPanel5);
		this.ksPanel3.Controls.Add(this.ksPanel4);
		this.ksPanel3.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.ksPanel3.Location = new System.Drawing.Point(0, 0);
		this.ksPanel3.Name = "ksPanel3";
		this.ksPanel3.Size = new System.Drawing.Size(712, 476);
		this.ksPanel3.TabIndex = 10;
		// 
		// ksPanel5
		// 
		this.ksPanel5.AutoScroll = false;
		this.ksPanel5.Controls.Add(this.ksPanel7);
		this.ksPanel5.Controls.Add(this.ksPanel6);
		this.ksPanel5.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.ksPanel5.Location = new System.Drawing.Point(0, 92);
		this.ksPanel5.Name = "ksPanel5";
		this.ksPanel5.Size = new System.Drawing.Size(712, 384);
		this.ksPanel5.TabIndex = 1;
		// 
		// ksPanel7
		// 
		this.ksPanel7.AutoScroll = false;
		this.ksPanel7.Controls.Add(this.ksPanel9);
		this.ksPanel7.Controls.Add(this.ksPanel8);
		this.ksPanel7.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.ksPanel7.Location = new System.Drawing.Point(0, 0);
		this.ksPanel7.Name = "ksPanel7";
		this.ksPanel7.Size = new System.Drawing.Size(418, 384);
		this.ksPanel7.TabIndex = 1;
		// 
		// ksPanel9
		// 
		this.ksPanel9.AutoScroll = false;
		this.ksPanel9.Controls.Add(this.uteFormula);
		this.ksPanel9.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.ksPanel9.Location = new System.Drawing.Point(0, 24);
		this.ksPanel9.Name = "ksPanel9";
		this.ksPanel9.Padding = new Allabex.Core.MonoControls.MonoPadding(8, 0, 2, 4);
		this.ksPanel9.Size = new System.Drawing.Size(418, 360);
		this.ksPanel9.TabIndex = 1;
		// 
		// uteFormula
		// 
		this.uteFormula.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.uteFormula.Location = new System.Drawing.Point(8, 0);
		this.uteFormula.Multiline = true;
		this.uteFormula.Name = "uteFormula";
		this.uteFormula.Size = new System.Drawing.Size(408, 356);
		this.uteFormula.TabIndex = 14;
		// 
		// ksPanel8
		// 
		this.ksPanel8.AutoScroll = false;
		this.ksPanel8.Controls.Add(this.ultraLabel4);
		this.ksPanel8.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
		this.ksPanel8.Location = new System.Drawing.Point(0, 0);
		this.ksPanel8.Name = "ksPanel8";
		this.ksPanel8.Size = new System.Drawing.Size(418, 24);
		this.ksPanel8.TabIndex = 0;
		// 
		// ultraLabel4
		// 
		appearance.BackColor = System.Drawing.Color.Transparent;
		this.ultraLabel4.Appearance = appearance;
		this.ultraLabel4.AutoSize = true;
		this.ultraLabel4.Location = new System.Drawing.Point(11, 5);
		this.ultraLabel4.Name = "ultraLabel4";
		this.ultraLabel4.Size = new System.Drawing.Size(56, 14);
		this.ultraLabel4.TabIndex = 13;
		this.ultraLabel4.Text = "Формула:";
		// 
		// ksPanel6
		// 
		this.ksPanel6.AutoScroll = false;
		this.ksPanel6.Controls.Add(this.ksPanel11);
		this.ksPanel6.Controls.Add(this.ksPanel10);
		this.ksPanel6.Dock = Allabex.Core.MonoControls.MonoDockStyle.Right;
		this.ksPanel6.Location = new System.Drawing.Point(418, 0);
		this.ksPanel6.Name = "ksPanel6";
		this.ksPanel6.Size = new System.Drawing.Size(294, 384);
		this.ksPanel6.TabIndex = 0;
		// 
		// ksPanel11
		// 
		this.ksPanel11.AutoScroll = false;
		this.ksPanel11.Controls.Add(this._mainTree1);
		this.ksPanel11.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.ksPanel11.Location = new System.Drawing.Point(0, 24);
		this.ksPanel11.Name = "ksPanel11";
		this.ksPanel11.Padding = new Allabex.Core.MonoControls.MonoPadding(2, 0, 8, 4);
		this.ksPanel11.Size = new System.Drawing.Size(294, 360);
		this.ksPanel11.TabIndex = 1;
		// 
		// _mainTree1
		// 
		this._mainTree1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this._mainTree1.Location = new System.Drawing.Point(2, 0);
		this._mainTree1.Name = "_mainTree1";
		this._mainTree1.Size = new System.Drawing.Size(284, 356);
		this._mainTree1.TabIndex = 4;
		// 
		// ksPanel10
		// 
		this.ksPanel10.AutoScroll = false;
		this.ksPanel10.Controls.Add(this.ultraLabel5);
		this.ksPanel10.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
		this.ksPanel10.Location = new System.Drawing.Point(0, 0);
		this.ksPanel10.Name = "ksPanel10";
		this.ksPanel10.Size = new System.Drawing.Size(294, 24);
		this.ksPanel10.TabIndex = 0;
		// 
		// ultraLabel5
		// 
		appearance2.BackColor = System.Drawing.Color.Transparent;
		this.ultraLabel5.Appearance = appearance2;
		this.ultraLabel5.AutoSize = true;
		this.ultraLabel5.Location = new System.Drawing.Point(6, 7);
		this.ultraLabel5.Name = "ultraLabel5";
		this.ultraLabel5.Size = new System.Drawing.Size(158, 14);
		this.ultraLabel5.TabIndex = 14;
		this.ultraLabel5.Text = "Способ группировки данных:";
		// 
		// ksPanel4
		// 
		this.ksPanel4.AutoScroll = false;
		this.ksPanel4.Controls.Add(this.ucmbControl);
		this.ksPanel4.Controls.Add(this.ultraLabel3);
		this.ksPanel4.Controls.Add(this.uteMessage);
		this.ksPanel4.Controls.Add(this.ultraLabel2);
		this.ksPanel4.Controls.Add(this.uteName);
		this.ksPanel4.Controls.Add(this.ultraLabel1);
		this.ksPanel4.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
		this.ksPanel4.Location = new System.Drawing.Point(0, 0);
		this.ksPanel4.Name = "ksPanel4";
		this.ksPanel4.Size = new System.Drawing.Size(712, 92);
		this.ksPanel4.TabIndex = 0;
		// 
		// ucmbControl
		// 
		this.ucmbControl.DropDownStyle = Allabex.Core.MonoControls.MonoDropDownStyle.DropDownList;
		this.ucmbControl.Location = new System.Drawing.Point(112, 67);
		this.ucmbControl.Name = "ucmbControl";
		this.ucmbControl.Size = new System.Drawing.Size(249, 21);
		this.ucmbControl.TabIndex = 15;
		// 
		// ultraLabel3
		// 
		appearance3.BackColor = System.Drawing.Color.Transparent;
		this.ultraLabel3.Appearance = appearance3;
		this.ultraLabel3.AutoSize = true;
		this.ultraLabel3.Location = new System.Drawing.Point(11, 71);
		this.ultraLabel3.Name = "ultraLabel3";
		this.ultraLabel3.Size = new System.Drawing.Size(44, 14);
		this.ultraLabel3.TabIndex = 14;
		this.ultraLabel3.Text = "Режим:";
		// 
		// uteMessage
		// 
		this.uteMessage.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
		this.uteMessage.Location = new System.Drawing.Point(112, 40);
		this.uteMessage.Name = "uteMessage";
		this.uteMessage.Size = new System.Drawing.Size(591, 21);
		this.uteMessage.TabIndex = 13;
		// 
		// ultraLabel2
		// 
		appearance4.BackColor = System.Drawing.Color.Transparent;
		this.ultraLabel2.Appearance = appearance4;
		this.ultraLabel2.AutoSize = true;
		this.ultraLabel2.Location = new System.Drawing.Point(11, 44);
		this.ultraLabel2.Name = "ultraLabel2";
		this.ultraLabel2.Size = new System.Drawing.Size(69, 14);
		this.ultraLabel2.TabIndex = 12;
		this.ultraLabel2.Text = "Сообщение:";
		// 
		// uteName
		// 
		this.uteName.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
		this.uteName.Location = new System.Drawing.Point(112, 13);
		this.uteName.Name = "uteName";
		this.uteName.Size = new System.Drawing.Size(591, 21);
		this.uteName.TabIndex = 11;
		this.uteName.Text = "Наименование контроля";
		// 
		// ultraLabel1
		// 
		appearance5.BackColor = System.Drawing.Color.Transparent;
		this.ultraLabel1.Appearance = appearance5;
		this.ultraLabel1.AutoSize = true;
		this.ultraLabel1.Location = new System.Drawing.Point(11, 17);
		this.ultraLabel1.Name = "ultraLabel1";
		this.ultraLabel1.Size = new System.Drawing.Size(86, 14);
		this.ultraLabel1.TabIndex = 10;
		this.ultraLabel1.Text = "Наименование:";
		// 
		// ultraTabPageControl2
		// 
		this.ultraTabPageControl2.Controls.Add(this.ksPanel12);
		this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 23);
		this.ultraTabPageControl2.Name = "ultraTabPageControl2";
		this.ultraTabPageControl2.Size = new System.Drawing.Size(712, 476);
		// 
		// ksPanel12
		// 
		this.ksPanel12.AutoScroll = false;
		this.ksPanel12.Controls.Add(this.ksPanel13);
		this.ksPanel12.Controls.Add(this.ksPanel16);
		this.ksPanel12.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.ksPanel12.Location = new System.Drawing.Point(0, 0);
		this.ksPanel12.Name = "ksPanel12";
		this.ksPanel12.Size = new System.Drawing.Size(712, 476);
		this.ksPanel12.TabIndex = 2;
		// 
		// ksPanel13
		// 
		this.ksPanel13.AutoScroll = false;
		this.ksPanel13.Controls.Add(this.ksPanel14);
		this.ksPanel13.Controls.Add(this.ksPanel15);
		this.ksPanel13.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.ksPanel13.Location = new System.Drawing.Point(0, 0);
		this.ksPanel13.Name = "ksPanel13";
		this.ksPanel13.Size = new System.Drawing.Size(348, 476);
		this.ksPanel13.TabIndex = 1;
		// 
		// ksPanel14
		// 
		this.ksPanel14.AutoScroll = false;
		this.ksPanel14.Controls.Add(this._mainTree2);
		this.ksPanel14.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.ksPanel14.Location = new System.Drawing.Point(0, 24);
		this.ksPanel14.Name = "ksPanel14";
		this.ksPanel14.Padding = new Allabex.Core.MonoControls.MonoPadding(8, 0, 2, 4);
		this.ksPanel14.Size = new System.Drawing.Size(348, 452);
		this.ksPanel14.TabIndex = 1;
		// 
		// _mainTree2
		// 
		this._mainTree2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this._mainTree2.Location = new System.Drawing.Point(8, 0);
		this._mainTree2.Name = "_mainTree2";
		this._mainTree2.Size = new System.Drawing.Size(338, 448);
		this._mainTree2.TabIndex = 5;
		// 
		// ksPanel15
		// 
		this.ksPanel15.AutoScroll = false;
		this.ksPanel15.Controls.Add(this.ultraLabel6);
		this.ksPanel15.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
		this.ksPanel15.Location = new System.Drawing.Point(0, 0);
		this.ksPanel15.Name = "ksPanel15";
		this.ksPanel15.Size = new System.Drawing.Size(348, 24);
		this.ksPanel15.TabIndex = 0;
		// 
		// ultraLabel6
		// 
		appearance6.BackColor = System.Drawing.Color.Transparent;
		this.ultraLabel6.Appearance = appearance6;
		this.ultraLabel6.AutoSize = true;
		this.ultraLabel6.Location = new System.Drawing.Point(11, 6);
		this.ultraLabel6.Name = "ultraLabel6";
		this.ultraLabel6.Size = new System.Drawing.Size(187, 14);
		this.ultraLabel6.TabIndex = 13;
		this.ultraLabel6.Text = "Перечень отображаемых колонок:";
		// 
		// ksPanel16
		// 
		this.ksPanel16.AutoScroll = false;
		this.ksPanel16.Controls.Add(this.ultraGroupBox1);
		this.ksPanel16.Controls.Add(this.uteColumnExp);
		this.ksPanel16.Controls.Add(this.lblColumnExp);
		this.ksPanel16.Controls.Add(this.uteColumn);
		this.ksPanel16.Controls.Add(this.ultraLabel7);
		this.ksPanel16.Dock = Allabex.Core.MonoControls.MonoDockStyle.Right;
		this.ksPanel16.Location = new System.Drawing.Point(348, 0);
		this.ksPanel16.Name = "ksPanel16";
		this.ksPanel16.Size = new System.Drawing.Size(364, 476);
		this.ksPanel16.TabIndex = 0;
		// 
		// ultraGroupBox1
		// 
		this.ultraGroupBox1.Controls.Add(this.uceShowForm);
		this.ultraGroupBox1.Controls.Add(this.uceShowProtocol);
		this.ultraGroupBox1.Location = new System.Drawing.Point(6, 189);
		this.ultraGroupBox1.Name = "ultraGroupBox1";
		this.ultraGroupBox1.Size = new System.Drawing.Size(349, 77);
		this.ultraGroupBox1.TabIndex = 19;
		this.ultraGroupBox1.Text = "Параметры протокола";
		// 
		// uceShowForm
		// 
		appearance7.BackColor = System.Drawing.Color.Transparent;
		this.uceShowForm.Appearance = appearance7;
		this.uceShowForm.AutoSize = true;
		this.uceShowForm.BackColor = System.Drawing.Color.Transparent;
		this.uceShowForm.BackColorInternal = System.Drawing.Color.Transparent;
		this.uceShowForm.Location = new System.Drawing.Point(6, 48);
		this.uceShowForm.Name = "uceShowForm";
		this.uceShowForm.Size = new System.Drawing.Size(270, 17);
		this.uceShowForm.TabIndex = 1;
		this.uceShowForm.Text = "Не показывать формулу контроля в протоколе";
		// 
		// uceShowProtocol
		// 
		appearance8.BackColor = System.Drawing.Color.Transparent;
		this.uceShowProtocol.Appearance = appearance8;
		this.uceShowProtocol.AutoSize = true;
		this.uceShowProtocol.BackColor = System.Drawing.Color.Transparent;
		this.uceShowProtocol.BackColorInternal = System.Drawing.Color.Transparent;
		this.uceShowProtocol.Location = new System.Drawing.Point(6, 25);
		this.uceShowProtocol.Name = "uceShowProtocol";
		this.uceShowProtocol.Size = new System.Drawing.Size(227, 17);
		this.uceShowProtocol.TabIndex = 0;
		this.uceShowProtocol.Text = "Всегда отображать протокол контроля";
		// 
		// uteColumnExp
		// 
		this.uteColumnExp.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
		this.uteColumnExp.Location = new System.Drawing.Point(6, 75);
		this.uteColumnExp.Multiline = true;
		this.uteColumnExp.Name = "uteColumnExp";
		this.uteColumnExp.Size = new System.Drawing.Size(349, 108);
		this.uteColumnExp.TabIndex = 18;
		// 
		// lblColumnExp
		// 
		appearance9.BackColor = System.Drawing.Color.Transparent;
		this.lblColumnExp.Appearance = appearance9;
		this.lblColumnExp.AutoSize = true;
		this.lblColumnExp.Location = new System.Drawing.Point(6, 55);
		this.lblColumnExp.Name = "lblColumnExp";
		this.lblColumnExp.Size = new System.Drawing.Size(147, 14);
		this.lblColumnExp.TabIndex = 17;
		this.lblColumnExp.Text = "Формула расчета колонки:";
		// 
		// uteColumn
		// 
		this.uteColumn.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
		this.uteColumn.Location = new System.Drawing.Point(6, 24);
		this.uteColumn.Name = "uteColumn";
		this.uteColumn.Size = new System.Drawing.Size(349, 21);
		this.uteColumn.TabIndex = 16;
		// 
		// ultraLabel7
		// 
		appearance10.BackColor = System.Drawing.Color.Transparent;
		this.ultraLabel7.Appearance = appearance10;
		this.ultraLabel7.AutoSize = true;
		this.ultraLabel7.Location = new System.Drawing.Point(6, 6);
		this.ultraLabel7.Name = "ultraLabel7";
		this.ultraLabel7.Size = new System.Drawing.Size(108, 14);
		this.ultraLabel7.TabIndex = 15;
		this.ultraLabel7.Text = "Заголовок колонки:";
		// 
		// ksPanel1
		// 
		this.ksPanel1.AutoScroll = false;
		this.ksPanel1.Controls.Add(this.ultraTabControl1);
		this.ksPanel1.Controls.Add(this.ksPanel2);
		this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.ksPanel1.Location = new System.Drawing.Point(0, 0);
		this.ksPanel1.Name = "ksPanel1";
		this.ksPanel1.Size = new System.Drawing.Size(716, 539);
		this.ksPanel1.TabIndex = 0;
		// 
		// ultraTabControl1
		// 
		this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
		this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
		this.ultraTabControl1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
		this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
		this.ultraTabControl1.Name = "ultraTabControl1";
		this.ultraTabControl1.Size = new System.Drawing.Size(716, 502);
		this.ultraTabControl1.TabIndex = 1;
		monoTab1.TabPage = this.ultraTabPageControl1;
		monoTab1.Text = "Реквизиты контроля";
		monoTab2.TabPage = this.ultraTabPageControl2;
		monoTab2.Text = "Протокол контроля";
		this.ultraTabControl1.Tabs.AddRange(new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab[] {
																											 monoTab1,
																											 monoTab2});
		// 
		// ksPanel2
		// 
		this.ksPanel2.AutoScroll = false;
		this.ksPanel2.Controls.Add(this.btnClose);
		this.ksPanel2.Controls.Add(this.btnSave);
		this.ksPanel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Bottom;
		this.ksPanel2.Location = new System.Drawing.Point(0, 502);
		this.ksPanel2.Name = "ksPanel2";
		this.ksPanel2.Size = new System.Drawing.Size(716, 37);
		this.ksPanel2.TabIndex = 0;
		// 
		// btnClose
		// 
		this.btnClose.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
		this.btnClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
		this.btnClose.Location = new System.Drawing.Point(626, 5);
		this.btnClose.Name = "btnClose";
		this.btnClose.Size = new System.Drawing.Size(80, 23);
		this.btnClose.TabIndex = 1;
		this.btnClose.Text = "Закрыть";
		// 
		// btnSave
		// 
		this.btnSave.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
		this.btnSave.Location = new System.Drawing.Point(540, 5);
		this.btnSave.Name = "btnSave";
		this.btnSave.Size = new System.Drawing.Size(80, 23);
		this.btnSave.TabIndex = 0;
		this.btnSave.Text = "Сохранить";
		// 
		// _AutomatCtrlView_Toolbars_Dock_Area_Left
		// 
		this._AutomatCtrlView_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
		this._AutomatCtrlView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
		this._AutomatCtrlView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
		this._AutomatCtrlView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
		this._AutomatCtrlView_Toolbars_Dock_Area_Left.Name = "_AutomatCtrlView_Toolbars_Dock_Area_Left";
		this._AutomatCtrlView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 539);
		this._AutomatCtrlView_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmMain;
		// 
		// _AutomatCtrlView_Toolbars_Dock_Area_Right
		// 
		this._AutomatCtrlView_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
		this._AutomatCtrlView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
		this._AutomatCtrlView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
		this._AutomatCtrlView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(716, 0);
		this._AutomatCtrlView_Toolbars_Dock_Area_Right.Name = "_AutomatCtrlView_Toolbars_Dock_Area_Right";
		this._AutomatCtrlView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 539);
		this._AutomatCtrlView_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmMain;
		// 
		// _AutomatCtrlView_Toolbars_Dock_Area_Top
		// 
		this._AutomatCtrlView_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
		this._AutomatCtrlView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
		this._AutomatCtrlView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
		this._AutomatCtrlView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
		this._AutomatCtrlView_Toolbars_Dock_Area_Top.Name = "_AutomatCtrlView_Toolbars_Dock_Area_Top";
		this._AutomatCtrlView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(716, 0);
		this._AutomatCtrlView_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmMain;
		// 
		// _AutomatCtrlView_Toolbars_Dock_Area_Bottom
		// 
		this._AutomatCtrlView_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
		this._AutomatCtrlView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
		this._AutomatCtrlView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
		this._AutomatCtrlView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 539);
		this._AutomatCtrlView_Toolbars_Dock_Area_Bottom.Name = "_AutomatCtrlView_Toolbars_Dock_Area_Bottom";
		this._AutomatCtrlView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(716, 0);
		this._AutomatCtrlView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmMain;
		// 
		// AutomatCtrlView
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
		this.Caption = "Вариант контроля";
		this.Size = new System.Drawing.Size(720, 540);
		this.Controls.Add(this.ksPanel1);
		this.Controls.Add(this._AutomatCtrlView_Toolbars_Dock_Area_Left);
		this.Controls.Add(this._AutomatCtrlView_Toolbars_Dock_Area_Right);
		this.Controls.Add(this._AutomatCtrlView_Toolbars_Dock_Area_Top);
		this.Controls.Add(this._AutomatCtrlView_Toolbars_Dock_Area_Bottom);
		this.MinimumSize = new System.Drawing.Size(400, 300);
		this.Name = "AutomatCtrlView";
		this.Text = "Вариант контроля";
		this.ultraTabPageControl1.ResumeLayout(false);
		this.ksPanel3.ResumeLayout(false);
		this.ksPanel5.ResumeLayout(false);
		this.ksPanel7.ResumeLayout(false);
		this.ksPanel9.ResumeLayout(false);
		this.ksPanel9.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.uteFormula)).EndInit();
		this.ksPanel8.ResumeLayout(false);
		this.ksPanel8.PerformLayout();
		this.ksPanel6.ResumeLayout(false);
		this.ksPanel11.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this._mainTree1)).EndInit();
		this.ksPanel10.ResumeLayout(false);
		this.ksPanel10.PerformLayout();
		this.ksPanel4.ResumeLayout(false);
		this.ksPanel4.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.ucmbControl)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.uteMessage)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.uteName)).EndInit();
		this.ultraTabPageControl2.ResumeLayout(false);
		this.ksPanel12.ResumeLayout(false);
		this.ksPanel13.ResumeLayout(false);
		this.ksPanel14.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this._mainTree2)).EndInit();
		this.ksPanel15.ResumeLayout(false);
		this.ksPanel15.PerformLayout();
		this.ksPanel16.ResumeLayout(false);
		this.ksPanel16.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
		this.ultraGroupBox1.ResumeLayout(false);
		this.ultraGroupBox1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.uceShowForm)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.uceShowProtocol)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.uteColumnExp)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.uteColumn)).EndInit();
		this.ksPanel1.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
		this.ultraTabControl1.ResumeLayout(false);
		this.ksPanel2.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.utmMain)).EndInit();
		this.ResumeLayout(false);

	}

	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
	/// <summary>
	/// Returned by the ToolbarsManager override and shared by all four toolbar dock areas.
	/// </summary>
	private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmMain;
	private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _AutomatCtrlView_Toolbars_Dock_Area_Left;
	private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _AutomatCtrlView_Toolbars_Dock_Area_Right;
	private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _AutomatCtrlView_Toolbars_Dock_Area_Top;
	private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _AutomatCtrlView_Toolbars_Dock_Area_Bottom;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel2;
	private Allabex.Core.MonoControls.Misc.MonoButton btnClose;
	private Allabex.Core.MonoControls.Misc.MonoButton btnSave;
	private Allabex.Core.MonoControls.MonoWinTabControl.MonoTabControl ultraTabControl1;
	private Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl ultraTabPageControl1;
	private Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl ultraTabPageControl2;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel3;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel5;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel7;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel9;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel8;
	private Allabex.Core.MonoControls.MonoLabel ultraLabel4;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel6;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel11;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel10;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel4;
	private Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor ucmbControl;
	private Allabex.Core.MonoControls.MonoLabel ultraLabel3;
	private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteMessage;
	private Allabex.Core.MonoControls.MonoLabel ultraLabel2;
	private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteName;
	private Allabex.Core.MonoControls.MonoLabel ultraLabel1;
	private Allabex.Core.MonoControls.MonoLabel ultraLabel5;
	private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteFormula;
	/// <summary>
	/// The tree on the first tab; MainTree returns it whenever the protocol tab is not active.
	/// </summary>
	private Allabex.Core.MonoControls.MonoWinTree.MonoTree _mainTree1;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel12;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel13;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel14;
	/// <summary>
	/// The protocol tree; node additions, removals and column-binding moves all go through this
	/// tree.
	/// </summary>
	private Allabex.Core.MonoControls.MonoWinTree.MonoTree _mainTree2;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel15;
	private Allabex.Core.MonoControls.MonoLabel ultraLabel6;
	private Allabex.Core.MonoViews.Controls.KSPanel ksPanel16;
	private Allabex.Core.MonoControls.MonoLabel lblColumnExp;
	private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteColumn;
	private Allabex.Core.MonoControls.MonoLabel ultraLabel7;
	private Allabex.Core.MonoControls.Misc.MonoGroupBox ultraGroupBox1;
	private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteColumnExp;
	private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor uceShowForm;
	private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor uceShowProtocol;

	#endregion

}

} // namespace Allabex.Budget.MonoViews.UI
