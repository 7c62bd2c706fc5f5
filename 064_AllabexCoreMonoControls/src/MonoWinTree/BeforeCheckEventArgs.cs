namespace Allabex.Core.MonoControls.MonoWinTree
{
    /// <summary> 
    ///  Provides information for the event raised before a node is checked.
    /// </summary>
    public class BeforeCheckEventArgs : CancelableNodeEventArgs
    {
        /// <summary> 
        ///  The node in which the StateImage is being changed.
        /// </summary>
        /// <param name="treeNode"> 
        ///  The <see cref="MonoTreeNode" /> in which the state
        ///  image is being checked.
        /// </param>
        public BeforeCheckEventArgs(MonoTreeNode treeNode) : base(treeNode)
        { }

        /// <summary>
        /// Gets or sets the state of the check box as it is currently displayed.
        /// </summary>
        private CheckState m_newValue;
 
        /// <summary> 
        ///  The <see cref="CheckState" /> for the Node.
        /// </summary>
        public CheckState NewValue
        {
            // NewValue is a plain settable value with no default beyond the enum's zero value; the
            // constructor never fills it, so the raiser must set it before handlers read it.
            get => m_newValue;
            set => m_newValue = value;
        }
    }
}
