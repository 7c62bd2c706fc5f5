/*
 * Base nested-form view that shows navigation items in a MonoTree under a toolbar with refresh and
 * search tools. Draw wires up the toolbar, search bar, loading image and tree events, then
 * BuildUltraTree fills the tree from the view's tree outcome. The ITreeView methods then find
 * nodes by id and change them in place, and most return with no change when the id matches
 * nothing. Nodes come from the overridable CreateMonoTreeNode, and Enter or a double-click routes
 * to OpenNode. Loading indicators are animated images keyed to their nodes in m_images, advanced
 * on each tree repaint and stopped on rebuild and disposal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using Allabex.Core.Identifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;


namespace Allabex.Core.MonoViews.UI.Abstract
{
    using ResourceProvider = Allabex.Core.ResourceProvider.ResourceProvider;

    /// <summary>
    /// Базовый класс для формы с деревом.
    /// </summary>
    public class TreeView : NestedFormView, ITreeView
    {
        /// <summary>
        /// Loaded in Draw. SetNodeLoadingState passes it through ImageUtils.Clone2 and animates the
        /// result, never this field itself.
        /// </summary>
        private Image m_animatedImage;
        /// <summary>
        /// Created in Draw, and OnMainTreeKeyDown calls it for Ctrl+F and F3, so those keys depend
        /// on Draw having run.
        /// </summary>
        protected SearchToolbar m_searchToolbar;

        protected MonoTree MainTree;
        protected ToolbarsManager ultraToolbarsManager1;
        private ToolbarsDockArea _TreeView_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _TreeView_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _TreeView_Toolbars_Dock_Area_Top;
        private ToolbarsDockArea _TreeView_Toolbars_Dock_Area_Bottom;

        /// <summary>
        /// Passed to the toolbars manager in InitializeComponent; Dispose disposes it only when it
        /// is non-null.
        /// </summary>
        private IContainer components = null;

        public TreeView()
        {
            InitializeComponent();

            // The icon comes from IconName, so a subclass that overrides IconName changes it.
            Icon = ResourceProvider.LoadIconFromImage(IconName);
            Text = "Дерево";
            
            // The runtime type name replaces the "TreeView" name set by InitializeComponent.
            Name = GetType().Name;
        }

        #region ITreeView methods

        /// <summary>
        /// Draw sets this to true, and SaveProfile writes the tree profile only while it is true
        /// and the tree exists.
        /// </summary>
        protected virtual bool IsTreeProfiled
        {
            get;
            set;
        }

        /// <summary>
        /// Ключ, по которому сохраняется профиль дерева.
        /// </summary>
        protected virtual string ProfileKey
        {
            // BuildUltraTree uses this key to build the tree and SaveProfile uses it to save, so a
            // subclass should return one stable value for both.
            get { return "TREE"; }
        }

        protected virtual string IconName
        {
            get { return "tree"; }
        }

        /// <summary>
        /// Replaces the children of an existing node. Null children or an unknown parent id leave
        /// the tree as it is. Otherwise the old child nodes are cleared, new ones are built through
        /// CreateMonoTreeNode, and the parent is expanded only when asked.
        /// </summary>
        public virtual void UpdateBranch(IEnumerableCollectionPair<Allabex.Core.DomainObjects.Nodes.INavigationItem> children, string parentNodeId, bool expandAfterUpdate)
        {
            if (children == null)
                return;

            MonoTreeNode parentNode = GetNodeById(parentNodeId);
            if (parentNode == null)
                return;

            parentNode.Nodes.Clear();
            TreeBuilder.Build(parentNode.Nodes, children, false, CreateMonoTreeNode);
            if (expandAfterUpdate)
                parentNode.Expanded = true;
        }

        /// <summary>
        /// Adds the branch's direct children without clearing any existing nodes. When the parent
        /// id matches nothing, the children go to the tree's root level instead.
        /// </summary>
        public void AppendBranch(string parentNodeId, ITree<Allabex.Core.DomainObjects.Nodes.INavigationItem> branch)
        {
            if (branch == null)
                return;
            MonoTreeNode parentNode = GetNodeById(parentNodeId);
            MonoTreeNodesCollection nodes = (parentNode != null) ? parentNode.Nodes : MainTree.Nodes;

            TreeBuilder.Build(nodes, branch.DirectChildren, false, CreateMonoTreeNode);
        }

        /// <summary>
        /// A null or empty parent id adds the node at root level, while a non-empty id that matches
        /// no node aborts the call. The lookup calls TreeUtils.GetNode directly rather than
        /// GetNodeById, so an override of GetNodeById does not apply here.
        /// </summary>
        public virtual void AddNode(INode<Allabex.Core.DomainObjects.Nodes.INavigationItem> nodeItem, string parentNodeId)
        {
            MonoTreeNode parentNode = null;
            if (!string.IsNullOrEmpty(parentNodeId))
            {
                parentNode = TreeUtils.GetNode(MainTree, parentNodeId);
                if (parentNode == null)
                    // Если не удалось найти узел, прерываем выполнение.
                    return;
            }

            MonoTreeNode mtnode = TreeBuilder.CreateMonoTreeNode(nodeItem, false, CreateMonoTreeNode);
            if (parentNode == null)
            {
                MainTree.Nodes.Add(mtnode);
            }
            else
            {
                parentNode.Nodes.Add(mtnode);
            }
            // The new node becomes the active node right after insertion.
            TreeUtils.ActivateNode(MainTree, mtnode);
        }

        public void ActivateNode(string nodeId)
        {
            MonoTreeNode node = GetNodeById(nodeId);
            if (node == null)
                return;

            TreeUtils.ActivateNode(MainTree, node);
            // After activation the host frame is shown if there is one, and the tree becomes the
            // main form's active control so it receives keyboard input.
            if (HostFrame != null)
            {
                HostFrame.Show();
            }
            CommonUI.MainForm.ActiveControl = MainTree;
        }

        public void ActivateNodeByLink(string link)
        {
            // Unlike ActivateNode, there is no found-or-not check here; the frame is shown and
            // focus moves whatever the link matched.
            TreeUtils.ActivateNodeByLink(MainTree, link);
            if (HostFrame != null)
            {
                HostFrame.Show();
            }
            CommonUI.MainForm.ActiveControl = MainTree;
        }

        public void ActivateChildNode(string parentNodeId, int index)
        {
            MonoTreeNode node = GetNodeById(parentNodeId);
            if (node == null)
                return;

            // The index must be below the child count. For example, with 3 children an index of 3
            // returns with no change.
            if (node.Nodes == null || node.Nodes.Count <= index)
                return;

            TreeUtils.ActivateNode(MainTree, node.Nodes[index]);
            if (HostFrame != null)
            {
                HostFrame.Show();
            }
            CommonUI.MainForm.ActiveControl = MainTree;
        }

        public void RemoveNode(string nodeId)
        {
            MonoTreeNode node = GetNodeById(nodeId);
            if (node == null)
                return;

            node.Remove();
        }

        public void RenameNode(string nodeId, string name)
        {
            MonoTreeNode node = GetNodeById(nodeId);
            if (node == null)
                return;

            node.Text = name;
        }

        public void ShiftNode(string nodeId, bool up)
        {
            MonoTreeNode node = GetNodeById(nodeId);
            if (node == null)
                return;

            MonoTreeNode shiftNode;
            if (up)
            {
                shiftNode = node.GetSibling(MonoTreeNode.NodePosition.Previous);
            }
            else
            {
                shiftNode = node.GetSibling(MonoTreeNode.NodePosition.Next);
            }
            TreeUtils.ActivateNode(MainTree, node);
        }

        /// <summary>
        /// Returns the text from before the change so the caller can restore it, or null for an
        /// unknown id. Example: text "A", prefix "* " and an empty text give "* A" and return "A".
        /// </summary>
        public string SetNodeText(string nodeId, string prefix, string text)
        {
            MonoTreeNode node = GetNodeById(nodeId);
            if (node == null)
                return null;

            string nodeText = node.Text;
            node.Text = prefix + (!string.IsNullOrEmpty(text) ? text : node.Text);
            MainTree.Refresh();
            return nodeText;
        }

        /// <summary>
        /// Returns the node's previous foreground colour so it can be restored later. For an
        /// unknown id it returns the view's own ForeColor and changes nothing.
        /// </summary>
        public Color SetNodeColor(string nodeId, Color color)
        {
            MonoTreeNode node = GetNodeById(nodeId);
            if (node == null)
                return ForeColor;

            Color nodeColor = node.Override.NodeAppearance.ForeColor;
            node.Override.NodeAppearance.ForeColor = color;
            return nodeColor;
        }

        /// <summary>
        /// Maps each running loading image to the node it marks. Stopping finds the image by
        /// searching the values, and OnMainTreePaint advances the frames of every key.
        /// </summary>
        private readonly Dictionary<Image, MonoTreeNode> m_images = new Dictionary<Image, MonoTreeNode>();

        /// <summary>
        /// With animate true, an image made from m_animatedImage is registered for the node. With
        /// false, the first image found for that node is stopped, removed, disposed, and the tree
        /// is repainted. Any exception is caught and ignored, so work done before the failing step
        /// stays in place.
        /// </summary>
        public void SetNodeLoadingState(string nodeId, bool animate)
        {
            MonoTreeNode node = GetNodeById(nodeId);
            if (node == null)
                return;
            try
            {
                if (animate)
                {
                    Image animatedImage = ImageUtils.Clone2(m_animatedImage);
                    // Only images that can animate, such as a multi-frame GIF, get the OnAnimate
                    // callback. A static image is still recorded so it can be disposed later.
                    if (ImageAnimator.CanAnimate(animatedImage))
                    {
                        ImageAnimator.Animate(animatedImage, OnAnimate);
                    }

                    m_images.Add(animatedImage, node);
                }
                else
                {
                    Image animatedImage = m_images.Where(pair => pair.Value == node).Select(pair => pair.Key).FirstOrDefault();
                    if (animatedImage != null)
                    {
                        ImageAnimator.StopAnimate(animatedImage, OnAnimate);
                        m_images.Remove(animatedImage);
                        animatedImage.Dispose();
                        MainTree.Invalidate();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Методы событий

        /// <summary>
        /// Активация узла
        /// </summary>

        private void OnMainTreeAfterActivate(object sender, NodeEventArgs e)
        {
            // The node that just became active is also marked as selected, keeping activation and
            // selection in step.
            MainTree.ActiveNode.Selected = true;
        }

        /// <summary>
        /// Клик мышкой на дереве
        /// </summary>

        private void OnTreeMainMouseClick(object sender, MonoMouseEventArgs e)
        {
        }

        /// <summary>
        /// Нажатие клавиши на дереве
        /// </summary>

        private void OnMainTreeKeyDown(object sender, MonoKeyEventArgs e)
        {
            if (e.KeyData == MonoKeys.Apps)
            {
                if (MainTree.ActiveNode != null)
                {
                }
            }
            else if (e.KeyData == MonoKeys.Enter)
            {
                if (MainTree.ActiveNode == null)
                    return;
                // Enter opens the active node the same way a double-click does.
                OpenNode(MainTree.ActiveNode);
            }
            else if ((e.KeyCode == MonoKeys.F && e.Control) || e.KeyCode == MonoKeys.F3)
            {
                // F3 passes true to Activate, and Ctrl+F passes false.
                m_searchToolbar.Activate(e.KeyCode == MonoKeys.F3);
            }
        }

        protected virtual string GetIdByNode(MonoTreeNode node)
        {
            return TreeUtils.GetNodeId(node);
        }

        /// <summary>
        /// Almost every node method resolves ids through this, so overriding it changes how those
        /// methods find nodes.
        /// </summary>
        protected virtual MonoTreeNode GetNodeById(string nodeId)
        {
            return TreeUtils.GetNode(MainTree, nodeId);
        }

        /// <summary>
        /// Открыть элемент дерева
        /// </summary>

        protected virtual void OpenNode(MonoTreeNode node)
        {
            
        }

        /// <summary>
        /// Вызвать контекстное меню
        /// </summary>
        protected virtual void CallContextMenu(MonoTreeNode node, int x, int y)
        {
        }

        private void OnMainTreeMouseDoubleClick(object sender, NodeEventArgs e)
        {
            OpenNode(e.TreeNode);
        }

        private void btnUpdate_ToolClick(object sender, EventArgs e)
        {
            // The tree profile is stored before the reload event fires, so it is saved before the
            // view reloads.
            SaveProfile();
            FireViewEvent(new ReloadingViewEventArgs(OutcomeInfo));
        }

        #endregion

        protected override void SaveProfile()
        {
            // The base save runs whether or not the tree profile was written.
            if (MainTree != null && IsTreeProfiled)
            {
                TreeUtils.SaveProfile(MainTree, ProfileKey);
            }
            base.SaveProfile();
        }


        #region View implementation

        public override void Draw(IViewState viewState)
        {
            // Marks the tree as profiled, so that later SaveProfile calls store it.
            IsTreeProfiled = true;
            TreeUtils.Configure(MainTree, true);

            BuildUltraTree();
            
            // Настраиваем кнопки и обработчики верхней панели
            ToolbarUtils.Configure(ultraToolbarsManager1);

            // The tools are found by the keys created in InitializeComponent ("MainToolbar",
            // "PopupUpdate", "Update2", "Search"). Renaming one there breaks these lookups and
            // casts.
            var popupUpdate = (PopupMenuTool)ultraToolbarsManager1.Toolbars["MainToolbar"].Tools["PopupUpdate"];
            popupUpdate.Image = ResourceProvider.LoadImage("refresh");
            // Only the popup tool's click triggers a reload; Update2, Collapse and Expand get no
            // handler here.
            popupUpdate.ToolClick += btnUpdate_ToolClick;

            ToolBase update2 = popupUpdate.Tools["Update2"];
            update2.Image = ResourceProvider.LoadImage("refresh");

            var search = (ButtonTool)ultraToolbarsManager1.Toolbars["MainToolbar"].Tools["Search"];
            search.Image = ResourceProvider.LoadImage("search");

            m_searchToolbar = new SearchToolbar(this, ultraToolbarsManager1, MainTree);

            // Loaded here so that SetNodeLoadingState has a source image once Draw finishes.
            m_animatedImage = ResourceProvider.LoadImage("ajax-loader5.gif", false);

            MainTree.MouseClick += OnTreeMainMouseClick;            
            MainTree.NodeClick+=OnTreeMainNodeClick;
            MainTree.NodeDoubleClick += OnMainTreeMouseDoubleClick;

            MainTree.KeyDown += OnMainTreeKeyDown;
            MainTree.Paint += OnMainTreePaint;

            // Base drawing runs last, after the tree is filled and every handler is attached.
            base.Draw(viewState);
        }
        
        private void OnTreeMainNodeClick(object sender, MonoMouseEventArgs e)
        {
            // Only a right click opens the context menu, for the active node at the click
            // coordinates.
            if (e.Button != MonoMouseButtons.Right)
                return;
            CallContextMenu(MainTree.ActiveNode, e.X, e.Y);
        }

        public virtual void BuildUltraTree()
        {
            // Running loading images are stopped and disposed first, because clearing the nodes
            // would leave those images tied to removed nodes.
            StopAnimate();

            MainTree.BeginUpdate();
            try
            {
                MainTree.Nodes.Clear();
                // The cast requires the outcome to be a TreeOutcome of navigation items; any other
                // outcome type makes it throw.
                TreeBuilder.Build(MainTree, ((DomainObjects.Abstract.TreeOutcome<Allabex.Core.DomainObjects.Nodes.INavigationItem>)OutcomeInfo.Outcome).Tree, false, ProfileKey, CreateMonoTreeNode);
            }
            finally
            {
                // EndUpdate sits in finally, so the tree resumes drawing even if the build throws.
                MainTree.EndUpdate();
            }

            if (MainTree.ActiveNode != null)
            {
                MainTree.ActiveNode.Selected = true;
            }
        }

        /// <summary>
        /// Rebuilds the children of an existing node from the outcome's tree and expands the node.
        /// An unknown id, a null branch or a null tree leaves it unchanged. Unlike UpdateBranch,
        /// the rebuild runs between BeginUpdate and EndUpdate.
        /// </summary>
        public void AppendBranch(DomainObjects.Abstract.TreeOutcome<Allabex.Core.DomainObjects.Nodes.INavigationItem> branch, string nodeId)
        {
            MonoTreeNode node = GetNodeById(nodeId);
            if (node == null)
                return;

            if (branch == null || branch.Tree == null)
                return;

            MainTree.BeginUpdate();
            try
            {
                node.Nodes.Clear();
                TreeBuilder.Build(node.Nodes, branch.Tree, false, CreateMonoTreeNode);
                node.Expanded = true;
            }
            finally
            {
                MainTree.EndUpdate();
            }
        }

        /// <summary>
        /// The item's Link becomes both the node key and the DataKey, its Name becomes the text,
        /// and the item itself is kept in Tag. Every TreeBuilder call in this class passes this
        /// method, so an override affects all build paths.
        /// </summary>
        protected virtual MonoTreeNode CreateMonoTreeNode(INode<Allabex.Core.DomainObjects.Nodes.INavigationItem> item)
        {
            string name = item.Data.Name;
            var monoNode = new MonoTreeNode(item.Data.Link, name) {Tag = item};

            monoNode.DataKey = item.Data.Link;
            return monoNode;
        }

        /// <summary>
        /// Each refresh reconfigures the tree and rebuilds it completely from the outcome.
        /// </summary>
        public override void RefreshView(IViewState viewState)
        {
            TreeUtils.Configure(MainTree, true);
            BuildUltraTree();
            base.RefreshView(viewState);
        }

        private void OnMainTreePaint(object sender, PaintEventArgs e)
        {
            // Each tree repaint advances the frames of every registered image, and the
            // invalidation in OnAnimate triggers those repaints.
            OnPaint(e);
            foreach (Image image in m_images.Keys)
            {
                ImageAnimator.UpdateFrames(image);
            }
        }

        private void OnAnimate(object sender, EventArgs e)
        {
            MainTree.Invalidate();
        }

        private void StopAnimate()
        {
            foreach (Image image in m_images.Keys)
            {
                // Each image is taken out of animation before it is disposed, and the map is
                // cleared afterwards.
                ImageAnimator.StopAnimate(image, OnAnimate);
                image.Dispose();
            }
            m_images.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Animations are stopped first, while MainTree and the images still exist.
                StopAnimate();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the layout: a main toolbar holding the refresh popup (with Update2, Collapse and
        /// Expand) and Search, four dock areas, and the tree filling the remaining space. Draw
        /// depends on these tool keys.
        /// </summary>
        private void InitializeComponent()
        {
            Toolbar mainToolbar = new Toolbar("MainToolbar");
            PopupMenuTool popupUpdate = new PopupMenuTool("PopupUpdate");
            ButtonTool update2 = new ButtonTool("Update2");
            ButtonTool collapse = new ButtonTool("Collapse");
            ButtonTool expand = new ButtonTool("Expand");
            ButtonTool search = new ButtonTool("Search");
            MainTree = new MonoTree();
            ultraToolbarsManager1 = new ToolbarsManager(components);
            _TreeView_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            _TreeView_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            _TreeView_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            _TreeView_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            // 
            // ultraToolbarsManager1
            // 
            mainToolbar.Tools.AddRange(new ToolBase[] { popupUpdate, search });
            ultraToolbarsManager1.Toolbars.AddRange(new Toolbar[] { mainToolbar });
            popupUpdate.SharedProps.Caption = "Обновить";
            search.SharedProps.Caption = "Найти";
            popupUpdate.Tools.AddRange(new ToolBase[] { update2, collapse, expand });
            update2.SharedProps.Caption = "Обновить";
            update2.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            collapse.SharedProps.Caption = "Свернуть все узлы";
            expand.SharedProps.Caption = "Развернуть все узлы";
            // 
            // _TreeView_Toolbars_Dock_Area_Left
            // 
            _TreeView_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _TreeView_Toolbars_Dock_Area_Left.Name = "_TreeView_Toolbars_Dock_Area_Left";
            _TreeView_Toolbars_Dock_Area_Left.ToolbarsManager = ultraToolbarsManager1;
            // 
            // _TreeView_Toolbars_Dock_Area_Right
            // 
            _TreeView_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _TreeView_Toolbars_Dock_Area_Right.Name = "_TreeView_Toolbars_Dock_Area_Right";
            _TreeView_Toolbars_Dock_Area_Right.ToolbarsManager = ultraToolbarsManager1;
            // 
            // _TreeView_Toolbars_Dock_Area_Top
            // 
            _TreeView_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _TreeView_Toolbars_Dock_Area_Top.Name = "_TreeView_Toolbars_Dock_Area_Top";
            _TreeView_Toolbars_Dock_Area_Top.ToolbarsManager = ultraToolbarsManager1;
            // 
            // _TreeView_Toolbars_Dock_Area_Bottom
            // 
            _TreeView_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _TreeView_Toolbars_Dock_Area_Bottom.Name = "_TreeView_Toolbars_Dock_Area_Bottom";
            _TreeView_Toolbars_Dock_Area_Bottom.ToolbarsManager = ultraToolbarsManager1;
            // 
            // MainTree
            // 
            MainTree.Dock = MonoDockStyle.Fill;
            MainTree.Location = new Point(0, 27);
            MainTree.Name = "MainTree";
            MainTree.Size = new Size(356, 306);
            MainTree.TabIndex = 0;
            // 
            // TreeView
            // 
            Caption = "TreeView";
            Size = new Size(356, 333);
            Controls.Add(_TreeView_Toolbars_Dock_Area_Left);
            Controls.Add(_TreeView_Toolbars_Dock_Area_Right);
            Controls.Add(_TreeView_Toolbars_Dock_Area_Bottom);
            Controls.Add(_TreeView_Toolbars_Dock_Area_Top);
            Controls.Add(MainTree);
            Name = "TreeView";
            Text = "TreeView";
            ResumeLayout(false);
        }

        #endregion
    }
}
