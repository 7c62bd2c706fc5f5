// Stands in for Infragistics.Win.UltraWinTree.UltraTreeNode (Infragistics WinForms, commercial, not available
// here): a real WinForms TreeNode with a key, typed child nodes and the Infragistics node settings. A node with
// ShowExpansionIndicator = Always gets a placeholder child, so the tree offers to expand it before its children
// are loaded (on BeforeExpand); the placeholder is dropped once real children are added.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class UltraTreeNode : TreeNode
    {
        internal const string PlaceholderKey = "\u0001expansion";
        private readonly TreeNodesCollection m_nodes;
        private readonly UltraTreeOverride m_override = new UltraTreeOverride();
        private readonly List<object> m_leftImages = new List<object>();

        public UltraTreeNode()
        {
            m_nodes = new TreeNodesCollection(base.Nodes);
        }

        public UltraTreeNode(string key)
            : this()
        {
            Name = key;
        }

        public UltraTreeNode(string key, string text)
            : this(key)
        {
            Text = text;
        }

        public string Key
        {
            get { return Name; }
            set { Name = value; }
        }

        public new TreeNodesCollection Nodes { get { return m_nodes; } }

        public new UltraTreeNode Parent { get { return base.Parent as UltraTreeNode; } }

        public new UltraTreeNode NextVisibleNode { get { return base.NextVisibleNode as UltraTreeNode; } }

        public new UltraTreeNode PrevVisibleNode { get { return base.PrevVisibleNode as UltraTreeNode; } }

        public UltraTreeNode NextSiblingNode { get { return base.NextNode as UltraTreeNode; } }

        public UltraTreeNode PrevSiblingNode { get { return base.PrevNode as UltraTreeNode; } }

        public UltraTree Control { get { return TreeView as UltraTree; } }

        public bool HasNodes { get { return m_nodes.Count > 0; } }

        public UltraTreeOverride Override { get { return m_override; } }

        /// <summary>Images shown left of the text; the first is shown as the node's image.</summary>
        public IList<object> LeftImages { get { return new LeftImagesList(this); } }

        public bool Expanded
        {
            get { return IsExpanded; }
            set
            {
                if (value) Expand();
                else Collapse();
            }
        }

        public bool Selected
        {
            get { return IsSelected; }
            // Setting false does nothing here, and setting true outside a tree is dropped, whereas
            // in Infragistics setting Selected to false deselects the node.
            set { if (value && TreeView != null) TreeView.SelectedNode = this; }
        }

        /// <summary>
        /// Visible and Enabled are only stored in this stub and change nothing on screen, unlike
        /// Infragistics, where setting Visible to false hides the node.
        /// </summary>
        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        public object DataKey { get; set; }

        public void BringIntoView()
        {
            EnsureVisible();
        }

        /// <summary>
        /// The type is ignored and every descendant is expanded through the WinForms ExpandAll,
        /// whereas in Infragistics the type chooses which nodes are expanded.
        /// </summary>
        public void ExpandAll(ExpandAllType type)
        {
            ExpandAll();
        }

        internal void ShowImage(object image)
        {
            var tree = TreeView;
            var bitmap = image as Image;
            if (bitmap == null || tree == null)
            {
                if (image is int)
                    ImageIndex = SelectedImageIndex = (int)image;
                else if (image is string)
                    ImageKey = SelectedImageKey = (string)image;
                return;
            }
            if (tree.ImageList == null)
                tree.ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
            var index = tree.ImageList.Images.IndexOf(bitmap);
            if (index < 0)
            {
                tree.ImageList.Images.Add(bitmap);
                index = tree.ImageList.Images.Count - 1;
            }
            ImageIndex = SelectedImageIndex = index;
        }

        /// <summary>Shows the node's own image once it is in a tree.</summary>
        internal void OnAddedToTree()
        {
            if (m_leftImages.Count > 0)
                ShowImage(m_leftImages[0]);
            else if (m_override.HasNodeAppearance && m_override.NodeAppearance.Image != null)
                ShowImage(m_override.NodeAppearance.Image);
            if (m_override.ShowExpansionIndicator == ShowExpansionIndicator.Always && base.Nodes.Count == 0)
                base.Nodes.Add(new TreeNode { Name = PlaceholderKey });
            foreach (TreeNode child in base.Nodes)
            {
                var node = child as UltraTreeNode;
                if (node != null)
                    node.OnAddedToTree();
            }
        }

        private class LeftImagesList : System.Collections.ObjectModel.Collection<object>
        {
            private readonly UltraTreeNode m_node;

            public LeftImagesList(UltraTreeNode node)
                : base(node.m_leftImages)
            {
                m_node = node;
            }

            protected override void InsertItem(int index, object item)
            {
                base.InsertItem(index, item);
                if (Count == 1)
                    m_node.ShowImage(item);
            }
        }
    }

    public enum ExpandAllType { Always, OnlyNodesWithChildren }
}
