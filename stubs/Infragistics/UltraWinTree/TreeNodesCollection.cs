// Stands in for Infragistics.Win.UltraWinTree.TreeNodesCollection (Infragistics WinForms, commercial, not
// available here): the child nodes of a tree or node, typed as UltraTreeNode, over the real TreeNodeCollection.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection m_nodes;

        internal TreeNodesCollection(TreeNodeCollection nodes)
        {
            m_nodes = nodes;
        }

        public int Count { get { return Nodes().Count; } }

        public UltraTreeNode this[int index] { get { return Nodes()[index]; } }

        public UltraTreeNode this[string key]
        {
            get
            {
                foreach (var node in Nodes())
                    if (node.Key == key)
                        return node;
                return null;
            }
        }

        public UltraTreeNode Add(string key, string text)
        {
            var node = new UltraTreeNode(key, text);
            Add(node);
            return node;
        }

        public UltraTreeNode Add(string text)
        {
            return Add(null, text);
        }

        public void Add(UltraTreeNode node)
        {
            RemovePlaceholder();
            m_nodes.Add(node);
            node.OnAddedToTree();
        }

        public void AddRange(UltraTreeNode[] nodes)
        {
            foreach (var node in nodes)
                Add(node);
        }

        public void Insert(int index, UltraTreeNode node)
        {
            RemovePlaceholder();
            m_nodes.Insert(index, node);
            node.OnAddedToTree();
        }

        public void Remove(UltraTreeNode node)
        {
            m_nodes.Remove(node);
        }

        public void Clear()
        {
            m_nodes.Clear();
        }

        public bool Exists(string key)
        {
            return this[key] != null;
        }

        public int IndexOf(UltraTreeNode node)
        {
            return Nodes().IndexOf(node);
        }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            return Nodes().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Nodes().GetEnumerator();
        }

        private void RemovePlaceholder()
        {
            for (int i = m_nodes.Count - 1; i >= 0; i--)
                if (m_nodes[i].Name == UltraTreeNode.PlaceholderKey)
                    m_nodes.RemoveAt(i);
        }

        private List<UltraTreeNode> Nodes()
        {
            var nodes = new List<UltraTreeNode>();
            foreach (TreeNode node in m_nodes)
                if (node is UltraTreeNode)
                    nodes.Add((UltraTreeNode)node);
            return nodes;
        }
    }
}
