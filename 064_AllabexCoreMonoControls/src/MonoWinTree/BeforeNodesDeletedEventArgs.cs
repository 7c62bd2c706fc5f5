namespace Allabex.Core.MonoControls.MonoWinTree
{
    using System.ComponentModel;

    /// <summary>
    /// Args containing info about nodes deletion
    /// </summary>
    public class BeforeNodesDeletedEventArgs : CancelEventArgs
    {
        /// <summary>
        /// The array is stored as passed, not copied, so changes made through Nodes reach the
        /// caller's array; null is accepted.
        /// </summary>
        private readonly MonoTreeNode[] m_nodes;

        /// <summary>
        /// Nodes to be deleted
        /// </summary>
        public MonoTreeNode[] Nodes
        {
            get { return m_nodes; }
        }

        /// <summary>
        /// Display the prompter tip
        /// </summary>
        private bool m_displayPromptMsg;

        /// <summary>
        /// Display the prompter tip
        /// </summary>
        public bool DisplayPromptMsg
        {
            get => m_displayPromptMsg;
            set => m_displayPromptMsg = value;
        }


        /// <summary>
        /// Cancel starts false, as CancelEventArgs defaults it; a handler sets it to stop the
        /// deletion.
        /// </summary>
        public BeforeNodesDeletedEventArgs(MonoTreeNode[] nodes, bool displayPromptMsg)
        {
            m_nodes = nodes;
            DisplayPromptMsg = displayPromptMsg;
        }
    }
}
