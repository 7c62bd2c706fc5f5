using Allabex.Core.Views.Events;

namespace Allabex.Core.MonoViews.Utils
{
    /// <summary>
    /// Data dragged from a tree: the hash code of the tree it started in and what is dragged.
    /// </summary>
    public class DragDropData
    {
        public DragDropData(int hashCode, DragDropEventArgs eventArgs)
        {
            HashCode = hashCode;
            EventArgs = eventArgs;
        }

        /// <summary>The hash code of the tree the drag started in.</summary>
        public int HashCode { get; private set; }

        public DragDropEventArgs EventArgs { get; private set; }
    }
}
