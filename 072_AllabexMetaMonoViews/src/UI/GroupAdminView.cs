/*
 * A group-administration screen that shows a checkable tree above a panel of read-only text boxes
 * bound to columns of "Table1" in the outcome's data set. Draw subscribes the tree and
 * context-menu handlers and sets the caption, while OnLoad and UpdateView rebind the boxes and
 * reapply the toolbar access mask. Activating a tree node maps it to a data row index through the
 * outcome info and moves every box's binding to that row, so the details follow the selection.
 * Checking a node pushes its state down to descendants and recomputes its ancestors, then tool
 * availability is evaluated again through IsEnabledTool.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.ObjectModels.ValueObjectModels;
using Allabex.Core.Logger;
using Allabex.Core.Messenger;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Grid;
using Allabex.Core.Views.Tree;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.DependentObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Allabex.Core.ReportGenerator.Native.Objects;
using Allabex.Core.ReportGenerator.View;
using Allabex.Core.Utils.ToString;
using Allabex.Core.Views.Events;
using Allabex.Core.Nodes;
using Allabex.Core.MonoViews.Grid.Utils;

namespace Allabex.Meta.MonoViews.UI
{
    /// <summary>
    /// Tree loading, activation and toolbar plumbing come from BaseListTreeView; this class
    /// supplies the concrete tree and toolbars, the field bindings and the rules for which tools
    /// are enabled.
    /// </summary>
    public class GroupAdminView : BaseListTreeView, IGroupAdminView
    {
        #region View Controls

        private KSPanel ksPanel1;
        private KSPanel ksPanel3;
        private KSPanel ksPanel2;
        private Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager1;
        private Core.MonoControls.MonoPanel GroupAdminView_Fill_Panel;
        private Core.MonoControls.ToolBar.ToolbarsDockArea _GroupAdminView_Toolbars_Dock_Area_Left;
        private Core.MonoControls.ToolBar.ToolbarsDockArea _GroupAdminView_Toolbars_Dock_Area_Right;
        private Core.MonoControls.ToolBar.ToolbarsDockArea _GroupAdminView_Toolbars_Dock_Area_Bottom;
        private Core.MonoControls.ToolBar.ToolbarsDockArea _GroupAdminView_Toolbars_Dock_Area_Top;
        private Core.MonoControls.MonoLabel ultraLabel4;
        private Core.MonoControls.MonoLabel ultraLabel3;
        private Core.MonoControls.MonoLabel ultraLabel2;
        private Core.MonoControls.MonoLabel ultraLabel1;
        private KSTextBox2 kstbNote;
        private KSTextBox2 kstbFullName;
        private KSTextBox2 kstbGroup;
        private KSTextBox2 kstbName;
        private Core.MonoControls.MonoLabel ultraLabel5;
        private Core.MonoControls.ToolBar.ToolbarsDockArea _ksPanel2_Toolbars_Dock_Area_Left;
        private Core.MonoControls.ToolBar.ToolbarsManager utmTree;
        private Core.MonoControls.ToolBar.ToolbarsDockArea _ksPanel2_Toolbars_Dock_Area_Right;
        private Core.MonoControls.ToolBar.ToolbarsDockArea _ksPanel2_Toolbars_Dock_Area_Bottom;
        private Core.MonoControls.ToolBar.ToolbarsDockArea _ksPanel2_Toolbars_Dock_Area_Top;
        private KSTextBox2 kstbType;
        private Core.MonoControls.MonoLabel ultraLabel6;
        private Core.MonoControls.MonoLabel ultraLabel7;
        private KSTextBox2 kstbUBP;
        private KSTextBox2 kstbInn;
        private Core.MonoControls.MonoWinTree.MonoTree ultraTree1;

        #endregion

        /// <summary>
        /// One context menu for the whole view: IsEnabledTool fills it from the toolbar menu model
        /// when called with a null node, a right click on the tree shows it, and
        /// UnSubscribeViewEvents disposes it.
        /// </summary>
        private readonly Core.MonoViews.UI.ContextMenuView<Core.DomainObjects.Nodes.LeafBase> m_contextMenuView =
            new Core.MonoViews.UI.ContextMenuView<Core.DomainObjects.Nodes.LeafBase>();

        /// <summary>
        /// utmTree is constructed with this container, so Dispose(true) releases it through
        /// components.Dispose().
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// InitializeComponent must run before ScaleForm and SetPlatformSpecificFont, because those
        /// two act on the controls it creates.
        /// </summary>
        public GroupAdminView()
        {
            AutoScaleMode = Core.MonoControls.AutoScaleMode.None;
            InitializeComponent();
            FormUtils.ScaleForm(this);
            FormUtils.SetPlatformSpecificFont(this);
        }
        
        /// <summary> Основное дерево </summary>
        public override Core.MonoControls.MonoWinTree.MonoTree MainTree
        {
            // The base class works on the tree only through this property, so every tree operation
            // here and in BaseListTreeView targets ultraTree1.
            get { return ultraTree1; }
        }

        public override Core.MonoControls.ToolBar.ToolbarsManager UltraTreeToolbarsManager
        {
            get { return utmTree; }
        }

        public override Core.MonoControls.ToolBar.ToolbarsManager ToolbarsManager
        {
            get { return ultraToolbarsManager1; }
        }

        public event ViewEventHandler<IDocumentListView, ViewEventArgs> DocumentOpen;
        public event ViewEventHandler<IDocumentTreeView, ViewEventArgs2> OnTreeNodeClick;
        public event ViewEventHandler<IBaseView, SummarySettingsEventArgs> SummarySettingsChanged;

        public override List<string> GetCheckedNodes()
        {
            // Returns null, not an empty list, when there is no tree; otherwise it returns the ids
            // of the checked nodes as read by TreeUtils.GetNodeId.
            return MainTree == null ? null : TreeUtils.FindCheckedNodes(MainTree, false).Select(node => TreeUtils.GetNodeId(node)).ToList();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            Icon = ResourceProvider.LoadIconFromImage("tree");

            // BuildUltraTree passes this key to TreeBuilder.Build, so it decides which profile the
            // tree build uses.
            MainTreeProfileKey = "GROUP_ADMIN";
        }

        public override void BuildUltraTree(bool check)
        {
            // BeginUpdate is paired with EndUpdate in finally so the tree resumes painting even if
            // Build throws. The cast requires OutcomeInfo to be a GroupAdminOutcomeInfo and throws
            // InvalidCastException otherwise.
            MainTree.BeginUpdate();
            try
            {
                MainTree.Nodes.Clear();
                TreeBuilder.Build(MainTree, ((GroupAdminOutcomeInfo)OutcomeInfo).TreeOutcome.Tree, false,
                    check, MainTreeProfileKey, CreateUltraTreeNode);
            }
            finally
            {
                MainTree.EndUpdate();
            }

            // Build may leave an active node; marking it selected keeps it highlighted after the
            // rebuild.
            if (MainTree.ActiveNode != null)
            {
                MainTree.ActiveNode.Selected = true;
            }
        }

        protected override void SubscribeViewEvents()
        {
            base.SubscribeViewEvents();

            // Each handler attached here is detached in UnSubscribeViewEvents, and the two lists
            // must stay in step.
            MainTree.AfterCheck += MainTree_AfterCheck;
            MainTree.MouseClick += OnTreeMainMouseClick;
            m_contextMenuView.CallItemClicked += OnCallItemClicked;
        }

        protected override void UnSubscribeViewEvents()
        {
            base.UnSubscribeViewEvents();

            MainTree.AfterCheck -= MainTree_AfterCheck;
            MainTree.MouseClick -= OnTreeMainMouseClick;
            m_contextMenuView.CallItemClicked -= OnCallItemClicked;
            m_contextMenuView.Dispose();
        }

        public override void SetCaption(string caption)
        {
            // The caption is changed only inside the delegate passed to
            // MainThreadSynchronizationContext.Send. Nothing changes when OutcomeInfo is not a
            // DocumentEditOutcomeInfo or the caption is null or empty.
            MainThreadSynchronizationContext.Send(a =>
            {
                if (!(OutcomeInfo is DocumentEditOutcomeInfo) || string.IsNullOrEmpty(caption))
                {
                    return;
                }

                // The "* " marker follows HasChanges and is never doubled: with changes,
                // "Администратор групп" becomes "* Администратор групп" and an already marked
                // caption stays as it is; without changes, "* Администратор групп" loses its first
                // two characters.
                Caption = ((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges
                    ? (!caption.StartsWith("* ") ? "* " + caption : caption)
                    : (caption.StartsWith("* ") ? caption.Substring(2) : caption);
            }, null);
        }

        public override void Draw(Core.Views.ViewStates.IViewState viewState)
        {
            base.Draw(viewState);

            SubscribeViewEvents();

            var caption = "Администратор групп";
            if (OutcomeInfo.DataSource != null)
            {
                // With a data source named "Main", the caption becomes "[Main] Администратор
                // групп"; SetCaption may then add the "* " marker in front.
                caption = "[" + OutcomeInfo.DataSource.Name + "] " + caption;
            }
            SetCaption(caption);

            // Only configures the menu here; its items are built later from the toolbar menu model
            // in IsEnabledTool.
            m_contextMenuView.Configure(null);
        }

        protected override void BuildUltraTree()
        {
            // Passes true as the check argument to TreeBuilder.Build, then expands the first root
            // node and gives it the Office2007Bar style; an empty tree skips that step.
            BuildUltraTree(true);

            if (MainTree.Nodes.Count != 0)
            {
                MainTree.Nodes[0].Expanded = true;
                MainTree.Nodes[0].Override.NodeStyle = Core.MonoControls.MonoWinTree.NodeStyle.Office2007Bar;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The text boxes are bound before the access mask runs, so the tool state is computed
            // against a view whose data is already attached.
            BindControls();
            ToolbarUtils.UseAccessMask(ToolbarsManager, IsEnabledTool);
        }

        public override void UpdateView()
        {
            // Rebinding comes first so the base update and everything after it see the current
            // data. Passing the current Caption back to SetCaption recomputes the "* " marker from
            // HasChanges without changing the rest of the text.
            BindControls();
            base.UpdateView();

            if (MainTree.ActiveNode != null && MainTree.ActiveNode.HasNodes)
            {
                MainTree.ActiveNode.Expanded = true;
            }
            
            SetCaption(Caption);
            ToolbarUtils.UseAccessMask(ToolbarsManager, IsEnabledTool);
        }

        public void SwitchMode()
        {
        }

        public void PaintGrid(Predicate<DataRow> rowPredicate, int color, bool defaultPaint)
        {
        }

        public Dictionary<string, string> GetGridSettings()
        {
            Dictionary<string, string> gridSettings = null;

            return gridSettings;
        }

        public void ShowFilter(bool show)
        {
            
        }
        
        public void OpenSummator()
        {
            
        }

        public void OpenSummarySettings()
        {
            
        }

        public void ShowSummary(DataTable summary, string bandKey)
        {
                
        }
        public void ShowSummary(DataTable summary)
        {
                
        }
        #region Private Methods

        private void BindControls()
        {
            // Every box binds its Text to a column of table "Table1", for example "Table1.inn".
            // Clearing first makes the repeated calls from OnLoad and UpdateView replace each
            // binding instead of adding a second one. Each call requires OutcomeInfo.Outcome to be
            // a DocumentEditOutcome.
            const string entityName = "Table1";
            
            kstbName.DataBindings.Clear();
            kstbName.BindData("Text", ((DocumentEditOutcome)OutcomeInfo.Outcome).Data,
                              entityName + ".Name");
            kstbFullName.DataBindings.Clear();
            kstbFullName.BindData("Text", ((DocumentEditOutcome)OutcomeInfo.Outcome).Data,
                              entityName + ".CORR_NAME");
            kstbInn.DataBindings.Clear();
            kstbInn.BindData("Text", ((DocumentEditOutcome)OutcomeInfo.Outcome).Data,
                              entityName + ".inn");
            kstbUBP.DataBindings.Clear();
            kstbUBP.BindData("Text", ((DocumentEditOutcome)OutcomeInfo.Outcome).Data,
                              entityName + ".code");
            kstbGroup.DataBindings.Clear();
            kstbGroup.BindData("Text", ((DocumentEditOutcome)OutcomeInfo.Outcome).Data,
                              entityName + ".group_name");
            kstbNote.DataBindings.Clear();
            kstbNote.BindData("Text", ((DocumentEditOutcome)OutcomeInfo.Outcome).Data,
                              entityName + ".group_note");
            kstbType.DataBindings.Clear();
            kstbType.BindData("Text", ((DocumentEditOutcome)OutcomeInfo.Outcome).Data,
                              entityName + ".dict_name");
        }
        
        /// <summary>
        /// Moves all seven bound boxes to the same row. A box added to BindControls must also be
        /// added here, or it will keep showing the first row it was bound to.
        /// </summary>
        private void ChangeBindingPosition(int rowIndex)
        {
            kstbName.ChangeBindingPosition(rowIndex);
            kstbFullName.ChangeBindingPosition(rowIndex);
            kstbInn.ChangeBindingPosition(rowIndex);
            kstbUBP.ChangeBindingPosition(rowIndex);
            kstbGroup.ChangeBindingPosition(rowIndex);
            kstbNote.ChangeBindingPosition(rowIndex);
            kstbType.ChangeBindingPosition(rowIndex);
        }

        protected override void MainTree_AfterActivate(object sender, Core.MonoControls.MonoWinTree.NodeEventArgs e)
        {
            base.MainTree_AfterActivate(sender, e);

            // The row index comes from the active node's link (see GetActiveRowIndex), so the
            // detail panel and the toolbar follow the tree selection.
            var activeRowIndex = GetActiveRowIndex();
            ChangeBindingPosition(activeRowIndex);
            UpdateToolbar();
        }

        private void MainTree_AfterCheck(object sender, Core.MonoControls.MonoWinTree.NodeEventArgs e)
        {
            // Setting CheckedState on children and ancestors below would raise AfterCheck again
            // and recurse, so the handler detaches itself for the duration. The finally block
            // reattaches it even when an exception is thrown.
            MainTree.AfterCheck -= MainTree_AfterCheck;
            
            try
            {
                // An Indeterminate state is not pushed down; that state only arises from a mix of
                // checked and unchecked children, recomputed for the ancestors below.
                if (e.TreeNode.CheckedState != Core.MonoControls.CheckState.Indeterminate)
                {
                    e.TreeNode.SetCheckStateAllChild(e.TreeNode.CheckedState);
                }

                if (e.TreeNode.Parent != null)
                {
                    // Walks every ancestor up to the root; each takes the state scanned from its
                    // children: Checked when all are checked, Unchecked when none are, otherwise
                    // Indeterminate.
                    for (var editentnode = e.TreeNode.Parent; editentnode != null; editentnode = editentnode.Parent)
                    {
                        editentnode.CheckedState = TreeUtils.ScanCheckState(editentnode);
                    }
                }
            }
            finally
            {
                MainTree.AfterCheck += MainTree_AfterCheck;
            }

            // Tool availability is recomputed after every check change, outside the window in
            // which the handler is detached.
            ToolbarUtils.UseAccessMask(ToolbarsManager, IsEnabledTool);
        }

        /// <summary>
        /// Получить индекс активной строки
        /// </summary>
        public override int GetActiveRowIndex()
        {
            // Returns -1 when no node is active. Otherwise the node's Tag must be an
            // INode<INavigationItem> whose Data is an ITreeItem, and
            // GroupAdminOutcomeInfo.GetRowIndex maps that item's Link to a row; a different Tag or
            // Data type throws InvalidCastException.
            return MainTree.ActiveNode == null
                       ? -1
                       : ((GroupAdminOutcomeInfo)OutcomeInfo).GetRowIndex(((ITreeItem)((INode<INavigationItem>)MainTree.ActiveNode.Tag).Data).Link);
        }

        public override void RemoveNode(string nodeId)
        {
            RemoveNode(MainTree, nodeId);
        }

        public override bool IsEnabledTool(INode<INavigationItem> node)
        {
            // A null node is used as the signal to rebuild the context menu from ToolbarView's
            // menu model; when ToolbarView is null the menu is left unchanged, and the method
            // returns false in both cases.
            if (node == null)
            {
                if (ToolbarView != null)
                {
                    m_contextMenuView.Build(ToolbarView.GetMenuModel(), null);
                }

                return false;
            }
            // When a root node is active, only a fixed set of tools is enabled. BUTTON_SAVE must
            // match exactly, but the other codes match as substrings, so a code such as
            // "BUTTON_REFRESH_ALL" also qualifies.
            if (MainTree.ActiveNode != null && MainTree.ActiveNode.Parent == null)
            {
                var enabled = (node.Data.Code == "BUTTON_SAVE" ||
                               node.Data.Code.Contains("BUTTON_GROUP_ADMIN_ADD_DICT") ||
                               node.Data.Code.Contains("btnAdd") ||
                               node.Data.Code.Contains("BUTTON_GALKA") ||
                               node.Data.Code.Contains("BUTTON_UNMARK") ||
                               node.Data.Code.Contains("BUTTON_REFRESH") ||
                               node.Data.Code.Contains("BUTTON_GROUP_ADMIN_PRINT"));
                return enabled;
            }
            // With an empty tree, every code is compared exactly, so only these eight tools stay
            // enabled. This test runs only when the root-node test above has not already returned.
            if (MainTree.Nodes.Count == 0)
            {
                var enabled = (node.Data.Code == "btnSave" ||
                               node.Data.Code == "btnAdd0Level"  ||
                               node.Data.Code == "btnExport"  ||
                               node.Data.Code == "btnImport"  ||
                               node.Data.Code == "btnRefresh" ||
                               node.Data.Code == "BUTTON_SAVE" ||
                               node.Data.Code == "BUTTON_GROUP_ADMIN_ADD_GROUP" ||
                               node.Data.Code == "SUBBUTTON_GRADMIN_ADD_DICT1");
                return enabled;
            }
            return base.IsEnabledTool(node);
        }

        private void OnCallItemClicked(object sender, ViewEventArgs<Core.DomainObjects.Nodes.LeafBase> e)
        {
            var leaf = e.Data;
            if (leaf == null || leaf.Tag == null)
            {
                return;
            }

            // Requires leaf.Tag to be a ToolBase and throws InvalidCastException otherwise; the
            // 'as' cast below yields null when the tool's Tag is not a navigation node.
            var button = (Core.MonoControls.ToolBar.ToolBase)leaf.Tag;
            var node = ToolbarsManager.Tools[button.Key].Tag as INode<INavigationItem>;
            if (node == null)
            {
                return;
            }
        }

        private void OnTreeMainMouseClick(object sender, Core.MonoControls.MonoMouseEventArgs e)
        {
            // Only a right click opens the menu, at the mouse coordinates of the click; all other
            // buttons are ignored.
            if (e.Button != Core.MonoControls.MonoMouseButtons.Right)
            {
                return;
            }
            m_contextMenuView.Draw(e.X, e.Y);
        }
        
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit dispose (disposing true); base.Dispose
            // runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Lays out ksPanel2 at the top, with the tree filling it and four dock areas bound to
        /// utmTree, and ksPanel3 below it, anchored to the bottom edge and holding the labels and
        /// read-only text boxes. An outer fill panel and four dock areas bound to
        /// ultraToolbarsManager1 surround both panels, and the minimum size is 800 by 550. The four
        /// nested tree nodes added here are removed when BuildUltraTree clears MainTree.Nodes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Core.MonoControls.MonoWinTree.MonoTreeNode monoTreeNode7 = new Core.MonoControls.MonoWinTree.MonoTreeNode();
            Core.MonoControls.MonoWinTree.MonoTreeNode monoTreeNode8 = new Core.MonoControls.MonoWinTree.MonoTreeNode();
            Core.MonoControls.MonoWinTree.MonoTreeNode monoTreeNode9 = new Core.MonoControls.MonoWinTree.MonoTreeNode();
            Core.MonoControls.MonoWinTree.MonoTreeNode monoTreeNode10 = new Core.MonoControls.MonoWinTree.MonoTreeNode();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ksPanel3 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ultraLabel7 = new Allabex.Core.MonoControls.MonoLabel();
            this.kstbUBP = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.kstbInn = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.kstbType = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.ultraLabel6 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel5 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel4 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel3 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            this.kstbNote = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.kstbFullName = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.kstbGroup = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.kstbName = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.ksPanel2 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ultraTree1 = new Core.MonoControls.MonoWinTree.MonoTree();
            this._ksPanel2_Toolbars_Dock_Area_Left = new Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.utmTree = new Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._ksPanel2_Toolbars_Dock_Area_Right = new Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._ksPanel2_Toolbars_Dock_Area_Bottom = new Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._ksPanel2_Toolbars_Dock_Area_Top = new Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ultraToolbarsManager1 = new Core.MonoControls.ToolBar.ToolbarsManager();
            this.GroupAdminView_Fill_Panel = new Core.MonoControls.MonoPanel();
            this._GroupAdminView_Toolbars_Dock_Area_Left = new Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._GroupAdminView_Toolbars_Dock_Area_Right = new Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._GroupAdminView_Toolbars_Dock_Area_Bottom = new Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._GroupAdminView_Toolbars_Dock_Area_Top = new Core.MonoControls.ToolBar.ToolbarsDockArea();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ksPanel3);
            this.ksPanel1.Controls.Add(this.ksPanel2);
            this.ksPanel1.Dock = Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(790, 561);
            this.ksPanel1.TabIndex = 0;
            // 
            // ksPanel3
            // 
            this.ksPanel3.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Left) 
            | Core.MonoControls.MonoAnchorStyles.Right));
            this.ksPanel3.AutoScroll = false;
            this.ksPanel3.Controls.Add(this.ultraLabel7);
            this.ksPanel3.Controls.Add(this.kstbUBP);
            this.ksPanel3.Controls.Add(this.kstbInn);
            this.ksPanel3.Controls.Add(this.kstbType);
            this.ksPanel3.Controls.Add(this.ultraLabel6);
            this.ksPanel3.Controls.Add(this.ultraLabel5);
            this.ksPanel3.Controls.Add(this.ultraLabel4);
            this.ksPanel3.Controls.Add(this.ultraLabel3);
            this.ksPanel3.Controls.Add(this.ultraLabel2);
            this.ksPanel3.Controls.Add(this.ultraLabel1);
            this.ksPanel3.Controls.Add(this.kstbNote);
            this.ksPanel3.Controls.Add(this.kstbFullName);
            this.ksPanel3.Controls.Add(this.kstbGroup);
            this.ksPanel3.Controls.Add(this.kstbName);
            this.ksPanel3.Location = new System.Drawing.Point(4, 392);
            this.ksPanel3.Name = "ksPanel3";
            this.ksPanel3.Size = new System.Drawing.Size(782, 164);
            this.ksPanel3.TabIndex = 1;
            // 
            // ultraLabel7
            // 
            this.ultraLabel7.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel7.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Left)));
            this.ultraLabel7.AutoSize = true;
            this.ultraLabel7.Location = new System.Drawing.Point(8, 15);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(54, 14);
            this.ultraLabel7.TabIndex = 14;
            this.ultraLabel7.Text = "Код УБП:";
            // 
            // kstbUBP
            // 
            this.kstbUBP.AllowEmpty = false;
            this.kstbUBP.AltVisible = false;
            this.kstbUBP.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Left) 
            | Core.MonoControls.MonoAnchorStyles.Right));
            this.kstbUBP.DictionaryEnabled = false;
            this.kstbUBP.DictionaryName = null;
            this.kstbUBP.DisableChangeBackColor = false;
            this.kstbUBP.DoNotShowSelectForm = false;
            this.kstbUBP.KSControls = null;
            this.kstbUBP.LabelControl = null;
            this.kstbUBP.Location = new System.Drawing.Point(115, 11);
            this.kstbUBP.Name = "kstbUBP";
            this.kstbUBP.OutcomeInfo = null;
            this.kstbUBP.ProfileKey = null;
            this.kstbUBP.ReadOnly = true;
            this.kstbUBP.SaveTextInProfile = false;
            this.kstbUBP.Schema = null;
            this.kstbUBP.Size = new System.Drawing.Size(145, 21);
            this.kstbUBP.TabIndex = 13;
            this.kstbUBP.VisibleFields = null;
            // 
            // kstbInn
            // 
            this.kstbInn.AllowEmpty = false;
            this.kstbInn.AltVisible = false;
            this.kstbInn.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right)));
            this.kstbInn.DictionaryEnabled = false;
            this.kstbInn.DictionaryName = null;
            this.kstbInn.DisableChangeBackColor = false;
            this.kstbInn.DoNotShowSelectForm = false;
            this.kstbInn.KSControls = null;
            this.kstbInn.LabelControl = null;
            this.kstbInn.Location = new System.Drawing.Point(323, 11);
            this.kstbInn.Name = "kstbInn";
            this.kstbInn.OutcomeInfo = null;
            this.kstbInn.ProfileKey = null;
            this.kstbInn.ReadOnly = true;
            this.kstbInn.SaveTextInProfile = false;
            this.kstbInn.Schema = null;
            this.kstbInn.Size = new System.Drawing.Size(111, 21);
            this.kstbInn.TabIndex = 12;
            this.kstbInn.Text = "123456789012";
            this.kstbInn.VisibleFields = null;
            // 
            // kstbType
            // 
            this.kstbType.AllowEmpty = false;
            this.kstbType.AltVisible = false;
            this.kstbType.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right)));
            this.kstbType.DictionaryEnabled = false;
            this.kstbType.DictionaryName = null;
            this.kstbType.DisableChangeBackColor = false;
            this.kstbType.DoNotShowSelectForm = false;
            this.kstbType.KSControls = null;
            this.kstbType.LabelControl = null;
            this.kstbType.Location = new System.Drawing.Point(539, 38);
            this.kstbType.Name = "kstbType";
            this.kstbType.OutcomeInfo = null;
            this.kstbType.ProfileKey = null;
            this.kstbType.ReadOnly = true;
            this.kstbType.SaveTextInProfile = false;
            this.kstbType.Schema = null;
            this.kstbType.Size = new System.Drawing.Size(235, 21);
            this.kstbType.TabIndex = 11;
            this.kstbType.VisibleFields = null;
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel6.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraLabel6.AutoSize = true;
            this.ultraLabel6.Location = new System.Drawing.Point(474, 42);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(27, 14);
            this.ultraLabel6.TabIndex = 10;
            this.ultraLabel6.Text = "Тип:";
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel5.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Left)));
            this.ultraLabel5.Location = new System.Drawing.Point(8, 95);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(100, 34);
            this.ultraLabel5.TabIndex = 9;
            this.ultraLabel5.Text = "Полное наименование:";
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Top | Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraLabel4.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel4.AutoSize = true;
            this.ultraLabel4.Location = new System.Drawing.Point(474, 15);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(45, 14);
            this.ultraLabel4.TabIndex = 8;
            this.ultraLabel4.Text = "Группа:";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel3.AutoSize = true;
            this.ultraLabel3.Location = new System.Drawing.Point(285, 15);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(32, 14);
            this.ultraLabel3.TabIndex = 7;
            this.ultraLabel3.Text = "ИНН:";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Left)));
            this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(8, 69);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(74, 14);
            this.ultraLabel2.TabIndex = 6;
            this.ultraLabel2.Text = "Примечание:";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Left)));
            this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(8, 42);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(86, 14);
            this.ultraLabel1.TabIndex = 5;
            this.ultraLabel1.Text = "Наименование:";
            // 
            // kstbNote
            // 
            this.kstbNote.AllowEmpty = false;
            this.kstbNote.AltVisible = false;
            this.kstbNote.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Left) 
            | Core.MonoControls.MonoAnchorStyles.Right));
            this.kstbNote.DictionaryEnabled = false;
            this.kstbNote.DictionaryName = null;
            this.kstbNote.DisableChangeBackColor = false;
            this.kstbNote.DoNotShowSelectForm = false;
            this.kstbNote.KSControls = null;
            this.kstbNote.LabelControl = null;
            this.kstbNote.Location = new System.Drawing.Point(115, 65);
            this.kstbNote.Name = "kstbNote";
            this.kstbNote.OutcomeInfo = null;
            this.kstbNote.ProfileKey = null;
            this.kstbNote.ReadOnly = true;
            this.kstbNote.SaveTextInProfile = false;
            this.kstbNote.Schema = null;
            this.kstbNote.Size = new System.Drawing.Size(319, 21);
            this.kstbNote.TabIndex = 4;
            this.kstbNote.VisibleFields = null;
            // 
            // kstbFullName
            // 
            this.kstbFullName.AllowEmpty = false;
            this.kstbFullName.AltVisible = false;
            this.kstbFullName.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Left) 
            | Core.MonoControls.MonoAnchorStyles.Right));
            this.kstbFullName.DictionaryEnabled = false;
            this.kstbFullName.DictionaryName = null;
            this.kstbFullName.DisableChangeBackColor = false;
            this.kstbFullName.DoNotShowSelectForm = false;
            this.kstbFullName.KSControls = null;
            this.kstbFullName.LabelControl = null;
            this.kstbFullName.Location = new System.Drawing.Point(115, 92);
            this.kstbFullName.Multiline = true;
            this.kstbFullName.Name = "kstbFullName";
            this.kstbFullName.OutcomeInfo = null;
            this.kstbFullName.ProfileKey = null;
            this.kstbFullName.ReadOnly = true;
            this.kstbFullName.SaveTextInProfile = false;
            this.kstbFullName.Schema = null;
            this.kstbFullName.Size = new System.Drawing.Size(659, 63);
            this.kstbFullName.TabIndex = 3;
            this.kstbFullName.VisibleFields = null;
            // 
            // kstbGroup
            // 
            this.kstbGroup.AllowEmpty = false;
            this.kstbGroup.AltVisible = false;
            this.kstbGroup.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right)));
            this.kstbGroup.DictionaryEnabled = false;
            this.kstbGroup.DictionaryName = null;
            this.kstbGroup.DisableChangeBackColor = false;
            this.kstbGroup.DoNotShowSelectForm = false;
            this.kstbGroup.KSControls = null;
            this.kstbGroup.LabelControl = null;
            this.kstbGroup.Location = new System.Drawing.Point(539, 11);
            this.kstbGroup.Name = "kstbGroup";
            this.kstbGroup.OutcomeInfo = null;
            this.kstbGroup.ProfileKey = null;
            this.kstbGroup.ReadOnly = true;
            this.kstbGroup.SaveTextInProfile = false;
            this.kstbGroup.Schema = null;
            this.kstbGroup.Size = new System.Drawing.Size(235, 21);
            this.kstbGroup.TabIndex = 2;
            this.kstbGroup.VisibleFields = null;
            // 
            // kstbName
            // 
            this.kstbName.AllowEmpty = false;
            this.kstbName.AltVisible = false;
            this.kstbName.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Left) 
            | Core.MonoControls.MonoAnchorStyles.Right));
            this.kstbName.DictionaryEnabled = false;
            this.kstbName.DictionaryName = null;
            this.kstbName.DisableChangeBackColor = false;
            this.kstbName.DoNotShowSelectForm = false;
            this.kstbName.KSControls = null;
            this.kstbName.LabelControl = null;
            this.kstbName.Location = new System.Drawing.Point(115, 38);
            this.kstbName.Name = "kstbName";
            this.kstbName.OutcomeInfo = null;
            this.kstbName.ProfileKey = null;
            this.kstbName.ReadOnly = true;
            this.kstbName.SaveTextInProfile = false;
            this.kstbName.Schema = null;
            this.kstbName.Size = new System.Drawing.Size(319, 21);
            this.kstbName.TabIndex = 0;
            this.kstbName.VisibleFields = null;
            // 
            // ksPanel2
            // 
            this.ksPanel2.Anchor = ((Core.MonoControls.MonoAnchorStyles)((((Core.MonoControls.MonoAnchorStyles.Top | Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Core.MonoControls.MonoAnchorStyles.Left) 
            | Core.MonoControls.MonoAnchorStyles.Right)));
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.ultraTree1);
            this.ksPanel2.Controls.Add(this._ksPanel2_Toolbars_Dock_Area_Left);
            this.ksPanel2.Controls.Add(this._ksPanel2_Toolbars_Dock_Area_Right);
            this.ksPanel2.Controls.Add(this._ksPanel2_Toolbars_Dock_Area_Bottom);
            this.ksPanel2.Controls.Add(this._ksPanel2_Toolbars_Dock_Area_Top);
            this.ksPanel2.Location = new System.Drawing.Point(4, 0);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(783, 386);
            this.ksPanel2.TabIndex = 0;
            // 
            // ultraTree1
            // 
            this.ultraTree1.Dock = Core.MonoControls.MonoDockStyle.Fill;
            this.ultraTree1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ultraTree1.Location = new System.Drawing.Point(0, 0);
            this.ultraTree1.Name = "ultraTree1";
            monoTreeNode10.Text = "Node3";
            monoTreeNode9.Nodes.AddRange(new Core.MonoControls.MonoWinTree.MonoTreeNode[] {
            monoTreeNode10});
            monoTreeNode9.Text = "Node2";
            monoTreeNode8.Nodes.AddRange(new Core.MonoControls.MonoWinTree.MonoTreeNode[] {
            monoTreeNode9});
            monoTreeNode8.Text = "Node1";
            monoTreeNode7.Nodes.AddRange(new Core.MonoControls.MonoWinTree.MonoTreeNode[] {
            monoTreeNode8});
            monoTreeNode7.Text = "Node0";
            this.ultraTree1.Nodes.AddRange(new Core.MonoControls.MonoWinTree.MonoTreeNode[] {
            monoTreeNode7});
            this.ultraTree1.Size = new System.Drawing.Size(783, 386);
            this.ultraTree1.TabIndex = 5;
            // 
            // _ksPanel2_Toolbars_Dock_Area_Left
            // 
            this._ksPanel2_Toolbars_Dock_Area_Left.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Left;
            this._ksPanel2_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ksPanel2_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._ksPanel2_Toolbars_Dock_Area_Left.Name = "_ksPanel2_Toolbars_Dock_Area_Left";
            this._ksPanel2_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 386);
            this._ksPanel2_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmTree;
            // 
            // _ksPanel2_Toolbars_Dock_Area_Right
            // 
            this._ksPanel2_Toolbars_Dock_Area_Right.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Right;
            this._ksPanel2_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ksPanel2_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(783, 0);
            this._ksPanel2_Toolbars_Dock_Area_Right.Name = "_ksPanel2_Toolbars_Dock_Area_Right";
            this._ksPanel2_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 386);
            this._ksPanel2_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmTree;
            // 
            // _ksPanel2_Toolbars_Dock_Area_Bottom
            // 
            this._ksPanel2_Toolbars_Dock_Area_Bottom.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._ksPanel2_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ksPanel2_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 386);
            this._ksPanel2_Toolbars_Dock_Area_Bottom.Name = "_ksPanel2_Toolbars_Dock_Area_Bottom";
            this._ksPanel2_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(783, 0);
            this._ksPanel2_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmTree;
            // 
            // _ksPanel2_Toolbars_Dock_Area_Top
            // 
            this._ksPanel2_Toolbars_Dock_Area_Top.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Top;
            this._ksPanel2_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ksPanel2_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ksPanel2_Toolbars_Dock_Area_Top.Name = "_ksPanel2_Toolbars_Dock_Area_Top";
            this._ksPanel2_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(783, 0);
            this._ksPanel2_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmTree;
            // 
            // GroupAdminView_Fill_Panel
            // 
            this.GroupAdminView_Fill_Panel.Controls.Add(this.ksPanel1);
            this.GroupAdminView_Fill_Panel.Cursor = Core.MonoControls.MonoCursors.Default;
            this.GroupAdminView_Fill_Panel.Dock = Core.MonoControls.MonoDockStyle.Fill;
            this.GroupAdminView_Fill_Panel.Location = new System.Drawing.Point(0, 0);
            this.GroupAdminView_Fill_Panel.Name = "GroupAdminView_Fill_Panel";
            this.GroupAdminView_Fill_Panel.Size = new System.Drawing.Size(790, 561);
            this.GroupAdminView_Fill_Panel.TabIndex = 0;
            // 
            // _GroupAdminView_Toolbars_Dock_Area_Left
            // 
            this._GroupAdminView_Toolbars_Dock_Area_Left.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Left;
            this._GroupAdminView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._GroupAdminView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._GroupAdminView_Toolbars_Dock_Area_Left.Name = "_GroupAdminView_Toolbars_Dock_Area_Left";
            this._GroupAdminView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 561);
            this._GroupAdminView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _GroupAdminView_Toolbars_Dock_Area_Right
            // 
            this._GroupAdminView_Toolbars_Dock_Area_Right.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Right;
            this._GroupAdminView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._GroupAdminView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(790, 0);
            this._GroupAdminView_Toolbars_Dock_Area_Right.Name = "_GroupAdminView_Toolbars_Dock_Area_Right";
            this._GroupAdminView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 561);
            this._GroupAdminView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _GroupAdminView_Toolbars_Dock_Area_Top
            // 
            this._GroupAdminView_Toolbars_Dock_Area_Top.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Top;
            this._GroupAdminView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._GroupAdminView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._GroupAdminView_Toolbars_Dock_Area_Top.Name = "_GroupAdminView_Toolbars_Dock_Area_Top";
            this._GroupAdminView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(790, 0);
            this._GroupAdminView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _GroupAdminView_Toolbars_Dock_Area_Bottom
            // 
            this._GroupAdminView_Toolbars_Dock_Area_Bottom.DockedPosition = Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._GroupAdminView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._GroupAdminView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 561);
            this._GroupAdminView_Toolbars_Dock_Area_Bottom.Name = "_GroupAdminView_Toolbars_Dock_Area_Bottom";
            this._GroupAdminView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(790, 0);
            this._GroupAdminView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // GroupAdminView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(790, 561);
            this.Controls.Add(this.GroupAdminView_Fill_Panel);
            this.Controls.Add(this._GroupAdminView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._GroupAdminView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._GroupAdminView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._GroupAdminView_Toolbars_Dock_Area_Top);
            this.MinimumSize = new System.Drawing.Size(800, 550);
            this.Name = "GroupAdminView";
            this.Text = "Администратор групп";
        }
        #endregion
    }
}
