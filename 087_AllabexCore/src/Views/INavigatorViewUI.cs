namespace Allabex.Core.Views
{
    /// <summary>
    /// The navigator of the main window of a desktop application: a tree of the application's
    /// objects (it is also an <see cref="ITreeViewUI"/>).
    /// </summary>
    public interface INavigatorViewUI
    {
        /// <summary>
        /// The tree control of the navigator.
        /// </summary>
        object GetTree();

        /// <summary>
        /// Makes the tree node the active (selected) one.
        /// </summary>
        void ActivateNode(object node);
    }
}
