/*
 * Implements the editing form for one format record and its per-item settings, built on
 * DocumentTreeView. Header editors bind to "fpo" columns of the document's DataSet. The row
 * editors bind to "grp" columns and are moved to the row of whichever tree node is active. The
 * form saves nothing itself: tree check changes and the Save button are passed on as the
 * AfterCheck and SaveCall events, and the Save button is enabled only while the document reports
 * changes. Setup runs in a fixed order: the constructor builds the controls, OnHandleCreated adds
 * the search toolbar and tree handlers, OnLoad builds the context menu, and RefreshView fills the
 * combos, rebuilds the tree and binds data.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Allabex.Budget.DomainObjects;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Objects;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Data;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects.Items;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;

namespace Allabex.Budget.MonoViews.UI
{
	/// <summary>
	/// Представление редактирования настроек формата ФПО.
	/// </summary>
	public class AutomatFPOView : DocumentTreeView, IAutomatFPOView
	{

		#region Тайловый тулбар быстрого поиска

		/// <summary>
		/// Backing field for SearchToolbar. It is null until OnHandleCreated creates it, and OnLoad
		/// calls Activate on it, so the handle must exist before the form loads.
		/// </summary>
		private SearchToolbar m_searchToolbar;

		/// <summary>
		/// Тайловый тулбар быстрого поиска
		/// </summary>
		protected SearchToolbar SearchToolbar {
			get { return m_searchToolbar; }
			set { m_searchToolbar = value; }
		}

		#endregion

		#region События

		#region AfterCheck

		/// <summary>
		/// Delegate list behind AfterCheck, null while nobody is subscribed. OnMainTreeAfterCheck
		/// checks it for null before invoking it.
		/// </summary>
		private ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> m_afterCheck;

		/// <summary>
		/// Событие наступает после того, как пользователь установил или снял флажок возле
		/// элемента дерева.
		/// </summary>
		public event ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> AfterCheck
		{
			add
			{
				ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> x;
				ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> comparand = m_afterCheck;
				// Lock-free subscribe: combine the snapshot with the new handler and publish it
				// only if the field still holds that snapshot. If another thread changed the field
				// in between, CompareExchange returns the newer value and the loop retries on it.
				do
				{
					x = comparand;
					comparand =
						System.Threading.Interlocked.CompareExchange<
							ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs>>(ref m_afterCheck,
							(ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs>)
								Delegate.Combine(x, value), comparand);
				} while (comparand != x);
			}
			remove
			{
				ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> x;
				ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> comparand = m_afterCheck;
				// Same retry loop for unsubscribe. Removing a handler that was never added leaves
				// the list unchanged.
				do
				{
					x = comparand;
					comparand =
						System.Threading.Interlocked.CompareExchange<
							ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs>>(ref m_afterCheck,
							(ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs>)
								Delegate.Remove(x, value), comparand);
				} while (comparand != x);
			}
		}

		#endregion

		#region SaveCall

		/// <summary>
		/// Delegate list behind SaveCall, raised only from OnBtnSaveClick.
		/// </summary>
		private ViewEventHandler<IAutomatTreeView, EventArgs> m_saveCall;

		/// <summary>
		/// Событие наступает при нажатии кнопки "Сохранить".
		/// </summary>
		public event ViewEventHandler<IAutomatTreeView, EventArgs> SaveCall
		{
			add
			{
				ViewEventHandler<IAutomatTreeView, EventArgs> x;
				ViewEventHandler<IAutomatTreeView, EventArgs> comparand = m_saveCall;
				// Same compare-and-swap loop as AfterCheck. The "as" cast cannot fail here because
				// both operands have the same delegate type.
				do
				{
					x = comparand;
					comparand = System.Threading.Interlocked.CompareExchange(ref m_saveCall, Delegate.Combine(x, value) as ViewEventHandler<IAutomatTreeView, EventArgs>, comparand);
				} while (comparand != x);
			}
			remove
			{
				ViewEventHandler<IAutomatTreeView, EventArgs> x;
				ViewEventHandler<IAutomatTreeView, EventArgs> comparand = m_saveCall;
				do
				{
					x = comparand;
					comparand = System.Threading.Interlocked.CompareExchange(ref m_saveCall, Delegate.Remove(x, value) as ViewEventHandler<IAutomatTreeView, EventArgs>, comparand);
				} while (comparand != x);
			}
		}

		#endregion

		#endregion

		#region Конструктор

		/// <summary>
		/// One context menu shared by ten text editors. It is built in OnLoad from
		/// AutomatFPOInfo.MenuTree, and its item clicks go to OnCallItemClicked.
		/// </summary>
		readonly ContextMenuViewAccState m_сontextMenuView = new ContextMenuViewAccState();

		/// <summary>
		/// Инициализирует новый экземпляр класса AutomatFPOView.
		/// </summary>
		public AutomatFPOView()
		{

			AutoScaleMode = AutoScaleMode.None;

			// Этот вызов требуется для поддержки конструктора форм Windows.
			InitializeComponent();
			// Runs after InitializeComponent, so the scaling and the platform font apply to the
			// controls that call created.
			this.ScaleForm();

			this.SetPlatformSpecificFont();

			this.Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("property");

			Name = "AutomatFPO";

		}

		#endregion

		#region Свойства

		/// <summary>
		/// Возвращает основное дерево представления.
		/// </summary>
		public override MonoTree MainTree
		{
			// Designer-created tree, which the base class uses as the navigation tree.
			get { return _mainTree; }
		}

		/// <summary>
		/// Возвращает панель инструментов.
		/// </summary>
		public override ToolbarsManager ToolbarsManager
		{
			get { return this.utmMain; }
		}

		/// <summary>
		/// Возвращает набор данных документа.
		/// </summary>
		private DataSet DataSource
		{
			// Double cast: this throws InvalidCastException unless OutcomeInfo is a
			// DocumentEditOutcomeInfo whose Outcome is a RelationalOutcome. Every binding in
			// BindData depends on it.
			get { return ((RelationalOutcome)((DocumentEditOutcomeInfo)OutcomeInfo).Outcome).Data; }
		}

		#endregion

		#region Методы

		/// <summary>
		/// Создаёт тулбар быстрого поиска и подписывается на события дерева при создании дескриптора.
		/// </summary>
		/// <param name="e">Объект, содержащий данные о событии.</param>
		protected override void OnHandleCreated(EventArgs e)
		{

			base.OnHandleCreated(e);

			// Places the search toolbar in the tree's parent panel, using the tree-side toolbars
			// manager utmTree rather than utmMain.
			this.SearchToolbar = new SearchToolbar(_mainTree.Parent, utmTree, this._mainTree, false);
			_mainTree.AfterCheck += OnMainTreeAfterCheck;
			_mainTree.NodeActivated += OnMainTreeAfterActivate;

		}

		/// <summary>
		/// Возвращает значение, указывающее включен ли указанный элемент навигации.
		/// </summary>
		/// <param name="node">Элемент навигации.</param>
		public override bool IsEnabledTool(INode<INavigationItem> node)
		{
			// Decides per gate code. "UP" and "DOWN" need an active node with a previous or next
			// sibling. "DEL_ITEM" needs an active item whose Object is null or empty. Any other
			// code is always enabled. With no active node, all three listed codes are disabled.
			if (node == null) return false;

			var treeItem = MainTree.ActiveNode;

			// Tree node Tag holds the navigation node, and its Data holds the AutomatTreeItem used
			// below.
			var navNode = treeItem != null ? (INode<INavigationItem>)MainTree.ActiveNode.Tag : null;
			var treeNode = navNode != null ? (AutomatTreeItem)navNode.Data : null;

			switch (((ToolbarNode)node.Data).GateCode)
			{
				case "UP": return treeItem != null && treeItem.HasSibling(MonoTreeNode.NodePosition.Previous);
				case "DOWN": return treeItem != null && treeItem.HasSibling(MonoTreeNode.NodePosition.Next);
				case "DEL_ITEM": return treeNode != null && string.IsNullOrEmpty(treeNode.Object);
				default: return true;
			}
		}

		/// <summary>
		/// Настраивает дерево, контекстное меню и кнопки при загрузке представления.
		/// </summary>
		/// <param name="e">Объект, содержащий данные о событии.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Configures the tree before it is built, then builds it through the base
			// BuildUltraTree.
			TreeUtils.Configure(MainTree, true);
			this.BuildUltraTree(true);

			this.SearchToolbar.Activate(false);

			MainTree.SetFocus();

			// Re-assigns the current active node. If that raises NodeActivated,
			// OnMainTreeAfterActivate moves the row editors to that node's row.
			if (MainTree.ActiveNode != null)
			{
				MainTree.ActiveNode = MainTree.ActiveNode;
			}

			// Requires OutcomeInfo to be an AutomatFPOInfo; its MenuTree supplies the menu items.
			m_сontextMenuView.Build( ((AutomatFPOInfo) OutcomeInfo).MenuTree , null);
			
			// Every free-text editor gets the same menu, so a menu click cannot tell by itself
			// which editor it came from. OnCallItemClicked resolves that from the focused control.
			uteCpp.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
			uteDelimiter.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
			uteFtxt.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
			uteInn.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
			utePost.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
			utePostGrp.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
			utePostStr.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
			utePref.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
			utePrefGrp.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
			utePrefStr.ContextMenuStrip = m_сontextMenuView.ContextMenuComponent;
			m_сontextMenuView.CallItemClicked += OnCallItemClicked;

			// The Save click is wired here rather than in InitializeComponent, so it is live only
			// once the form has loaded.
			this.btnSave.Click += this.OnBtnSaveClick;
		}

		/// <summary>
		/// Устанавливает шрифт платформы перед показом представления.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			// Applied again just before the form is shown, after the one in the constructor.
			this.SetPlatformSpecificFont();

			base.OnShown(e);
		}

		/// <summary>
		/// Связывает представление с данными.
		/// </summary>
		private void BindData()
		{

			// Member paths have the form table.column. "fpo" columns feed the header fields, the
			// line delimiter and the line and group prefixes and postfixes.
			this.uteName.BindData("Text", this.DataSource, "fpo.name");

			this.uteDelimiter.BindData("Text", this.DataSource, "fpo.delimiter");
			this.utePrefStr.BindData("Text", this.DataSource, "fpo.pref_str");
			this.utePostStr.BindData("Text", this.DataSource, "fpo.post_str");
			this.utePrefGrp.BindData("Text", this.DataSource, "fpo.pref_grp");
			this.utePostGrp.BindData("Text", this.DataSource, "fpo.post_grp");


			// "grp" bindings show the row chosen by ChangeBindingPosition in
			// OnMainTreeAfterActivate, not a fixed row.
			this.ultraCheckEditor1.BindData("Checked", this.DataSource, "grp.chk1");
			this.ultraCheckEditor2.BindData("Checked", this.DataSource, "grp.chk2");
			this.ultraCheckEditor3.BindData("Checked", this.DataSource, "grp.chk3");
			this.ultraCheckEditor4.BindData("Checked", this.DataSource, "grp.chk4");
			this.ultraCheckEditor5.BindData("Checked", this.DataSource, "grp.chk5");
			this.utePref.BindData("Text", this.DataSource, "grp.pref");
			this.utePost.BindData("Text", this.DataSource, "grp.post");
			this.uteFtxt.BindData("Text", this.DataSource, "grp.ftxt");

			// INN and KPP each have a free-text editor (txt01/txt02) and a combo (obj01/obj02).
			// The chk01/chk02 flags decide which of the pair is shown.
			this.uteInn.BindData("Text", this.DataSource, "fpo.txt01");
			this.uteCpp.BindData("Text", this.DataSource, "fpo.txt02");
			this.uceInn.BindData("Checked", this.DataSource, "fpo.chk01");
			this.uceCpp.BindData("Checked", this.DataSource, "fpo.chk02");
			this.uce03.BindData("Checked", this.DataSource, "fpo.chk03");
			this.ucmbInn.BindData("Value", this.DataSource, "fpo.obj01");
			this.ucmbCpp.BindData("Value", this.DataSource, "fpo.obj02");

		}

		/// <summary>
		/// Takes either the active control or its parent as the text editor. It stops when there is
		/// none, or when that editor is disabled or read-only.
		/// </summary>
		void OnCallItemClicked(object sender, ViewEventArgs<AccStateLeaf> e)
		{
			if (ActiveControl == null) return;

			var te = (ActiveControl as MonoTextEditor) ?? (ActiveControl.Parent as MonoTextEditor);

			if (te == null) return;

			if (!te.Enabled || te.ReadOnly) 
				return;

		}

		private void OnCppCheckedChanged(object sender, EventArgs e)
		{
			// Checked shows the free-text KPP editor, unchecked shows the combo; exactly one of
			// the two is visible.
			uteCpp.Visible = uceCpp.Checked;
			ucmbCpp.Visible = !uceCpp.Checked;

			// Seeds a single space when the text editor becomes visible with a null value.
			if (uteCpp.Visible && uteCpp.Value == null)
			{
				uteCpp.Value = " ";
			}

			// When switching to the combo with no selection, picks the first item. An empty list
			// leaves SelectedIndex at -1.
			if (ucmbCpp.Visible && ucmbCpp.SelectedIndex < 0 && ucmbCpp.Items.Count > 0)
			{
				ucmbCpp.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Same toggle as OnCppCheckedChanged, applied to the INN editor, combo and check box.
		/// </summary>
		private void OnInnCheckedChanged(object sender, EventArgs e)
		{
			uteInn.Visible = uceInn.Checked;
			ucmbInn.Visible = !uceInn.Checked;

			if (uteInn.Visible && uteInn.Value == null)
			{ 
				uteInn.Value = " ";
			}

			if (ucmbInn.Visible && ucmbInn.SelectedIndex < 0 && ucmbInn.Items.Count > 0)
			{
				ucmbInn.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Обновление представления.
		/// </summary>
		/// <param name="viewState">Состояние представления.</param>
		public override void RefreshView(IViewState viewState)
		{
			// Combos are refilled before BindData binds their Value, so the bound obj01/obj02
			// values have items to match.
			this.BuildComboBoxes();
			this.BuildUltraTree(true);

			this.BindData();

			if (MainTree.ActiveNode != null)
			{
				MainTree.ActiveNode = MainTree.ActiveNode;
			}
			

			base.RefreshView(viewState);
		}

		/// <summary>
		/// Строит выпадающие списки значениями.
		/// </summary>
		private void BuildComboBoxes()
		{
			// clear and refill INN
			this.ucmbInn.Items.Clear();
			// Items are cleared first so repeated refreshes do not stack duplicates. Each pair
			// adds Key and Value into the combo.
			foreach (var cb in ((AutomatFPOInfo)OutcomeInfo).ValuesInn)
				this.ucmbInn.Items.Add(cb.Key, cb.Value);

			// clear and refill CPP
			this.ucmbCpp.Items.Clear();
			foreach (var cb in ((AutomatFPOInfo)OutcomeInfo).ValuesCpp)
				this.ucmbCpp.Items.Add(cb.Key, cb.Value);
		}

		/// <summary>
		/// Возникает после активации элемента дерева.
		/// </summary>
		private void OnMainTreeAfterActivate(object sender, NodeEventArgs e)
		{
			// Assumes an active node whose Tag is a navigation node carrying an AutomatTreeItem;
			// anything else throws.
			MainTree.ActiveNode.Selected = true;

			var item = (AutomatTreeItem)((INode<INavigationItem>)MainTree.ActiveNode.Tag).Data;

			var dataRow = item.DataRow;

			// Position of the item's row in its own table. For example, the third row gives index
			// 2, and every "grp" editor then shows row 2.
			var index = dataRow.Table.Rows.IndexOf(dataRow);

			this.ultraCheckEditor1.ChangeBindingPosition(index);
			this.ultraCheckEditor2.ChangeBindingPosition(index);
			this.ultraCheckEditor3.ChangeBindingPosition(index);
			this.ultraCheckEditor4.ChangeBindingPosition(index);
			this.ultraCheckEditor5.ChangeBindingPosition(index);
			this.utePref.ChangeBindingPosition(index);
			this.utePost.ChangeBindingPosition(index);
			this.uteFtxt.ChangeBindingPosition(index);

			// An item with an empty or negative Object is edited as a plain expression. Only
			// uteFtxt is shown, the label reads "Текст выражения:", check boxes 1–3 are disabled
			// and check box 4 is enabled. Check box 5 is left unchanged in both cases.
			var isZero = string.IsNullOrEmpty(item.Object) || item.Object.IsNegative();

			this.utePref.Visible = !isZero;
			this.utePost.Visible = !isZero;
			this.lblPref.Text = !isZero ? "Префикс реквизита:" : "Текст выражения:";
			this.lblPost.Visible = !isZero;
			this.uteFtxt.Visible = isZero;
			this.ultraCheckEditor1.Enabled = !isZero;
			this.ultraCheckEditor2.Enabled = !isZero;
			this.ultraCheckEditor3.Enabled = !isZero;
			this.ultraCheckEditor4.Enabled = isZero;
		}

		/// <summary>
		/// Возникает после того, как пользователь установил или снял флажок возле элемента дерева.
		/// </summary>
		/// <param name="sender">Объект, сгенерировавший событие.</param>
		/// <param name="e">Объект, содержащий данные о событии.</param>
		private void OnMainTreeAfterCheck(object sender, NodeEventArgs e)
		{
			// Maps the tree state to the event state: Checked becomes Checked, Unchecked becomes
			// Unchecked, and any other state becomes Changed. The node id is sent along with it.
			if (this.m_afterCheck != null)
				this.m_afterCheck(this,
				        new AutomatAfterCheckEventArgs(e.TreeNode.GetNodeId(),
				                                       e.TreeNode.CheckedState == CheckState.Checked
					                                       ? AutomatAfterCheckEventArgs.CheckState.Checked
					                                       : (e.TreeNode.CheckedState == CheckState.Unchecked
						                                          ? AutomatAfterCheckEventArgs.CheckState.Unchecked
						                                          : AutomatAfterCheckEventArgs.CheckState.Changed)));
		}

		/// <summary>
		/// Возникает при нажатии на кнопку "Сохранить".
		/// </summary>
		/// <param name="sender">Объект, сгенерировавший событие.</param>
		/// <param name="e">Объект, содержащий данные о событии.</param>
		private void OnBtnSaveClick(object sender, EventArgs e)
		{
			// Only notifies subscribers; saving and any later UpdateOnDataAccepted call happen
			// outside this form.
			if (this.m_saveCall != null)
				this.m_saveCall(this, new EventArgs());
		}

		/// <summary>
		/// Обновляет представление по факту сохранении данных.
		/// </summary>
		/// <param name="state">Состояние представления.</param>
		public override void UpdateOnDataAccepted(object state)
		{
			base.UpdateOnDataAccepted(state);

			// Save stays enabled only while the document still reports unsaved changes after
			// acceptance.
			this.btnSave.Enabled = ((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges;
			
		}

		/// <summary>
		/// Обновляет представление по факту изменения данных.
		/// </summary>
		/// <param name="state">Состояние представления.</param>
		public override void UpdateOnDataChanged(object state)
		{
			base.UpdateOnDataChanged(state);

			// Re-evaluated on every data change, so undoing an edit back to the saved state can
			// disable Save again.
			this.btnSave.Enabled = ((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges;
		}
		#endregion

		#region Код, созданный конструктором форм

		/// <summary>
		/// Container that owns the two toolbars managers; it is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private KSPanel ksPanel1;
		/// <summary>
		/// Main toolbars manager, returned by the ToolbarsManager property.
		/// </summary>
		private ToolbarsManager utmMain;
		private ToolbarsDockArea _AutomatFPOView_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _AutomatFPOView_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _AutomatFPOView_Toolbars_Dock_Area_Top;
		private ToolbarsDockArea _AutomatFPOView_Toolbars_Dock_Area_Bottom;
		private KSPanel ksPanel3;
		private KSPanel ksPanel2;
		private KSPanel ksPanel4;
		private MonoGroupBox ultraGroupBox1;
		private KSPanel ksPanel5;
		private MonoTextEditor uteName;
		private MonoLabel ultraLabel1;
		private KSPanel ksPanel6;
		private KSPanel ksPanel7;
		private MonoTextEditor utePost;
		private MonoLabel lblPost;
		private MonoTextEditor utePref;
		private MonoLabel lblPref;
		private MonoCheckEditor ultraCheckEditor1;
		private MonoCheckEditor ultraCheckEditor5;
		private MonoCheckEditor ultraCheckEditor4;
		private MonoCheckEditor ultraCheckEditor3;
		private MonoCheckEditor ultraCheckEditor2;
		private MonoGroupBox ultraGroupBox2;
		private MonoTextEditor utePostStr;
		private MonoLabel ultraLabel6;
		private MonoTextEditor utePrefStr;
		private MonoLabel ultraLabel5;
		private MonoTextEditor uteDelimiter;
		private MonoLabel ultraLabel4;
		private MonoButton btnClose;
		private MonoButton btnSave;
		private MonoTextEditor utePostGrp;
		private MonoLabel ultraLabel8;
		private MonoTextEditor utePrefGrp;
		private MonoLabel ultraLabel7;
		private KSPanel ksPanel8;
		private MonoTree _mainTree;
		/// <summary>
		/// Toolbars manager for the tree panel; the search toolbar is attached to it.
		/// </summary>
		private ToolbarsManager utmTree;
		private ToolbarsDockArea _ksPanel8_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _ksPanel8_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _ksPanel8_Toolbars_Dock_Area_Top;
		private ToolbarsDockArea _ksPanel8_Toolbars_Dock_Area_Bottom;
		/// <summary>
		/// Shares ksPanel6 with the prefix and postfix editors. OnMainTreeAfterActivate shows
		/// either this editor or those two, never both.
		/// </summary>
		private MonoTextEditor uteFtxt;
		private MonoGroupBox ugbProps;
		private MonoComboEditor ucmbInn;
		private MonoLabel ultraLabel9;
		private MonoCheckEditor uceInn;
		private MonoCheckEditor uceCpp;
		private MonoComboEditor ucmbCpp;
		private MonoLabel ultraLabel11;
		private MonoCheckEditor uce03;
		private MonoTextEditor uteInn;
		private MonoTextEditor uteCpp;

		/// <summary>
		/// Освобождает используемые ресурсы.
		/// </summary>
		/// <param name="disposing">true, если управляемые ресурсы должны быть освобождены.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the component container only on explicit disposal, then always defers to
			// the base class.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Обязательный метод для поддержки конструктора.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			MonoAppearance appearance1 = new MonoAppearance();
			MonoAppearance appearance2 = new MonoAppearance();
			MonoAppearance appearance3 = new MonoAppearance();
			MonoAppearance appearance4 = new MonoAppearance();
			MonoAppearance appearance5 = new MonoAppearance();
			MonoAppearance appearance6 = new MonoAppearance();
			MonoAppearance appearance7 = new MonoAppearance();
			MonoAppearance appearance8 = new MonoAppearance();
			MonoAppearance appearance9 = new MonoAppearance();
			MonoAppearance appearance10 = new MonoAppearance();
			MonoAppearance appearance11 = new MonoAppearance();
			MonoAppearance appearance12 = new MonoAppearance();
			MonoAppearance appearance13 = new MonoAppearance();
			MonoAppearance appearance14 = new MonoAppearance();
			MonoAppearance appearance15 = new MonoAppearance();
			MonoAppearance appearance16 = new MonoAppearance();
			MonoAppearance appearance17 = new MonoAppearance();
			MonoAppearance appearance18 = new MonoAppearance();
			this.ksPanel1 = new KSPanel();
			this.ksPanel2 = new KSPanel();
			this.ksPanel4 = new KSPanel();
			this.ultraGroupBox1 = new MonoGroupBox();
			this.ksPanel8 = new KSPanel();
			this._mainTree = new MonoTree();
			this._ksPanel8_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			this.utmTree = new ToolbarsManager(this.components);
			this._ksPanel8_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			this._ksPanel8_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			this._ksPanel8_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			this.ksPanel7 = new KSPanel();
			this.ultraCheckEditor5 = new MonoCheckEditor();
			this.ultraCheckEditor4 = new MonoCheckEditor();
			this.ultraCheckEditor3 = new MonoCheckEditor();
			this.ultraCheckEditor2 = new MonoCheckEditor();
			this.ultraCheckEditor1 = new MonoCheckEditor();
			this.ksPanel6 = new KSPanel();
			this.utePost = new MonoTextEditor();
			this.lblPost = new MonoLabel();
			this.utePref = new MonoTextEditor();
			this.lblPref = new MonoLabel();
			this.uteFtxt = new MonoTextEditor();
			this.ksPanel5 = new KSPanel();
			this.uteName = new MonoTextEditor();
			this.ultraLabel1 = new MonoLabel();
			this.ksPanel3 = new KSPanel();
			this.ugbProps = new MonoGroupBox();
			this.uteInn = new MonoTextEditor();
			this.uteCpp = new MonoTextEditor();
			this.uce03 = new MonoCheckEditor();
			this.uceCpp = new MonoCheckEditor();
			this.ucmbCpp = new MonoComboEditor();
			this.ultraLabel11 = new MonoLabel();
			this.uceInn = new MonoCheckEditor();
			this.ucmbInn = new MonoComboEditor();
			this.ultraLabel9 = new MonoLabel();
			this.btnClose = new MonoButton();
			this.btnSave = new MonoButton();
			this.ultraGroupBox2 = new MonoGroupBox();
			this.utePostGrp = new MonoTextEditor();
			this.ultraLabel8 = new MonoLabel();
			this.utePrefGrp = new MonoTextEditor();
			this.ultraLabel7 = new MonoLabel();
			this.utePostStr = new MonoTextEditor();
			this.ultraLabel6 = new MonoLabel();
			this.utePrefStr = new MonoTextEditor();
			this.ultraLabel5 = new MonoLabel();
			this.uteDelimiter = new MonoTextEditor();
			this.ultraLabel4 = new MonoLabel();
			this._AutomatFPOView_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			this._AutomatFPOView_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			this._AutomatFPOView_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			this._AutomatFPOView_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			this.utmMain = new ToolbarsManager(this.components);
			this.ksPanel1.SuspendLayout();
			this.ksPanel2.SuspendLayout();
			this.ksPanel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			this.ksPanel8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utmTree)).BeginInit();
			this.ksPanel7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor1)).BeginInit();
			this.ksPanel6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.utePost)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utePref)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteFtxt)).BeginInit();
			this.ksPanel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteName)).BeginInit();
			this.ksPanel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ugbProps)).BeginInit();
			this.ugbProps.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteInn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteCpp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uce03)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uceCpp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ucmbCpp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uceInn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ucmbInn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
			this.ultraGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.utePostGrp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utePrefGrp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utePostStr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utePrefStr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteDelimiter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utmMain)).BeginInit();
			this.SuspendLayout();
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.ksPanel2);
			this.ksPanel1.Controls.Add(this.ksPanel3);
			this.ksPanel1.Dock = MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(744, 598);
			this.ksPanel1.TabIndex = 0;
			// 
			// ksPanel2
			// 
			this.ksPanel2.AutoScroll = false;
			this.ksPanel2.Controls.Add(this.ksPanel4);
			this.ksPanel2.Controls.Add(this.ksPanel5);
			this.ksPanel2.Dock = MonoDockStyle.Fill;
			this.ksPanel2.Location = new System.Drawing.Point(0, 0);
			this.ksPanel2.Name = "ksPanel2";
			this.ksPanel2.Size = new System.Drawing.Size(744, 335);
			this.ksPanel2.TabIndex = 0;
			// 
			// ksPanel4
			// 
			this.ksPanel4.AutoScroll = false;
			this.ksPanel4.Controls.Add(this.ultraGroupBox1);
			this.ksPanel4.Dock = MonoDockStyle.Fill;
			this.ksPanel4.Location = new System.Drawing.Point(0, 39);
			this.ksPanel4.Name = "ksPanel4";
			this.ksPanel4.Size = new System.Drawing.Size(744, 296);
			this.ksPanel4.TabIndex = 0;
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Controls.Add(this.ksPanel8);
			this.ultraGroupBox1.Controls.Add(this.ksPanel7);
			this.ultraGroupBox1.Controls.Add(this.ksPanel6);
			this.ultraGroupBox1.Dock = MonoDockStyle.Fill;
			this.ultraGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.ultraGroupBox1.Margin = new MonoPadding(22);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(744, 296);
			this.ultraGroupBox1.TabIndex = 0;
			this.ultraGroupBox1.Text = "Настройка реквизитов";
			// 
			// ksPanel8
			// 
			this.ksPanel8.AutoScroll = false;
			this.ksPanel8.Controls.Add(this._mainTree);
			this.ksPanel8.Controls.Add(this._ksPanel8_Toolbars_Dock_Area_Left);
			this.ksPanel8.Controls.Add(this._ksPanel8_Toolbars_Dock_Area_Right);
			this.ksPanel8.Controls.Add(this._ksPanel8_Toolbars_Dock_Area_Top);
			this.ksPanel8.Controls.Add(this._ksPanel8_Toolbars_Dock_Area_Bottom);
			this.ksPanel8.Dock = MonoDockStyle.Fill;
			this.ksPanel8.Location = new System.Drawing.Point(8, 21);
			this.ksPanel8.Name = "ksPanel8";
			this.ksPanel8.Size = new System.Drawing.Size(442, 239);
			this.ksPanel8.TabIndex = 2;
			// 
			// _mainTree
			// 
			this._mainTree.Dock = MonoDockStyle.Fill;
			this._mainTree.Location = new System.Drawing.Point(0, 0);
			this._mainTree.Name = "_mainTree";
			this._mainTree.Size = new System.Drawing.Size(442, 239);
			this._mainTree.TabIndex = 3;
			// 
			// _ksPanel8_Toolbars_Dock_Area_Left
			// 
			this._ksPanel8_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._ksPanel8_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			this._ksPanel8_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ksPanel8_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._ksPanel8_Toolbars_Dock_Area_Left.Name = "_ksPanel8_Toolbars_Dock_Area_Left";
			this._ksPanel8_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 239);
			this._ksPanel8_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmTree;
			// 
			// _ksPanel8_Toolbars_Dock_Area_Right
			// 
			this._ksPanel8_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._ksPanel8_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			this._ksPanel8_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ksPanel8_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(442, 0);
			this._ksPanel8_Toolbars_Dock_Area_Right.Name = "_ksPanel8_Toolbars_Dock_Area_Right";
			this._ksPanel8_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 239);
			this._ksPanel8_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmTree;
			// 
			// _ksPanel8_Toolbars_Dock_Area_Top
			// 
			this._ksPanel8_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._ksPanel8_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			this._ksPanel8_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ksPanel8_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._ksPanel8_Toolbars_Dock_Area_Top.Name = "_ksPanel8_Toolbars_Dock_Area_Top";
			this._ksPanel8_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(442, 0);
			this._ksPanel8_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmTree;
			// 
			// _ksPanel8_Toolbars_Dock_Area_Bottom
			// 
			this._ksPanel8_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._ksPanel8_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			this._ksPanel8_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ksPanel8_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 239);
			this._ksPanel8_Toolbars_Dock_Area_Bottom.Name = "_ksPanel8_Toolbars_Dock_Area_Bottom";
			this._ksPanel8_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(442, 0);
			this._ksPanel8_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmTree;
			// 
			// ksPanel7
			// 
			this.ksPanel7.AutoScroll = false;
			this.ksPanel7.Controls.Add(this.ultraCheckEditor5);
			this.ksPanel7.Controls.Add(this.ultraCheckEditor4);
			this.ksPanel7.Controls.Add(this.ultraCheckEditor3);
			this.ksPanel7.Controls.Add(this.ultraCheckEditor2);
			this.ksPanel7.Controls.Add(this.ultraCheckEditor1);
			this.ksPanel7.Dock = MonoDockStyle.Right;
			this.ksPanel7.Location = new System.Drawing.Point(450, 21);
			this.ksPanel7.Name = "ksPanel7";
			this.ksPanel7.Size = new System.Drawing.Size(291, 239);
			this.ksPanel7.TabIndex = 1;
			// 
			// ultraCheckEditor5
			// 
			appearance1.BackColor = System.Drawing.Color.Transparent;
			this.ultraCheckEditor5.Appearance = appearance1;
			this.ultraCheckEditor5.AutoSize = true;
			this.ultraCheckEditor5.BackColor = System.Drawing.Color.Transparent;
			this.ultraCheckEditor5.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraCheckEditor5.Location = new System.Drawing.Point(6, 95);
			this.ultraCheckEditor5.Name = "ultraCheckEditor5";
			this.ultraCheckEditor5.Size = new System.Drawing.Size(206, 17);
			this.ultraCheckEditor5.TabIndex = 4;
			this.ultraCheckEditor5.Text = "Выводить реквизит в конце строки";
			// 
			// ultraCheckEditor4
			// 
			appearance2.BackColor = System.Drawing.Color.Transparent;
			this.ultraCheckEditor4.Appearance = appearance2;
			this.ultraCheckEditor4.AutoSize = true;
			this.ultraCheckEditor4.BackColor = System.Drawing.Color.Transparent;
			this.ultraCheckEditor4.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraCheckEditor4.Location = new System.Drawing.Point(6, 72);
			this.ultraCheckEditor4.Name = "ultraCheckEditor4";
			this.ultraCheckEditor4.Size = new System.Drawing.Size(228, 17);
			this.ultraCheckEditor4.TabIndex = 3;
			this.ultraCheckEditor4.Text = "Выводить текст, если реквизиты пусты";
			// 
			// ultraCheckEditor3
			// 
			appearance3.BackColor = System.Drawing.Color.Transparent;
			this.ultraCheckEditor3.Appearance = appearance3;
			this.ultraCheckEditor3.AutoSize = true;
			this.ultraCheckEditor3.BackColor = System.Drawing.Color.Transparent;
			this.ultraCheckEditor3.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraCheckEditor3.Location = new System.Drawing.Point(6, 49);
			this.ultraCheckEditor3.Name = "ultraCheckEditor3";
			this.ultraCheckEditor3.Size = new System.Drawing.Size(234, 17);
			this.ultraCheckEditor3.TabIndex = 2;
			this.ultraCheckEditor3.Text = "Выводить постфикс, если реквизит пуст";
			// 
			// ultraCheckEditor2
			// 
			appearance4.BackColor = System.Drawing.Color.Transparent;
			this.ultraCheckEditor2.Appearance = appearance4;
			this.ultraCheckEditor2.AutoSize = true;
			this.ultraCheckEditor2.BackColor = System.Drawing.Color.Transparent;
			this.ultraCheckEditor2.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraCheckEditor2.Location = new System.Drawing.Point(6, 26);
			this.ultraCheckEditor2.Name = "ultraCheckEditor2";
			this.ultraCheckEditor2.Size = new System.Drawing.Size(230, 17);
			this.ultraCheckEditor2.TabIndex = 1;
			this.ultraCheckEditor2.Text = "Выводить префикс, если реквизит пуст";
			// 
			// ultraCheckEditor1
			// 
			appearance5.BackColor = System.Drawing.Color.Transparent;
			this.ultraCheckEditor1.Appearance = appearance5;
			this.ultraCheckEditor1.AutoSize = true;
			this.ultraCheckEditor1.BackColor = System.Drawing.Color.Transparent;
			this.ultraCheckEditor1.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraCheckEditor1.Location = new System.Drawing.Point(6, 3);
			this.ultraCheckEditor1.Name = "ultraCheckEditor1";
			this.ultraCheckEditor1.Size = new System.Drawing.Size(209, 17);
			this.ultraCheckEditor1.TabIndex = 0;
			this.ultraCheckEditor1.Text = "Не выводить одинаковые значения";
			// 
			// ksPanel6
			// 
			this.ksPanel6.AutoScroll = false;
			this.ksPanel6.Controls.Add(this.utePost);
			this.ksPanel6.Controls.Add(this.lblPost);
			this.ksPanel6.Controls.Add(this.utePref);
			this.ksPanel6.Controls.Add(this.lblPref);
			this.ksPanel6.Controls.Add(this.uteFtxt);
			this.ksPanel6.Dock = MonoDockStyle.Bottom;
			this.ksPanel6.Location = new System.Drawing.Point(8, 260);
			this.ksPanel6.Name = "ksPanel6";
			this.ksPanel6.Size = new System.Drawing.Size(733, 33);
			this.ksPanel6.TabIndex = 0;
			// 
			// utePost
			// 
			this.utePost.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.utePost.Location = new System.Drawing.Point(465, 6);
			this.utePost.Name = "utePost";
			this.utePost.Size = new System.Drawing.Size(259, 21);
			this.utePost.TabIndex = 5;
			// 
			// lblPost
			// 
			appearance6.BackColor = System.Drawing.Color.Transparent;
			this.lblPost.Appearance = appearance6;
			this.lblPost.AutoSize = true;
			this.lblPost.Location = new System.Drawing.Point(337, 10);
			this.lblPost.Name = "lblPost";
			this.lblPost.Size = new System.Drawing.Size(117, 14);
			this.lblPost.TabIndex = 4;
			this.lblPost.Text = "Постфикс реквизита:";
			// 
			// utePref
			// 
			this.utePref.Location = new System.Drawing.Point(138, 6);
			this.utePref.Name = "utePref";
			this.utePref.Size = new System.Drawing.Size(185, 21);
			this.utePref.TabIndex = 3;
			// 
			// lblPref
			// 
			appearance7.BackColor = System.Drawing.Color.Transparent;
			this.lblPref.Appearance = appearance7;
			this.lblPref.AutoSize = true;
			this.lblPref.Location = new System.Drawing.Point(9, 10);
			this.lblPref.Name = "lblPref";
			this.lblPref.Size = new System.Drawing.Size(112, 14);
			this.lblPref.TabIndex = 2;
			this.lblPref.Text = "Префикс реквизита:";
			// 
			// uteFtxt
			// 
			this.uteFtxt.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.uteFtxt.Location = new System.Drawing.Point(138, 12);
			this.uteFtxt.Name = "uteFtxt";
			this.uteFtxt.Size = new System.Drawing.Size(586, 21);
			this.uteFtxt.TabIndex = 6;
			// 
			// ksPanel5
			// 
			this.ksPanel5.AutoScroll = false;
			this.ksPanel5.Controls.Add(this.uteName);
			this.ksPanel5.Controls.Add(this.ultraLabel1);
			this.ksPanel5.Dock = MonoDockStyle.Top;
			this.ksPanel5.Location = new System.Drawing.Point(0, 0);
			this.ksPanel5.Name = "ksPanel5";
			this.ksPanel5.Size = new System.Drawing.Size(744, 39);
			this.ksPanel5.TabIndex = 1;
			// 
			// uteName
			// 
			this.uteName.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.uteName.Location = new System.Drawing.Point(169, 8);
			this.uteName.Name = "uteName";
			this.uteName.Size = new System.Drawing.Size(563, 21);
			this.uteName.TabIndex = 1;
			this.uteName.Text = "Наименование нового формата";
			// 
			// ultraLabel1
			// 
			appearance8.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel1.Appearance = appearance8;
			this.ultraLabel1.AutoSize = true;
			this.ultraLabel1.Location = new System.Drawing.Point(12, 12);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(137, 14);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "Наименование формата:";
			// 
			// ksPanel3
			// 
			this.ksPanel3.AutoScroll = false;
			this.ksPanel3.Controls.Add(this.ugbProps);
			this.ksPanel3.Controls.Add(this.btnClose);
			this.ksPanel3.Controls.Add(this.btnSave);
			this.ksPanel3.Controls.Add(this.ultraGroupBox2);
			this.ksPanel3.Dock = MonoDockStyle.Bottom;
			this.ksPanel3.Location = new System.Drawing.Point(0, 335);
			this.ksPanel3.Name = "ksPanel3";
			this.ksPanel3.Size = new System.Drawing.Size(744, 263);
			this.ksPanel3.TabIndex = 1;
			// 
			// ugbProps
			// 
			this.ugbProps.Controls.Add(this.uteInn);
			this.ugbProps.Controls.Add(this.uteCpp);
			this.ugbProps.Controls.Add(this.uce03);
			this.ugbProps.Controls.Add(this.uceCpp);
			this.ugbProps.Controls.Add(this.ucmbCpp);
			this.ugbProps.Controls.Add(this.ultraLabel11);
			this.ugbProps.Controls.Add(this.uceInn);
			this.ugbProps.Controls.Add(this.ucmbInn);
			this.ugbProps.Controls.Add(this.ultraLabel9);
			this.ugbProps.Dock = MonoDockStyle.Top;
			this.ugbProps.Location = new System.Drawing.Point(0, 143);
			this.ugbProps.Name = "ugbProps";
			this.ugbProps.Size = new System.Drawing.Size(744, 82);
			this.ugbProps.TabIndex = 3;
			// 
			// uteInn
			// 
			this.uteInn.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.uteInn.Location = new System.Drawing.Point(61, 13);
			this.uteInn.Name = "uteInn";
			this.uteInn.Size = new System.Drawing.Size(421, 21);
			this.uteInn.TabIndex = 11;
			// 
			// uteCpp
			// 
			this.uteCpp.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.uteCpp.Location = new System.Drawing.Point(61, 47);
			this.uteCpp.Name = "uteCpp";
			this.uteCpp.Size = new System.Drawing.Size(421, 21);
			this.uteCpp.TabIndex = 12;
			// 
			// uce03
			// 
			appearance9.BackColor = System.Drawing.Color.Transparent;
			this.uce03.Appearance = appearance9;
			this.uce03.AutoSize = true;
			this.uce03.BackColor = System.Drawing.Color.Transparent;
			this.uce03.BackColorInternal = System.Drawing.Color.Transparent;
			this.uce03.Location = new System.Drawing.Point(17, 57);
			this.uce03.Name = "uce03";
			this.uce03.Size = new System.Drawing.Size(328, 17);
			this.uce03.TabIndex = 10;
			this.uce03.Text = "Не добавлять наименование банка к населенному пункту";
			// 
			// uceCpp
			// 
			this.uceCpp.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
			appearance10.BackColor = System.Drawing.Color.Transparent;
			this.uceCpp.Appearance = appearance10;
			this.uceCpp.AutoSize = true;
			this.uceCpp.BackColor = System.Drawing.Color.Transparent;
			this.uceCpp.BackColorInternal = System.Drawing.Color.Transparent;
			this.uceCpp.Location = new System.Drawing.Point(503, 33);
			this.uceCpp.Name = "uceCpp";
			this.uceCpp.Size = new System.Drawing.Size(214, 17);
			this.uceCpp.TabIndex = 9;
			this.uceCpp.Text = "Использовать текстовое выражение";
			this.uceCpp.CheckedChanged += new System.EventHandler(this.OnCppCheckedChanged);
			// 
			// ucmbCpp
			// 
			this.ucmbCpp.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.ucmbCpp.DropDownStyle = MonoDropDownStyle.DropDown;
			this.ucmbCpp.Location = new System.Drawing.Point(61, 30);
			this.ucmbCpp.Name = "ucmbCpp";
			this.ucmbCpp.Size = new System.Drawing.Size(421, 21);
			this.ucmbCpp.TabIndex = 8;
			// 
			// ultraLabel11
			// 
			appearance11.BackColor = System.Drawing.Color.Transparent;
			appearance11.BorderColor = System.Drawing.Color.Transparent;
			this.ultraLabel11.Appearance = appearance11;
			this.ultraLabel11.AutoSize = true;
			this.ultraLabel11.Location = new System.Drawing.Point(12, 34);
			this.ultraLabel11.Name = "ultraLabel11";
			this.ultraLabel11.Size = new System.Drawing.Size(31, 14);
			this.ultraLabel11.TabIndex = 7;
			this.ultraLabel11.Text = "КПП:";
			// 
			// uceInn
			// 
			this.uceInn.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
			appearance12.BackColor = System.Drawing.Color.Transparent;
			this.uceInn.Appearance = appearance12;
			this.uceInn.AutoSize = true;
			this.uceInn.BackColor = System.Drawing.Color.Transparent;
			this.uceInn.BackColorInternal = System.Drawing.Color.Transparent;
			this.uceInn.Location = new System.Drawing.Point(503, 9);
			this.uceInn.Name = "uceInn";
			this.uceInn.Size = new System.Drawing.Size(214, 17);
			this.uceInn.TabIndex = 6;
			this.uceInn.Text = "Использовать текстовое выражение";
			this.uceInn.CheckedChanged += new System.EventHandler(this.OnInnCheckedChanged);
			// 
			// ucmbInn
			// 
			this.ucmbInn.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.ucmbInn.DropDownStyle = MonoDropDownStyle.DropDown;
			this.ucmbInn.Location = new System.Drawing.Point(61, 6);
			this.ucmbInn.Name = "ucmbInn";
			this.ucmbInn.Size = new System.Drawing.Size(421, 21);
			this.ucmbInn.TabIndex = 5;
			// 
			// ultraLabel9
			// 
			appearance13.BackColor = System.Drawing.Color.Transparent;
			appearance13.BorderColor = System.Drawing.Color.Transparent;
			this.ultraLabel9.Appearance = appearance13;
			this.ultraLabel9.AutoSize = true;
			this.ultraLabel9.Location = new System.Drawing.Point(12, 10);
			this.ultraLabel9.Name = "ultraLabel9";
			this.ultraLabel9.Size = new System.Drawing.Size(32, 14);
			this.ultraLabel9.TabIndex = 3;
			this.ultraLabel9.Text = "ИНН:";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			this.btnClose.DialogResult = MonoDialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(652, 234);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Закрыть";
			// 
			// btnSave
			// 
			this.btnSave.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			this.btnSave.Location = new System.Drawing.Point(566, 234);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(80, 23);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "Сохранить";
			// 
			// ultraGroupBox2
			// 
			this.ultraGroupBox2.Controls.Add(this.utePostGrp);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel8);
			this.ultraGroupBox2.Controls.Add(this.utePrefGrp);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel7);
			this.ultraGroupBox2.Controls.Add(this.utePostStr);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel6);
			this.ultraGroupBox2.Controls.Add(this.utePrefStr);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel5);
			this.ultraGroupBox2.Controls.Add(this.uteDelimiter);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel4);
			this.ultraGroupBox2.Dock = MonoDockStyle.Top;
			this.ultraGroupBox2.Location = new System.Drawing.Point(0, 0);
			this.ultraGroupBox2.Name = "ultraGroupBox2";
			this.ultraGroupBox2.Size = new System.Drawing.Size(744, 143);
			this.ultraGroupBox2.TabIndex = 0;
			this.ultraGroupBox2.Text = "Настройка реквизитов строк";
			// 
			// utePostGrp
			// 
			this.utePostGrp.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.utePostGrp.Location = new System.Drawing.Point(216, 115);
			this.utePostGrp.Name = "utePostGrp";
			this.utePostGrp.Size = new System.Drawing.Size(516, 21);
			this.utePostGrp.TabIndex = 11;
			// 
			// ultraLabel8
			// 
			appearance14.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel8.Appearance = appearance14;
			this.ultraLabel8.AutoSize = true;
			this.ultraLabel8.Location = new System.Drawing.Point(12, 119);
			this.ultraLabel8.Name = "ultraLabel8";
			this.ultraLabel8.Size = new System.Drawing.Size(187, 14);
			this.ultraLabel8.TabIndex = 10;
			this.ultraLabel8.Text = "Постфикс сгруппированных строк:";
			// 
			// utePrefGrp
			// 
			this.utePrefGrp.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.utePrefGrp.Location = new System.Drawing.Point(216, 91);
			this.utePrefGrp.Name = "utePrefGrp";
			this.utePrefGrp.Size = new System.Drawing.Size(516, 21);
			this.utePrefGrp.TabIndex = 9;
			// 
			// ultraLabel7
			// 
			appearance15.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel7.Appearance = appearance15;
			this.ultraLabel7.AutoSize = true;
			this.ultraLabel7.Location = new System.Drawing.Point(12, 95);
			this.ultraLabel7.Name = "ultraLabel7";
			this.ultraLabel7.Size = new System.Drawing.Size(182, 14);
			this.ultraLabel7.TabIndex = 8;
			this.ultraLabel7.Text = "Префикс сгруппированных строк:";
			// 
			// utePostStr
			// 
			this.utePostStr.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.utePostStr.Location = new System.Drawing.Point(216, 67);
			this.utePostStr.Name = "utePostStr";
			this.utePostStr.Size = new System.Drawing.Size(516, 21);
			this.utePostStr.TabIndex = 7;
			// 
			// ultraLabel6
			// 
			appearance16.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel6.Appearance = appearance16;
			this.ultraLabel6.AutoSize = true;
			this.ultraLabel6.Location = new System.Drawing.Point(12, 71);
			this.ultraLabel6.Name = "ultraLabel6";
			this.ultraLabel6.Size = new System.Drawing.Size(92, 14);
			this.ultraLabel6.TabIndex = 6;
			this.ultraLabel6.Text = "Постфикс строк:";
			// 
			// utePrefStr
			// 
			this.utePrefStr.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.utePrefStr.Location = new System.Drawing.Point(216, 43);
			this.utePrefStr.Name = "utePrefStr";
			this.utePrefStr.Size = new System.Drawing.Size(516, 21);
			this.utePrefStr.TabIndex = 5;
			// 
			// ultraLabel5
			// 
			appearance17.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel5.Appearance = appearance17;
			this.ultraLabel5.AutoSize = true;
			this.ultraLabel5.Location = new System.Drawing.Point(12, 47);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(87, 14);
			this.ultraLabel5.TabIndex = 4;
			this.ultraLabel5.Text = "Префикс строк:";
			// 
			// uteDelimiter
			// 
			this.uteDelimiter.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.uteDelimiter.Location = new System.Drawing.Point(216, 19);
			this.uteDelimiter.Name = "uteDelimiter";
			this.uteDelimiter.Size = new System.Drawing.Size(516, 21);
			this.uteDelimiter.TabIndex = 3;
			// 
			// ultraLabel4
			// 
			appearance18.BackColor = System.Drawing.Color.Transparent;
			appearance18.BorderColor = System.Drawing.Color.Transparent;
			this.ultraLabel4.Appearance = appearance18;
			this.ultraLabel4.AutoSize = true;
			this.ultraLabel4.Location = new System.Drawing.Point(12, 23);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(109, 14);
			this.ultraLabel4.TabIndex = 2;
			this.ultraLabel4.Text = "Разделитель строк:";
			// 
			// _AutomatFPOView_Toolbars_Dock_Area_Left
			// 
			this._AutomatFPOView_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._AutomatFPOView_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			this._AutomatFPOView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._AutomatFPOView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._AutomatFPOView_Toolbars_Dock_Area_Left.Name = "_AutomatFPOView_Toolbars_Dock_Area_Left";
			this._AutomatFPOView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 598);
			this._AutomatFPOView_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmMain;
			// 
			// _AutomatFPOView_Toolbars_Dock_Area_Right
			// 
			this._AutomatFPOView_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._AutomatFPOView_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			this._AutomatFPOView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._AutomatFPOView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(744, 0);
			this._AutomatFPOView_Toolbars_Dock_Area_Right.Name = "_AutomatFPOView_Toolbars_Dock_Area_Right";
			this._AutomatFPOView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 598);
			this._AutomatFPOView_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmMain;
			// 
			// _AutomatFPOView_Toolbars_Dock_Area_Top
			// 
			this._AutomatFPOView_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._AutomatFPOView_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			this._AutomatFPOView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._AutomatFPOView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._AutomatFPOView_Toolbars_Dock_Area_Top.Name = "_AutomatFPOView_Toolbars_Dock_Area_Top";
			this._AutomatFPOView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(744, 0);
			this._AutomatFPOView_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmMain;
			// 
			// _AutomatFPOView_Toolbars_Dock_Area_Bottom
			// 
			this._AutomatFPOView_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._AutomatFPOView_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			this._AutomatFPOView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._AutomatFPOView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 598);
			this._AutomatFPOView_Toolbars_Dock_Area_Bottom.Name = "_AutomatFPOView_Toolbars_Dock_Area_Bottom";
			this._AutomatFPOView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(744, 0);
			this._AutomatFPOView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmMain;
			// 
			// AutomatFPOView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.Caption = "Формат реквизитов";
			this.Size = new System.Drawing.Size(800, 600);
			this.Controls.Add(this.ksPanel1);
			this.Controls.Add(this._AutomatFPOView_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._AutomatFPOView_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._AutomatFPOView_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._AutomatFPOView_Toolbars_Dock_Area_Bottom);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(640, 600);
			this.Name = "AutomatFPOView";
			this.ShowInTaskbar = false;
			this.Text = "Формат реквизитов";
			this.ksPanel1.ResumeLayout(false);
			this.ksPanel2.ResumeLayout(false);
			this.ksPanel4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ksPanel8.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._mainTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utmTree)).EndInit();
			this.ksPanel7.ResumeLayout(false);
			this.ksPanel7.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor1)).EndInit();
			this.ksPanel6.ResumeLayout(false);
			this.ksPanel6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.utePost)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utePref)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteFtxt)).EndInit();
			this.ksPanel5.ResumeLayout(false);
			this.ksPanel5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteName)).EndInit();
			this.ksPanel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ugbProps)).EndInit();
			this.ugbProps.ResumeLayout(false);
			this.ugbProps.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteInn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteCpp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uce03)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uceCpp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ucmbCpp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uceInn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ucmbInn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
			this.ultraGroupBox2.ResumeLayout(false);
			this.ultraGroupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.utePostGrp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utePrefGrp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utePostStr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utePrefStr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteDelimiter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utmMain)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
