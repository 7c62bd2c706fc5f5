/*
 * Shows a document's navigation hierarchy as a MonoTree whose nodes hold INode<INavigationItem>
 * items in their Tag. BuildUltraTree fills the whole tree from the outcome info. UpdateBranch,
 * AddNode, RemoveNode and ShiftNode change parts of it in place and move the active node. All
 * three build paths create nodes through CreateUltraTreeNode, so later Tag casts find navigation
 * items. CheckNodes applies bulk check patterns to the active node's siblings, and SaveProfile
 * stores the layout under MainTreeProfileKey.
 */
namespace Allabex.Meta.MonoViews.UI {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Allabex.Core.DomainObjects.Nodes;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.MonoWinTree;
    using Allabex.Core.MonoViews.UIBuilders;
    using Allabex.Core.MonoViews.Utils;
    using Allabex.Core.Tree;
    using Allabex.Core.Views;
    using Allabex.Core.Views.Events;
    using Allabex.Meta.Views;
    using Allabex.Meta.Views.Objects;

    public class DocumentTreeView : BaseDocumentEditView, IDocumentTreeView {
        /// <summary>
        /// Key for the tree's saved profile; SaveProfile skips the tree while it is null or empty.
        /// </summary>
        private string mainTreeProfileKey;

        #region Events
        public event ViewEventHandler<IDocumentTreeView, NavigationItemDragDropEventArgs> NodeDragDrop;
        #endregion

        #region Binded Properties
        /// <summary>
        /// Null at this level, so a derived view must override it. When it is null, UpdateBranch
        /// falls back to RefreshView and the getters return null.
        /// </summary>
        public virtual MonoTree MainTree {
            get { return null; }
        }

        protected string MainTreeProfileKey {
            get {
                return this.mainTreeProfileKey;
            }
            set {
                this.mainTreeProfileKey = value;
            }
        }
        #endregion

        #region Methods

        public void InvokeNodeDragDrop(NavigationItemDragDropEventArgs args) {
            // The handler is copied to a local first, so a subscriber removed after the null check
            // cannot cause a null invocation.
            ViewEventHandler<IDocumentTreeView, NavigationItemDragDropEventArgs> handler = this.NodeDragDrop;

            if (handler != null) {
                handler(this, args);
            }
        }

        /// <summary>
        /// Rebuilds the children of the node with id node, or with updateEntireBranch those of its
        /// parent. An unknown id does nothing, and a parentless target triggers a full RefreshView.
        /// The active node is looked up again by NodeId because the old node objects were cleared.
        /// </summary>
        public virtual void UpdateBranch(string node, bool updateEntireBranch, INode<INavigationItem> activeNodeItem) {
            if (this.MainTree == null) {
                this.RefreshView();
                return;
            }

            var parentNode = TreeUtils.GetNode(this.MainTree, node);

            if (parentNode == null) {
                return;
            }

            if (updateEntireBranch) {
                parentNode = parentNode.Parent;
            }

            if (parentNode == null) {
                this.RefreshView();
            }
            else {
                // The finally block pairs EndUpdate with BeginUpdate even if the build throws.
                this.MainTree.BeginUpdate();

                try {
                    parentNode.Nodes.Clear();

                    TreeBuilder.Build(
                        parentNode.Nodes,
                        (parentNode.Tag as INode<INavigationItem>).DirectChildren,
                        false,
                        true,
                        this.CreateUltraTreeNode);

                    parentNode.Expanded = true;

                    // A checkbox parent left Indeterminate after the rebuild is reset to
                    // Unchecked.
                    if (parentNode.Override.NodeStyle == NodeStyle.CheckBox && parentNode.CheckedState == CheckState.Indeterminate) {
                        parentNode.CheckedState = CheckState.Unchecked;
                    }
                }
                finally {
                    this.MainTree.EndUpdate();
                }
            }

            if (activeNodeItem != null) {
                var newNode = TreeUtils.GetNode(this.MainTree, activeNodeItem.Data.NodeId);

                if (newNode != null) {
                    TreeUtils.ActivateNode(this.MainTree, newNode);
                }
            }
        }

        public virtual void AddNode(string parentNodeId, INode<INavigationItem> nodeItem) {
            this.AddNode(this.MainTree, parentNodeId, nodeItem);
        }

        /// <summary>
        /// An empty parentNodeId adds the node at the root. A non-empty id matching no node returns
        /// null and adds nothing.
        /// </summary>
        protected virtual MonoTreeNode AddNode(MonoTree tree, string parentNodeId, INode<INavigationItem> nodeItem) {
            MonoTreeNode parentNode = null;

            if (!string.IsNullOrEmpty(parentNodeId)) {
                parentNode = TreeUtils.GetNode(tree, parentNodeId);

                if (parentNode == null) {
                    return null;
                }
            }

            var newNode = TreeBuilder.CreateMonoTreeNode(nodeItem, true, this.CreateUltraTreeNode);
            
            if (parentNode == null) {
                tree.Nodes.Add(newNode);
            } else {
                parentNode.Nodes.Add(newNode);
            }

            TreeUtils.ActivateNode(tree, newNode);

            return newNode;
        }

        public virtual void RemoveNode(string nodeId) {
            this.RemoveNode(this.MainTree, nodeId);
        }

        /// <summary>
        /// Works on the active node's siblings: the parent's children, or the root collection for a
        /// top-level node.
        /// </summary>
        public void CheckNodes(CheckingMode mode) {
            MonoTreeNode activeNode = this.MainTree.ActiveNode;

            if (activeNode == null) {
                return;
            }

            MonoTreeNodesCollection nodeCollection = activeNode.Parent == null ? this.MainTree.Nodes : activeNode.Parent.Nodes;
            
            switch (mode) {
                case CheckingMode.All:
                    foreach (MonoTreeNode node in nodeCollection) {
                        node.CheckedState = CheckState.Checked;
                    }

                    break;

                // Cascade modes set all descendants first, then the sibling itself.
                case CheckingMode.AllCascade:
                    foreach (MonoTreeNode node in nodeCollection) {
                        TreeUtils.SetCheckStateAllChild(node, CheckState.Checked);
                        node.CheckedState = CheckState.Checked;
                    }

                    break;

                case CheckingMode.Clear:
                    foreach (MonoTreeNode node in nodeCollection) {
                        node.CheckedState = CheckState.Unchecked;
                    }

                    break;

                case CheckingMode.ClearCascade:
                    foreach (MonoTreeNode node in nodeCollection) {
                        TreeUtils.SetCheckStateAllChild(node, CheckState.Unchecked);
                        node.CheckedState = CheckState.Unchecked;
                    }

                    break;

                // Checks outward from the active node until a checked node is met in each
                // direction. With states U,C,U,U,U,C and active index 3, the loops check 3, 2 and
                // 4 and stop at 1 and 5.
                case CheckingMode.Down:
                    for (int i = nodeCollection.IndexOf(activeNode); i >= 0; i--) {
                        if (nodeCollection[i].CheckedState == CheckState.Checked) {
                            break;
                        }

                        nodeCollection[i].CheckedState = CheckState.Checked;
                    }

                    for (int i = nodeCollection.IndexOf(activeNode) + 1; i < nodeCollection.Count; i++) {
                        if (nodeCollection[i].CheckedState == CheckState.Checked) {
                            break;
                        }

                        nodeCollection[i].CheckedState = CheckState.Checked;
                    }

                    break;

                case CheckingMode.Up:
                    // Checks the active node and every later sibling.
                    for (int i = nodeCollection.IndexOf(activeNode); i < nodeCollection.Count; i++) {
                        nodeCollection[i].CheckedState = CheckState.Checked;
                    }

                    break;

                case CheckingMode.Invert:
                    foreach (MonoTreeNode node in nodeCollection) {
                        // Checked and Indeterminate both become Unchecked.
                        node.CheckedState = node.CheckedState == CheckState.Unchecked ? CheckState.Checked : CheckState.Unchecked;
                    }

                    break;

                case CheckingMode.InvertUp:
                    // Checks every sibling from the first through the active node.
                    for (int i = 0; i <= nodeCollection.IndexOf(activeNode); i++) {
                        nodeCollection[i].CheckedState = CheckState.Checked;
                    }

                    break;
            }
        }

        /// <summary>
        /// Activation moves to the next sibling, else the previous one, else the parent, before the
        /// node is removed. A checkbox node is unchecked before Remove.
        /// </summary>
        protected void RemoveNode(MonoTree tree, string nodeId) {
            var node = TreeUtils.GetNode(tree, nodeId);

            if (node == null) {
                return;
            }

            var nextActiveNode = node.HasSibling(MonoTreeNode.NodePosition.Next)
                ? node.GetSibling(MonoTreeNode.NodePosition.Next)
                : (node.HasSibling(MonoTreeNode.NodePosition.Previous)
                    ? node.GetSibling(MonoTreeNode.NodePosition.Previous)
                    : node.Parent);

            TreeUtils.ActivateNode(tree, nextActiveNode);

            if (node.Override.NodeStyle == NodeStyle.CheckBox) {
                node.CheckedState = CheckState.Unchecked;
            }

            node.Remove();
        }

        public virtual List<string> GetCheckedNodes() {
            // Returns null rather than an empty list when there is no tree.
            return this.MainTree == null ? null : TreeUtils.FindCheckedNodes(this.MainTree, true).Select((node) => TreeUtils.GetNodeId(node)).ToList();
        }

        public virtual string GetActiveNode() {
            return this.MainTree == null || this.MainTree.ActiveNode == null ? null : TreeUtils.GetNodeId(this.MainTree.ActiveNode);
        }

        public virtual INode<INavigationItem> GetActiveNodeItem() {
            return this.MainTree == null || this.MainTree.ActiveNode == null ? null : this.MainTree.ActiveNode.Tag as INode<INavigationItem>;
        }

        /// <summary>
        /// OutcomeInfo must be a DocumentTreeOutcomeInfo, and MainTree must be set.
        /// </summary>
        public virtual void BuildUltraTree(bool check) {
            this.MainTree.BeginUpdate();

            try {
                this.MainTree.Nodes.Clear();

                TreeBuilder.Build(
                    this.MainTree,
                    (this.OutcomeInfo as DocumentTreeOutcomeInfo).TreeOutcome.Tree,
                    false,
                    check,
                    this.MainTreeProfileKey,
                    this.CreateUltraTreeNode);
            }
            finally {
                this.MainTree.EndUpdate();
            }

            if (this.MainTree.ActiveNode != null) {
                this.MainTree.ActiveNode.Selected = true;
            }
        }

        public override bool PrimaryControl(out string htmlMessage) {
            htmlMessage = string.Empty;

            return false;
        }

        protected override void SaveProfile() {
            base.SaveProfile();

            // The base profile is saved first, then the tree's only when both the tree and the key
            // exist.
            if (this.MainTree != null && !string.IsNullOrEmpty(this.MainTreeProfileKey)) {
                TreeUtils.SaveProfile(this.MainTree, this.MainTreeProfileKey);
            }
        }

        /// <summary>
        /// Overrides must keep Tag an INode&lt;INavigationItem&gt;, since UpdateBranch, ShiftNode
        /// and GetActiveNodeItem cast it back.
        /// </summary>
        protected virtual MonoTreeNode CreateUltraTreeNode(INode<INavigationItem> item) {
            return new MonoTreeNode(item.Data.NodeId, item.Data.Name) { Tag = item };
        }

        /// <summary>
        /// Moving up sets Tag to the item before the next sibling's item, and moving down sets it
        /// to the item after the previous sibling's item. Only the Tag changes; a missing sibling
        /// leaves it as is.
        /// </summary>
        public void ShiftNode(string nodeId, bool up) {
            var node = TreeUtils.GetNode(this.MainTree, nodeId);

            if (node == null) {
                return;
            }

            if (up) {
                var nextNode = node.GetSibling(MonoTreeNode.NodePosition.Next);

                if (nextNode != null) {
                    node.Tag = (nextNode.Tag as INode<INavigationItem>).Previous;
                }
            } else {
                var prevNode = node.GetSibling(MonoTreeNode.NodePosition.Previous);

                if (prevNode != null) {
                    node.Tag = (prevNode.Tag as INode<INavigationItem>).Next;
                }
            }

            TreeUtils.ActivateNode(this.MainTree, node);
        }
        #endregion
    }
}
