namespace Allabex.Core.MonoControls.MonoWinTree
{
    using System.ComponentModel;

    /// <summary>
    /// Args containing info about tree nodes with cancellation possibility
    /// </summary>
    public class CancelableNodeEventArgs : System.ComponentModel.CancelEventArgs
    {
        private readonly MonoTreeNode m_treeNode;

        /// <summary>
        /// The node is stored unchecked, so TreeNode can be null if the caller passes null.
        /// </summary>
        public CancelableNodeEventArgs(MonoTreeNode treeNode) { m_treeNode = treeNode; }

        public MonoTreeNode TreeNode { get { return m_treeNode; } }
    }
}
