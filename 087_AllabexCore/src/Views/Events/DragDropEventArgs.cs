namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// Data dragged in a tree and dropped onto a node.
    /// </summary>
    public class DragDropEventArgs : ViewEventArgs
    {
        /// <summary>
        /// What a drop does with the dragged data.
        /// </summary>
        public enum PastingEffects
        {
            None,
            Copy,
            Move
        }

        public PastingEffects Effect { get; set; }

        /// <summary>The id of the node dropped onto.</summary>
        public string TargetNode { get; set; }
    }
}
