namespace Allabex.Core.MonoControls.MonoWinTree
{
    using System.ComponentModel;

    /// <summary>
    /// Args for label edit validation
    /// </summary>
    public class ValidateLabelEditEventArgs : CancelEventArgs
    {
        /// <summary>
        /// LabelEditText stays writable so a handler can replace the edited text during validation,
        /// while OriginalText and Node are fixed at construction.
        /// </summary>
        private string m_labelEditText;
        /// <summary>
        /// Node text
        /// </summary>
        public string LabelEditText
        {
            get => m_labelEditText;
            set => m_labelEditText = value;
        }

        private readonly string m_originalText;

        /// <summary>
        /// Node text before editing
        /// </summary>
        public string OriginalText
        {
            get { return m_originalText; }
        }

        /// <summary>
        /// Does left to be in edit mode after validation
        /// </summary>
        private bool m_stayInEditMode;

        /// <summary>
        /// Does left to be in edit mode after validation
        /// </summary>
        public bool StayInEditMode
        {
            // This flag works alongside Cancel inherited from CancelEventArgs; both start false
            // and are left for the raiser to act on.
            get => m_stayInEditMode;
            set => m_stayInEditMode = value;
        }

        private readonly MonoTreeNode m_node;

        /// <summary>
        /// TreeNode in item edit mode
        /// </summary>
        public MonoTreeNode Node
        {
            get { return m_node; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="labelEditText">Node text</param>
        /// <param name="originalText">Node text before editing</param>
        /// <param name="node">TreeNode in item edit mode</param>
        public ValidateLabelEditEventArgs(string labelEditText, string originalText, MonoTreeNode node)
        {
            // Assigned through the property setter, which has the same effect as writing the field
            // directly.
            LabelEditText = labelEditText;
            m_originalText = originalText;
            m_node = node;
        }
    }
}
