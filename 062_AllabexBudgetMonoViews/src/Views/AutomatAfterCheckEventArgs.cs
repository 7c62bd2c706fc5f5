using System;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// A node of an automat's tree was checked or unchecked: its id and its new check state.
    /// </summary>
    public class AutomatAfterCheckEventArgs : EventArgs
    {
        /// <summary>
        /// Check state of the node; the views of the two generations name the same states in two ways.
        /// </summary>
        public enum CheckState
        {
            CHECKED,
            UNCHECKED,
            INDETERMINATE_CHECKED,

            Checked = CHECKED,
            Unchecked = UNCHECKED,
            Changed = INDETERMINATE_CHECKED,
            Mixed = INDETERMINATE_CHECKED
        }

        public AutomatAfterCheckEventArgs(string nodeId, CheckState state)
        {
            NodeId = nodeId;
            State = state;
        }

        public string NodeId { get; private set; }

        public CheckState State { get; private set; }
    }
}
