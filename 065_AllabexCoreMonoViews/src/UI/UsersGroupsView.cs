/*
 * Shows a tree of users and groups in a nested form and reports the user's choice as a view event.
 * Draw runs Configure, which reads the multi-select mode and the preset UIDs from the outcome
 * identifier, builds the tree from the model with checkboxes only in multi-select mode, ticks the
 * preset nodes and sets toolbar images. Draw then sets the caption and attaches the search
 * toolbar. Ticking a node cascades its state down to its descendants and recomputes each ancestor.
 * OK, double-click and Cancel all end in GenerateEvent, which wraps a UID-keyed dictionary, or
 * null for cancel, in a SelectedViewEventArgs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.MonoViews.UI {
	/// <summary>
	/// Выбор пользователей и групп [представление]
	/// </summary>
	public class UsersGroupsView : NestedFormView, IUsersGroupsView, IToolbarForm {
		#region Ссылки на моб. компоненты

		/// <summary>
		/// Панель управления
		/// </summary>
		private KSPanel ksPanel1;
		
		
		/// <summary>
		/// Assigned in Draw; OnLoad calls Activate on it, so a null reference results if OnLoad
		/// runs before Draw.
		/// </summary>
		protected SearchToolbar SearchToolbar { get; set; }

		/// <summary>
		/// Form-level toolbar manager, exposed through ToolbarsManager; it owns the
		/// btnMark/btnUnmark tools whose images BuildToolBar sets.
		/// </summary>
		private Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager;

		protected KSPanel ksPanel3;
		private KSPanel ksPanel2;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _UsersGroupsView_Toolbars_Dock_Area_Left;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _UsersGroupsView_Toolbars_Dock_Area_Right;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _UsersGroupsView_Toolbars_Dock_Area_Bottom;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _UsersGroupsView_Toolbars_Dock_Area_Top;
		/// <summary>
		/// Дерево аккаунтов
		/// </summary>
		private MonoTree ultraTree1;
		/// <summary>
		/// Ссылка на компонент кнопки "Отмена"
		/// </summary>
		private MonoButton btnCancel;
		/// <summary>
		/// Ссылка на компонент кнопки "Выбрать"
		/// </summary>
		private MonoButton btnOK;
		/// <summary>
		/// инфо. панель
		/// </summary>
		protected KSPanel additionalInfoPanel;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _ksPanel3_Toolbars_Dock_Area_Left;
		/// <summary>
		/// Separate toolbar manager for the dock areas around the tree panel; Draw hands it to
		/// SearchToolbar.
		/// </summary>
		private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmTree;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _ksPanel3_Toolbars_Dock_Area_Right;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _ksPanel3_Toolbars_Dock_Area_Bottom;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _ksPanel3_Toolbars_Dock_Area_Top;
		#endregion

		/// <summary>
		/// Copied from Identifier.MultiSelect in Configure; decides whether the tree gets
		/// checkboxes and whether the toolbar images are loaded.
		/// </summary>
		private bool m_multiSelect;
		/// <summary>
		/// UID strings to tick after each build; null means nothing is preset.
		/// </summary>
		private List<string> m_checkedLinks;

		/// <summary>
		/// Контейнер компонентов
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		

		/// <summary>
		/// Passed to TreeBuilder.Build on every rebuild; Configure sets it before the first build.
		/// </summary>
		private string MainTreeProfileKey {
			get;
			set;
		}

		/// <summary>
		/// Идентификатор исхода
		/// </summary>
		private Core.DomainObjects.OutcomeIdentifiers.UsersGroupsIdentifier Identifier {
			get {
				// A hard cast, so an OutcomeIdentifier of any other type throws
				// InvalidCastException here.
				return (Core.DomainObjects.OutcomeIdentifiers.UsersGroupsIdentifier)OutcomeInfo.OutcomeIdentifier;
			}
		}

		/// <summary>
		/// конструктор
		/// </summary>
		public UsersGroupsView() {
			InitializeComponent();
			this.Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("users");
		}

		/// <summary>
		/// Дерево аккаунтов
		/// </summary>
		public MonoTree MainTree {
			get {
				return this.ultraTree1;
			}
		}

		#region Члены IBaseToolView Members

		/// <summary>
		/// Менеджер панелей инструментов
		/// </summary>
		public Core.MonoControls.ToolBar.ToolbarsManager ToolbarsManager {
			get {
				return ultraToolbarsManager; 
			}

		}


		#endregion

		/// <summary>
		/// Строит дерево в UltraTree
		/// </summary>
		public void BuildUltraTree(bool check) {
			MainTree.BeginUpdate();
			try {
				MainTree.Nodes.Clear();
				// The check flag turns checkboxes on; every node comes from CreateUltraTreeNode,
				// so each Tag holds its source tree node.
				TreeBuilder.Build(MainTree, ((IUsersGroupsModel)OutcomeInfo).TreeOutcome.Tree, false, check, MainTreeProfileKey, CreateUltraTreeNode);


			} finally {
				// In finally so tree updates resume even when Build throws.
				MainTree.EndUpdate();
			}

			/* выделить активный узел дерева */
			if (MainTree.ActiveNode !=null ) {
				MainTree.ActiveNode.Selected = true;
			}
		}


		/// <summary>
		/// Создает UltraTreeNode c требуемыми параметрами.
		/// </summary>
		/// <param name="item">исходный узел</param>
		private MonoTreeNode CreateUltraTreeNode(Tree.INode<INavigationItem> item) {

			MonoTreeNode node = new MonoTreeNode(item.Data.NodeId, item.Data.Name);
			// Every lookup below reads the UsersGroupsItem back through this Tag, so nodes built
			// another way would break those casts.
			node.Tag = item;

			


			return node;
		}

		/// <summary>
		/// Формирует дерево
		/// </summary>
		public override void Configure() {
			// Hides the panel and sets the form name and profile key before the first build, which
			// reads the key.
			this.additionalInfoPanel.Visible = false;

			this.Name = "UsersGroups";
			this.MainTreeProfileKey = "USERSGROUPS";
			m_multiSelect = this.Identifier.MultiSelect;
			m_checkedLinks = this.Identifier.CheckedLinks;

			// Without a select button the view only browses: OK is hidden, Cancel becomes a close
			// button, and OnLoad skips the double-click pick.
			if (!this.Identifier.VisibleSelectButton) {
				this.btnOK.Visible = false;
				this.btnCancel.Text = "Закрыть";
			}

			TreeUtils.Configure(MainTree, true);

			this.BuildUltraTree(m_multiSelect);
			// Runs with whatever AfterCheck handlers are attached at that moment; this class
			// attaches its own in OnLoad.
			this.SetCheck();

			BuildToolBar();

			base.Configure();
		}

		

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			// In the designer the tree has no model data and SearchToolbar is unset, so the
			// runtime wiring is skipped.
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) {
				return;
			}

			SearchToolbar.Activate(false);

			// Double-click picks the active node, so it is wired only when picking is allowed;
			// OnFormViewClosed removes it.
			if (this.btnOK.Visible) {
				this.MainTree.DoubleClick += new EventHandler(OnMainTreeDoubleClick);
			}

			MainTree.AfterCheck += new AfterNodeCheckEventHandler(OnMainTreeAfterCheck);
			ControlUtils.SetFocus(this.MainTree);
		}

		/// <summary>
		/// Установка чекбоксов
		/// </summary>
		private void SetCheck() {
			if (m_checkedLinks == null) return;

			foreach (string link in m_checkedLinks) {
				// A UID can sit on several nodes, such as a user listed under more than one group,
				// so every match is ticked.
				List<MonoTreeNode> nodes = GetNodesByUid(MainTree, link);
				if (nodes != null && nodes.Count > 0) {
					foreach (MonoTreeNode node in nodes) {
						node.CheckedState = CheckState.Checked;
					}
				}
			}
		}

		/// <summary>
		/// Получить нод по uid
		/// </summary>
		/// <param name="tree">дерево</param>
		/// <param name="uid">uid</param>
		/// <returns>Нод</returns>
		private List<MonoTreeNode> GetNodesByUid(MonoTree tree, string uid) {
			// Returns null for an empty tree; callers must check for both null and an empty list.
			if (tree == null || tree.Nodes.Count == 0) return null;
			// The UID and the link are compared as objects, so they match only as equal strings:
			// "42" matches "42" but not "042".
			return TreeUtils.FindAll(tree, uid, (node_, uid_) => object.Equals(((node_.Tag as INode<INavigationItem>).Data as UsersGroupsItem).UID, uid_));
		}

		/// <summary>
		/// Обработчик события двойного щелчка мыши по ячейке
		/// </summary>
		private void OnMainTreeDoubleClick(object sender, EventArgs e) {
			GenerateEvent(GetActiveUid());
			// Fires the single active node's UID regardless of multi-select mode, then closes the
			// form.
			this.Close();
		}

		/// <summary>
		/// Обработчик события отметки чекбоксов
		/// </summary>
		void OnMainTreeAfterCheck(object sender, NodeEventArgs e) {
			// Setting child and ancestor states below raises AfterCheck again; detaching first
			// stops this handler from re-entering for every node it changes.
			MainTree.AfterCheck -= new AfterNodeCheckEventHandler(OnMainTreeAfterCheck);
			try {
				// Indeterminate is a derived parent state, so it is not pushed down to children.
				if (e.TreeNode.CheckedState != CheckState.Indeterminate) {
					TreeUtils.SetCheckStateAllChild(e.TreeNode, e.TreeNode.CheckedState);
				}

				// Operate the parent.
				if (e.TreeNode.Parent != null) {
					for (MonoTreeNode parent = e.TreeNode.Parent; parent != null; parent = parent.Parent) {
						// Each ancestor takes the state scanned from its descendants: Checked when
						// all are checked, Unchecked when none are, otherwise Indeterminate.
						parent.CheckedState = TreeUtils.ScanCheckState(parent);
					}
				}

			} finally {
				MainTree.AfterCheck += new AfterNodeCheckEventHandler(OnMainTreeAfterCheck);
			}
		}

		/// <summary>
		/// Tool images are loaded only in multi-select mode; the keys must match the tools
		/// registered in InitializeComponent.
		/// </summary>
		private void BuildToolBar() {
			if (m_multiSelect) {
				//Пометить для выбора все
				this.ToolbarsManager.Tools["btnMark"].Image = ResourceProvider.ResourceProvider.LoadImage("galka");
				this.ToolbarsManager.Tools["btnMark"].Image = ResourceProvider.ResourceProvider.LoadImage("galka32");
				//Убрать все пометки
				this.ToolbarsManager.Tools["btnUnmark"].Image = ResourceProvider.ResourceProvider.LoadImage("unmark");
				this.ToolbarsManager.Tools["btnUnmark"].Image = ResourceProvider.ResourceProvider.LoadImage("unmark32");

			}
		}

		/// <summary>
		/// При событии OnClosed
		/// </summary>
		/// <param name="sender">Отправитель</param>
		/// <param name="e">Аргументы</param>
		protected override void OnFormViewClosed(object sender, MonoFormClosedEventArgs e) {

			this.MainTree.DoubleClick -= new EventHandler(OnMainTreeDoubleClick);

			base.OnFormViewClosed(sender, e);
		}

		private void Toolbar_ToolClick(object sender, EventArgs e) {
		}

		#region Члены IView Members

		/// <summary>
		/// Вывод в конечный визуальный контейнер
		/// </summary>
		/// <param name="viewState"></param>
		public override void Draw(IViewState viewState) {
			this.Configure();

			/* определение заголовка */
			string title = !string.IsNullOrEmpty(((IUsersGroupsModel)OutcomeInfo).Title) ? ((IUsersGroupsModel)OutcomeInfo).Title : "Пользователи и группы";


			if (OutcomeInfo.DataSource != null) {
				// Prefixes the data source name, e.g. source "Main" and title "Users" give "[Main]
				// Users".
				title = string.Format("[{0}] {1}", OutcomeInfo.DataSource.Name, title);
			}

			this.Caption = title;

			FormUtils.SetPlatformSpecificFont(this);
			// Created after Configure so it wraps the fully built tree.
			SearchToolbar = new SearchToolbar(this.ksPanel3, utmTree, this.MainTree, false);
			base.Draw(viewState);
		}

		/// <summary>
		/// Обновление вывода в конечный визуальный контейнер
		/// </summary>
		/// <param name="viewState"></param>
		public override void RefreshView(IViewState viewState) {
			this.SaveProfile();
			// A refresh builds with checkboxes only in multi-select mode and re-applies the preset
			// ticks without cascading them.
			this.BuildUltraTree(m_multiSelect);
			MainTree.AfterCheck -= new AfterNodeCheckEventHandler(OnMainTreeAfterCheck);
			this.SetCheck();
			MainTree.AfterCheck += new AfterNodeCheckEventHandler(OnMainTreeAfterCheck);
			base.RefreshView(viewState);
		}

		/// <summary>
		/// Доступен ли заданный инструмент для узла
		/// </summary>
		public bool IsEnabledTool(INode<INavigationItem> node) {
			return true;
		}

		#endregion

		#region события

		private void btnOK_Click(object sender, EventArgs e) {
			// Reads the mode from the identifier; single mode sends at most the active node, multi
			// mode sends every ticked node.
			Dictionary<int, string[]> uids = (!this.Identifier.MultiSelect) ? GetActiveUid() : GetCheckedUids();
			GenerateEvent(uids);
		}

		/// <summary>
		/// GetActiveUid
		/// </summary>
		private Dictionary<int, string[]> GetActiveUid() {
			Dictionary<int, string[]> result = new Dictionary<int, string[]>();
			int uid = 0;
			if (this.MainTree.ActiveNode != null) {
				// Nodes whose UID is not an integer are skipped, so a UID "42" yields {42:
				// [DefaultName, Note, Type]} while "abc" yields an empty dictionary; no active
				// node also gives an empty one.
				if (Int32.TryParse(((this.MainTree.ActiveNode.Tag as INode<INavigationItem>).Data as UsersGroupsItem).UID, out uid)) {
					result.Add(uid, new string[] { ((this.MainTree.ActiveNode.Tag as INode<INavigationItem>).Data as UsersGroupsItem).DefaultName, ((this.MainTree.ActiveNode.Tag as INode<INavigationItem>).Data as UsersGroupsItem).Note, ((this.MainTree.ActiveNode.Tag as INode<INavigationItem>).Data as UsersGroupsItem).Type });
				}
			}
			return result;
		}

		/// <summary>
		/// GetCheckedUids
		/// </summary>
		private Dictionary<int, string[]> GetCheckedUids() {
			int n = 0;
			// FindCheckedNodes collects ticked nodes and Distinct drops repeats with the same UID
			// string. The predicate stores the parsed value in n, and because LINQ streams one
			// element at a time, ToDictionary reads n for that same node, e.g. ticked UIDs "7",
			// "7", "x" give one entry keyed 7.
			return TreeUtils.FindCheckedNodes(MainTree, true).Distinct(new UsersGroupsNodeComparer()).Where(node => Int32.TryParse(((node.Tag as INode<INavigationItem>).Data as UsersGroupsItem).UID, out n)).ToDictionary(node => n, node => new string[] { ((node.Tag as INode<INavigationItem>).Data as UsersGroupsItem).DefaultName, ((node.Tag as INode<INavigationItem>).Data as UsersGroupsItem).Note, ((node.Tag as INode<INavigationItem>).Data as UsersGroupsItem).Type });
		}

		private void btnCancel_Click(object sender, EventArgs e) {
			// Null marks cancellation: GenerateEvent then sends no requisites.
			GenerateEvent(null);
		}

		/// <summary>
		/// GenerateEvent
		/// </summary>
		/// <param name="uids">Key - UID, String[] - (0)DefaultName, (1)Note, (2)Type</param>
		private void GenerateEvent(Dictionary<int, string[]> uids) {
			DictionaryList requisites = null;
			if (uids != null) {
				// One row with a single "uids" key holding the whole dictionary; an empty
				// selection still sends a row.
				requisites = new DictionaryList(new List<Dictionary<string, object>>() { new Dictionary<string, object>() { { "uids", uids } } });
			}
			SelectedViewEventArgs args = new SelectedViewEventArgs(OutcomeInfo, requisites);
			FireViewEvent(args);
		}

		#endregion

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The toolbar "UltraToolbar1" shows btnMark and btnUnmark, and both keys are also added to
		/// the manager's Tools collection, which is what ToolbarsManager.Tools["btnMark"] looks up.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			Core.MonoControls.ToolBar.Toolbar c = new Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
			Core.MonoControls.ToolBar.ButtonTool d = new Core.MonoControls.ToolBar.ButtonTool("btnMark");
			Core.MonoControls.ToolBar.ButtonTool e = new Core.MonoControls.ToolBar.ButtonTool("btnUnmark");
			Core.MonoControls.ToolBar.ButtonTool f = new Core.MonoControls.ToolBar.ButtonTool("btnMark");
			Core.MonoControls.ToolBar.ButtonTool h = new Core.MonoControls.ToolBar.ButtonTool("btnUnmark");
			
			
			this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.ksPanel3 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.ultraTree1 = new Allabex.Core.MonoControls.MonoWinTree.MonoTree();
			this._ksPanel3_Toolbars_Dock_Area_Left = new Core.MonoControls.ToolBar.ToolbarsDockArea();
			this.utmTree = new Core.MonoControls.ToolBar.ToolbarsManager(this.components);
			this._ksPanel3_Toolbars_Dock_Area_Right = new Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._ksPanel3_Toolbars_Dock_Area_Bottom = new Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._ksPanel3_Toolbars_Dock_Area_Top = new Core.MonoControls.ToolBar.ToolbarsDockArea();
			this.additionalInfoPanel = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.ksPanel2 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.btnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.ultraToolbarsManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
			this._UsersGroupsView_Toolbars_Dock_Area_Left = new Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._UsersGroupsView_Toolbars_Dock_Area_Right = new Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._UsersGroupsView_Toolbars_Dock_Area_Top = new Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._UsersGroupsView_Toolbars_Dock_Area_Bottom = new Core.MonoControls.ToolBar.ToolbarsDockArea();
			this.ksPanel1.SuspendLayout();
			this.ksPanel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.utmTree)).BeginInit();
			this.ksPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
			this.SuspendLayout();
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.ksPanel3);
			this.ksPanel1.Controls.Add(this.additionalInfoPanel);
			this.ksPanel1.Controls.Add(this.ksPanel2);
			this.ksPanel1.Dock = Core.MonoControls.MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 27);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(464, 415);
			this.ksPanel1.TabIndex = 0;
			// 
			// ksPanel3
			// 
			this.ksPanel3.AutoScroll = false;
			this.ksPanel3.Controls.Add(this.ultraTree1);
			this.ksPanel3.Controls.Add(this._ksPanel3_Toolbars_Dock_Area_Left);
			this.ksPanel3.Controls.Add(this._ksPanel3_Toolbars_Dock_Area_Right);
			this.ksPanel3.Controls.Add(this._ksPanel3_Toolbars_Dock_Area_Bottom);
			this.ksPanel3.Controls.Add(this._ksPanel3_Toolbars_Dock_Area_Top);
			this.ksPanel3.Dock = Core.MonoControls.MonoDockStyle.Fill;
			this.ksPanel3.Location = new System.Drawing.Point(0, 73);
			this.ksPanel3.Name = "ksPanel3";
			this.ksPanel3.Padding = new Core.MonoControls.MonoPadding(7);
			this.ksPanel3.Size = new System.Drawing.Size(464, 301);
			this.ksPanel3.TabIndex = 1;
			// 
			// ultraTree1
			// 
			this.ultraTree1.Dock = Core.MonoControls.MonoDockStyle.Fill;
			this.ultraTree1.Location = new System.Drawing.Point(7, 7);
			this.ultraTree1.Name = "ultraTree1";
			this.ultraTree1.Size = new System.Drawing.Size(450, 287);
			this.ultraTree1.TabIndex = 0;
			// 
			// _ksPanel3_Toolbars_Dock_Area_Left
			// 
			this._ksPanel3_Toolbars_Dock_Area_Left.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Left;
			this._ksPanel3_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(7, 7);
			this._ksPanel3_Toolbars_Dock_Area_Left.Name = "_ksPanel3_Toolbars_Dock_Area_Left";
			this._ksPanel3_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 287);
			this._ksPanel3_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmTree;
			// 
			// _ksPanel3_Toolbars_Dock_Area_Right
			// 
			this._ksPanel3_Toolbars_Dock_Area_Right.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Right;
			this._ksPanel3_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(457, 7);
			this._ksPanel3_Toolbars_Dock_Area_Right.Name = "_ksPanel3_Toolbars_Dock_Area_Right";
			this._ksPanel3_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 287);
			this._ksPanel3_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmTree;
			// 
			// _ksPanel3_Toolbars_Dock_Area_Bottom
			// 
			this._ksPanel3_Toolbars_Dock_Area_Bottom.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Bottom;
			this._ksPanel3_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(7, 294);
			this._ksPanel3_Toolbars_Dock_Area_Bottom.Name = "_ksPanel3_Toolbars_Dock_Area_Bottom";
			this._ksPanel3_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(450, 0);
			this._ksPanel3_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmTree;
			// 
			// _ksPanel3_Toolbars_Dock_Area_Top
			// 
			this._ksPanel3_Toolbars_Dock_Area_Top.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Top;
			this._ksPanel3_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(7, 7);
			this._ksPanel3_Toolbars_Dock_Area_Top.Name = "_ksPanel3_Toolbars_Dock_Area_Top";
			this._ksPanel3_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(450, 0);
			this._ksPanel3_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmTree;
			// 
			// additionalInfoPanel
			// 
			this.additionalInfoPanel.AutoScroll = false;
			this.additionalInfoPanel.Dock = Core.MonoControls.MonoDockStyle.Top;
			this.additionalInfoPanel.Location = new System.Drawing.Point(0, 0);
			this.additionalInfoPanel.Name = "additionalInfoPanel";
			this.additionalInfoPanel.Size = new System.Drawing.Size(464, 73);
			this.additionalInfoPanel.TabIndex = 1;
			// 
			// ksPanel2
			// 
			this.ksPanel2.AutoScroll = false;
			this.ksPanel2.Controls.Add(this.btnCancel);
			this.ksPanel2.Controls.Add(this.btnOK);
			this.ksPanel2.Dock = Core.MonoControls.MonoDockStyle.Bottom;
			this.ksPanel2.Location = new System.Drawing.Point(0, 374);
			this.ksPanel2.Name = "ksPanel2";
			this.ksPanel2.Size = new System.Drawing.Size(464, 41);
			this.ksPanel2.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Right | Core.MonoControls.MonoAnchorStyles.Bottom)));
			this.btnCancel.DialogResult = Core.MonoControls.MonoDialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(382, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Right | Core.MonoControls.MonoAnchorStyles.Bottom)));
			this.btnOK.DialogResult = Core.MonoControls.MonoDialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(301, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "Выбрать";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ultraToolbarsManager
			// 
			c.Tools.AddRange(new Core.MonoControls.ToolBar.ToolBase[] {
									d,
									e});
			this.ultraToolbarsManager.Toolbars.Add(c);
			this.ultraToolbarsManager.Tools.AddRange(new Core.MonoControls.ToolBar.ToolBase[] {
									f,
									h});
			// 
			// _UsersGroupsView_Toolbars_Dock_Area_Left
			// 
			this._UsersGroupsView_Toolbars_Dock_Area_Left.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Left;
			this._UsersGroupsView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
			this._UsersGroupsView_Toolbars_Dock_Area_Left.Name = "_UsersGroupsView_Toolbars_Dock_Area_Left";
			this._UsersGroupsView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 415);
			this._UsersGroupsView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _UsersGroupsView_Toolbars_Dock_Area_Right
			// 
			this._UsersGroupsView_Toolbars_Dock_Area_Right.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Right;
			this._UsersGroupsView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(464, 27);
			this._UsersGroupsView_Toolbars_Dock_Area_Right.Name = "_UsersGroupsView_Toolbars_Dock_Area_Right";
			this._UsersGroupsView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 415);
			this._UsersGroupsView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _UsersGroupsView_Toolbars_Dock_Area_Top
			// 
			this._UsersGroupsView_Toolbars_Dock_Area_Top.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Top;
			this._UsersGroupsView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._UsersGroupsView_Toolbars_Dock_Area_Top.Name = "_UsersGroupsView_Toolbars_Dock_Area_Top";
			this._UsersGroupsView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(464, 27);
			this._UsersGroupsView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _UsersGroupsView_Toolbars_Dock_Area_Bottom
			// 
			this._UsersGroupsView_Toolbars_Dock_Area_Bottom.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Bottom;
			this._UsersGroupsView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 442);
			this._UsersGroupsView_Toolbars_Dock_Area_Bottom.Name = "_UsersGroupsView_Toolbars_Dock_Area_Bottom";
			this._UsersGroupsView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(464, 0);
			this._UsersGroupsView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// UsersGroupsView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = Core.MonoControls.AutoScaleMode.Font;
			this.Caption = "Пользователи и группы";
			this.Size = new System.Drawing.Size(464, 442);
			this.Controls.Add(this.ksPanel1);
			this.Controls.Add(this._UsersGroupsView_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._UsersGroupsView_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._UsersGroupsView_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._UsersGroupsView_Toolbars_Dock_Area_Top);
			this.Name = "UsersGroupsView";
			this.Text = "Пользователи и группы";
			this.ksPanel1.ResumeLayout(false);
			this.ksPanel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.utmTree)).EndInit();
			this.ksPanel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
			this.ResumeLayout(false);

		}
		
		
		#region NodeSearcher
		
		/// <summary>
		/// Turns a node into the same [DefaultName, Note, Type] array that GenerateEvent documents.
		/// </summary>
		static private Func<MonoTreeNode, string[]> UsersGroupsSerializer = node => { return new string[] { ((node.Tag as INode<INavigationItem>).Data as UsersGroupsItem).DefaultName, ((node.Tag as INode<INavigationItem>).Data as UsersGroupsItem).Note, ((node.Tag as INode<INavigationItem>).Data as UsersGroupsItem).Type }; };

		/// <summary>
		/// int.Equals(object) is true only for a boxed int of the same value, so uid_ must be an
		/// int: UID "42" matches 42 but not "42".
		/// </summary>
		private static NodeSearcher.NodeComparer NodeTreeComparer = (MonoTreeNode node_, object uid_) => { int uid; return int.TryParse(((node_.Tag as INode<INavigationItem>).Data as UsersGroupsItem).UID, out uid) && uid.Equals (uid_); };

		/// <summary>
		/// Treats nodes as equal when their UID strings are equal; GetHashCode returns 0 for every
		/// node, so Distinct compares each node with Equals.
		/// </summary>
		private class UsersGroupsNodeComparer : IEqualityComparer<MonoTreeNode> {
			#region Члены IEqualityComparer<GroupPathTreeNode> Members

			public bool Equals(MonoTreeNode x, MonoTreeNode y) {
				return ((x.Tag as INode<INavigationItem>).Data as UsersGroupsItem).UID.Equals(((y.Tag as INode<INavigationItem>).Data as UsersGroupsItem).UID);
			}

			public int GetHashCode(MonoTreeNode obj) {
				return 0;
			}

			#endregion
		}
		#endregion

	}
}
