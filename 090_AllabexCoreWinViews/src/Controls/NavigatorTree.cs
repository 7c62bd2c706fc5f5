/*
 * Shows the navigator as an Infragistics tree and also serves as its context menu view. DrawTree
 * rebuilds the root nodes from a tree of leaves, and DrawBranch appends nodes under a given node;
 * both go through MakeNode, which stores each leaf in its node's Tag. A right click on a node
 * hands that leaf to the NavigatorController given to Configure. Build, when called, turns a menu
 * model into a short-lived ContextMenuStrip whose childless items raise CallItemClicked.
 */
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.DomainControllers.UI;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace Allabex.Core.WinViews.Controls
{
    /// <summary>
    /// The navigator of the main window: a tree of the application's objects, one node per leaf (the
    /// node's Tag is its leaf); a leaf that has items not loaded yet can be expanded. A right click on a
    /// node asks the navigator controller for the node's commands and shows them as a context menu.
    /// </summary>
    public class NavigatorTree : UltraTree, INavigatorViewUI, ITreeViewUI, IContextMenuView<ILeaf>
    {
        private NavigatorController m_controller;

        public NavigatorTree()
        {
            Dock = DockStyle.Fill;
        }

        public event ContextMenuViewEventHandler_ItemClicked<ILeaf> CallItemClicked;

        public object GetTree()
        {
            return this;
        }

        public void ActivateNode(object node)
        {
            var treeNode = node as UltraTreeNode;
            if (treeNode == null)
                return;
            ActiveNode = treeNode;
            treeNode.EnsureVisible();
        }

        public void DrawTree(ITreeStruct<ILeaf> tree)
        {
            BeginUpdate();
            Nodes.Clear();
            foreach (var leaf in tree.Items)
                Nodes.Add(MakeNode(leaf));
            EndUpdate();
        }

        public void DrawBranch(ITreeStruct<ILeaf> nodes, object parentNode)
        {
            // The parent must be an UltraTreeNode; any other object makes this cast throw.
            var parent = (UltraTreeNode)parentNode;
            BeginUpdate();
            foreach (var leaf in nodes.Items)
                parent.Nodes.Add(MakeNode(leaf));
            EndUpdate();
        }

        /// <summary>
        /// The component the context menu is asked from: the navigator controller.
        /// </summary>
        public void Configure(object contextMenuComponent)
        {
            // Any other component leaves the controller null, and right clicks then show nothing.
            m_controller = contextMenuComponent as NavigatorController;
        }

        /// <summary>
        /// Shows the commands of the model that pass the filter as a context menu at the mouse.
        /// </summary>
        public void Build(ITreeStruct<ILeaf> menuModel, FilterMenu<ILeaf> filterMenu)
        {
            var menu = new ContextMenuStrip();
            AddItems(menu.Items, menuModel, filterMenu);
            // When every item is filtered out, the strip is disposed at once and no menu appears.
            if (menu.Items.Count == 0)
            {
                menu.Dispose();
                return;
            }
            // Each Build makes a new strip. Its disposal is posted with BeginInvoke, so it runs
            // after the Closed event returns rather than inside it.
            menu.Closed += (s, e) => BeginInvoke(new MethodInvoker(menu.Dispose));
            // Cursor.Position is in screen coordinates, while Show with a control expects that
            // control's client coordinates.
            menu.Show(this, PointToClient(Cursor.Position));
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button != MouseButtons.Right || m_controller == null)
                return;
            var leaf = e.Node.Tag as ILeaf;
            if (leaf != null)
                m_controller.ShowContextMenu(leaf);
        }

        private void AddItems(ToolStripItemCollection items, ITreeStruct<ILeaf> model, FilterMenu<ILeaf> filter)
        {
            foreach (var leaf in model.Items)
            {
                if (filter != null && !filter(leaf))
                    continue;
                var menuLeaf = leaf as MenuLeaf;
                // A group start adds a separator only after an earlier item, so a menu or submenu
                // never opens with one.
                if (menuLeaf != null && menuLeaf.BeginGroup && items.Count > 0)
                    items.Add(new ToolStripSeparator());
                var item = new ToolStripMenuItem(string.IsNullOrEmpty(leaf.Caption) ? leaf.Name : leaf.Caption) { Tag = leaf };
                if (menuLeaf != null && menuLeaf.DefaultItem)
                    item.Font = new Font(item.Font, FontStyle.Bold);
                // Items with children become submenus with no click handler; only childless items
                // raise CallItemClicked.
                if (leaf.Items.Count > 0)
                    AddItems(item.DropDownItems, leaf, filter);
                else
                    item.Click += (s, e) => OnItemClicked(leaf);
                items.Add(item);
            }
        }

        private void OnItemClicked(ILeaf leaf)
        {
            var handler = CallItemClicked;
            if (handler != null)
                handler(this, new ViewEventArgs<ILeaf>(leaf));
        }

        private static UltraTreeNode MakeNode(ILeaf leaf)
        {
            var node = new UltraTreeNode(leaf.Name, string.IsNullOrEmpty(leaf.Caption) ? leaf.Name : leaf.Caption) { Tag = leaf };
            if (!string.IsNullOrEmpty(leaf.ImageKey))
                node.Override.NodeAppearance.Image = leaf.ImageKey;
            // A leaf marked as having items but with none loaded still gets an expansion
            // indicator, so it can be expanded before its children exist. Children that are
            // already loaded are built recursively below.
            if (leaf.HasItems && leaf.Items.Count == 0)
                node.Override.ShowExpansionIndicator = ShowExpansionIndicator.Always;
            foreach (var child in leaf.Items)
                node.Nodes.Add(MakeNode(child));
            return node;
        }
    }
}
