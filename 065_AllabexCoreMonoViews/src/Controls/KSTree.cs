/*
 * User control that hosts a MonoTree inside a filling KSPanel, with a toolbars manager and four
 * zero-size dock areas around it. On each node activation it records the Link of the active node's
 * item and, when there is one, the Link of the visible node above it. RestoreActiveNode later
 * looks up a node by the recorded link, falls back to the previous link, and activates whichever
 * node it finds.
 */
using System;
using System.ComponentModel;

using Allabex.Core.Tree;

using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;

using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.Controls
{
    /// <summary>
    /// Allabex дерево элементов навигации.
    /// </summary>
    public class KSTree : MonoUserControl
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public KSTree()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="animateDragDrop">Анимация фокуса при перетягивании элемента над деревом.</param>
        public KSTree(bool animateDragDrop) : this()
        {
            // The parameterless constructor runs first through this(), so the components already
            // exist when the flag is stored.
            m_animateDragDrop = animateDragDrop;
        }

        /// <summary>
        /// Получить дерево.
        /// </summary>
        public MonoTree Tree
        {
            get
            {
                return this.utMainTree;
            }
        }

        #region Researched fileds
        /// <summary>
        /// Активная ссылка.
        /// </summary>
        private string m_activeLink = null;
        
        /// <summary>
        /// Предыдущая активная ссылка.
        /// </summary>
        private string m_previousActiveLink = null;

        private bool m_animateDragDrop = false;
        #endregion

        /// <summary>
        /// Событие ухода курсора мыши за пределы дерева.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные события.</param>
        void MainTree_DragLeave(object sender, EventArgs e)
        {
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        private void utMainTree_AfterActivate(object sender, NodeEventArgs e)
        {
            if (this.utMainTree.ActiveNode == null)
                return;

            // Tag must hold an INode<INavigationItem> whose Data implements ITreeItem; the casts
            // throw if it holds anything else.
            this.m_activeLink = ((ITreeItem)((INode<INavigationItem>)this.utMainTree.ActiveNode.Tag).Data).Link;

            // For the first visible node this branch is skipped, so m_previousActiveLink keeps its
            // value from an earlier activation.
            if (this.utMainTree.ActiveNode.PrevVisibleNode != null)
                this.m_previousActiveLink = ((ITreeItem)((INode<INavigationItem>)this.utMainTree.ActiveNode.PrevVisibleNode.Tag).Data).Link;
        }
        
        #region Search panel methods
        public void ShowHideSearchPanel(bool show)
        {
        }
        #endregion
        /// <summary>
        /// Восстановление фокуса на активном элементе.
        /// </summary>
        public void RestoreActiveNode()
        {
            // Nothing is restored unless the active link has been recorded.
            if (String.IsNullOrEmpty(this.m_activeLink))
                return;

            // Example: the active link is A and the previous link is B. If A is no longer in the
            // tree, the lookup returns null and B is tried. If B is empty or also missing, node
            // stays null and nothing is activated.
            MonoTreeNode node = TreeUtils.GetNodeByLink(this.Tree, this.m_activeLink) ?? (String.IsNullOrEmpty(this.m_previousActiveLink) ? null : TreeUtils.GetNodeByLink(this.Tree, this.m_previousActiveLink));
            if (node != null)
            {
                TreeUtils.ActivateNode(this.Tree, node);
            }
        }

        #region Forms Designer
        private System.ComponentModel.IContainer components = null;
        private KSPanel ksPanel1;
        private MonoTree utMainTree;
        private ToolbarsManager utmSearchToolbar;
        private ToolbarsDockArea _KSTreeWithSearch_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _KSTreeWithSearch_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _KSTreeWithSearch_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _KSTreeWithSearch_Toolbars_Dock_Area_Top;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns utmSearchToolbar, which was created with this.components, so
            // disposing the container releases it before the base dispose runs.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended and BeginInit is called on the tree and toolbar manager before any
        /// property is set. EndInit and ResumeLayout follow only once all controls have been added,
        /// so the controls finish setup as a group.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ksPanel1 = new KSPanel();
            this.utMainTree = new MonoTree();
            this.utmSearchToolbar = new ToolbarsManager(this.components);
            this._KSTreeWithSearch_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this._KSTreeWithSearch_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this._KSTreeWithSearch_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this._KSTreeWithSearch_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.utMainTree).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.utmSearchToolbar).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.utMainTree);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(421, 246);
            this.ksPanel1.TabIndex = 0;
            // 
            // utMainTree
            // 
            this.utMainTree.Dock = MonoDockStyle.Fill;
            this.utMainTree.Location = new System.Drawing.Point(0, 0);
            this.utMainTree.Name = "utMainTree";
            this.utMainTree.Size = new System.Drawing.Size(421, 246);
            this.utMainTree.TabIndex = 0;
            this.utMainTree.NodeActivated += new NodeActivatedEventHandler(this.utMainTree_AfterActivate);
            // 
            // WithSearchToolbar_Toolbars_Dock_Area_Left
            // 
            this._KSTreeWithSearch_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._KSTreeWithSearch_Toolbars_Dock_Area_Left.Name = "_KSTreeWithSearch_Toolbars_Dock_Area_Left";
            this._KSTreeWithSearch_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 246);
            this._KSTreeWithSearch_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmSearchToolbar;
            // 
            // WithSearchToolbar_Toolbars_Dock_Area_Right
            // 
            this._KSTreeWithSearch_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(421, 0);
            this._KSTreeWithSearch_Toolbars_Dock_Area_Right.Name = "_KSTreeWithSearch_Toolbars_Dock_Area_Right";
            this._KSTreeWithSearch_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 246);
            this._KSTreeWithSearch_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmSearchToolbar;
            // 
            // WithSearchToolbar_Toolbars_Dock_Area_Top
            // 
            this._KSTreeWithSearch_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._KSTreeWithSearch_Toolbars_Dock_Area_Top.Name = "_KSTreeWithSearch_Toolbars_Dock_Area_Top";
            this._KSTreeWithSearch_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(421, 0);
            this._KSTreeWithSearch_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmSearchToolbar;
            // 
            // WithSearchToolbar_Toolbars_Dock_Area_Bottom
            // 
            this._KSTreeWithSearch_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._KSTreeWithSearch_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 246);
            this._KSTreeWithSearch_Toolbars_Dock_Area_Bottom.Name = "_KSTreeWithSearch_Toolbars_Dock_Area_Bottom";
            this._KSTreeWithSearch_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(421, 0);
            this._KSTreeWithSearch_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmSearchToolbar;
            // 
            // KSTreeWithSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._KSTreeWithSearch_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._KSTreeWithSearch_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._KSTreeWithSearch_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._KSTreeWithSearch_Toolbars_Dock_Area_Top);
            this.Name = "KSTreeWithSearch";
            this.Size = new System.Drawing.Size(421, 246);
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.utMainTree).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.utmSearchToolbar).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
