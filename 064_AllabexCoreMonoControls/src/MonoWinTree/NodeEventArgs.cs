using System;
namespace Allabex.Core.MonoControls.MonoWinTree
{
    /// <summary>
    /// Args containing info about tree node
    /// </summary>
    public class NodeEventArgs : EventArgs
    {
        private readonly MonoTreeNode m_treeNode;

        /// <summary>
        /// The node is stored once and exposed read-only; a null node is kept as null.
        /// </summary>
        public NodeEventArgs(MonoTreeNode treeNode) { m_treeNode = treeNode; }

        public MonoTreeNode TreeNode { get { return m_treeNode; } }
    }
}
