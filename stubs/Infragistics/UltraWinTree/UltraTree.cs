// Stands in for Infragistics.Win.UltraWinTree.UltraTree (Infragistics WinForms, commercial, not available here):
// a real WinForms TreeView whose nodes are UltraTreeNodes; BeforeExpand/AfterExpand/AfterActivate/AfterSelect
// are raised with the Infragistics arguments.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class UltraTree : TreeView, ISupportInitialize
    {
        private readonly TreeNodesCollection m_nodes;
        private readonly UltraTreeOverride m_override = new UltraTreeOverride();
        private Appearance m_appearance;

        public UltraTree()
        {
            m_nodes = new TreeNodesCollection(base.Nodes);
            HideSelection = false;
        }

        public new TreeNodesCollection Nodes { get { return m_nodes; } }

        public UltraTreeOverride Override { get { return m_override; } }

        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; if (value != null) value.ApplyTo(this); }
        }

        /// <summary>The active (selected) node; setting it activates the node.</summary>
        public UltraTreeNode ActiveNode
        {
            get { return SelectedNode as UltraTreeNode; }
            // Setting ActiveNode selects the node in this stub, while in Infragistics the active
            // node and the selected nodes are kept apart, so activating a node does not select it.
            set { SelectedNode = value; }
        }

        public new UltraTreeNode TopNode
        {
            get { return (base.TopNode ?? (base.Nodes.Count > 0 ? base.Nodes[0] : null)) as UltraTreeNode; }
        }

        /// <summary>The selected nodes (a TreeView selects one node at a time).</summary>
        public SelectedNodesCollection SelectedNodes
        {
            get
            {
                // At most one node is listed here, unlike Infragistics, where an Extended
                // SelectionType lets several nodes be selected at once.
                var nodes = new SelectedNodesCollection();
                if (SelectedNode is UltraTreeNode)
                    nodes.Add((UltraTreeNode)SelectedNode);
                return nodes;
            }
        }

        public UltraTreeNode GetNodeByKey(string key)
        {
            var found = base.Nodes.Find(key, true);
            return found.Length == 0 ? null : found[0] as UltraTreeNode;
        }

        public UltraTreeNode GetNodeFromPoint(System.Drawing.Point point)
        {
            return GetNodeAt(point) as UltraTreeNode;
        }

        public UltraTreeNode GetNodeFromPoint(int x, int y)
        {
            return GetNodeAt(x, y) as UltraTreeNode;
        }

        public UIElementBorderStyle DisplayStyle2 { get; set; }

        public UltraTreeDisplayStyle DisplayStyle { get; set; }

        /// <summary>
        /// This property hides TreeView.BorderStyle and is only stored, so the drawn border does
        /// not change. DisplayStyle, DisplayStyle2, ShowExpansionIndicatorDefault and UseAppStyling
        /// are likewise never read, unlike in Infragistics, which applies them.
        /// </summary>
        public new UIElementBorderStyle BorderStyle { get; set; }

        public ShowExpansionIndicator ShowExpansionIndicatorDefault { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        public bool UseOsThemes { get; set; }

        public new event BeforeNodeChangedEventHandler BeforeExpand;

        public new event AfterNodeChangedEventHandler AfterExpand;

        public new event BeforeNodeChangedEventHandler BeforeCollapse;

        public new event AfterNodeChangedEventHandler AfterCollapse;

        public event AfterNodeChangedEventHandler AfterActivate;

        public new event AfterNodeSelectEventHandler AfterSelect;

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            var handler = BeforeExpand;
            var node = e.Node as UltraTreeNode;
            if (handler == null || node == null)
                return;
            var args = new CancelableNodeEventArgs(node);
            handler(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            var handler = AfterExpand;
            if (handler != null && e.Node is UltraTreeNode)
                handler(this, new NodeEventArgs((UltraTreeNode)e.Node));
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);
            var handler = BeforeCollapse;
            var node = e.Node as UltraTreeNode;
            if (handler == null || node == null)
                return;
            var args = new CancelableNodeEventArgs(node);
            handler(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            var handler = AfterCollapse;
            if (handler != null && e.Node is UltraTreeNode)
                handler(this, new NodeEventArgs((UltraTreeNode)e.Node));
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            var node = e.Node as UltraTreeNode;
            var activate = AfterActivate;
            if (activate != null && node != null)
                activate(this, new NodeEventArgs(node));
            var select = AfterSelect;
            if (select != null)
                select(this, new SelectEventArgs(SelectedNodes));
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            // A right click selects the node too, as in the Infragistics tree.
            if (e.Button == MouseButtons.Right)
                SelectedNode = e.Node;
            base.OnNodeMouseClick(e);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public enum UltraTreeDisplayStyle { Standard, WindowsVista }

    public enum ShowExpansionIndicator { Default, Always, Never, CheckOnExpand, CheckOnDisplay }

    public class UltraTreeOverride
    {
        private Appearance m_nodeAppearance;

        public Appearance NodeAppearance
        {
            get { return m_nodeAppearance ?? (m_nodeAppearance = new Appearance()); }
            set { m_nodeAppearance = value; }
        }

        public bool HasNodeAppearance { get { return m_nodeAppearance != null; } }

        public Appearance ActiveNodeAppearance { get; set; }

        public Appearance SelectedNodeAppearance { get; set; }

        public Appearance HotTrackingNodeAppearance { get; set; }

        public ShowExpansionIndicator ShowExpansionIndicator { get; set; }

        /// <summary>
        /// SelectionType and LabelEdit are only stored and never read here, unlike Infragistics,
        /// which uses them to allow multiple selection and label editing.
        /// </summary>
        public SelectType SelectionType { get; set; }

        public DefaultableBoolean LabelEdit { get; set; }
    }

    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }

    public class SelectedNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly List<UltraTreeNode> m_nodes = new List<UltraTreeNode>();

        internal void Add(UltraTreeNode node)
        {
            m_nodes.Add(node);
        }

        public int Count { get { return m_nodes.Count; } }

        public UltraTreeNode this[int index] { get { return m_nodes[index]; } }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            return m_nodes.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_nodes.GetEnumerator();
        }
    }
}
