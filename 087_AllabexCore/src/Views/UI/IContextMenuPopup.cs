namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// A context menu view that pops up where it is asked to.
    /// </summary>
    public interface IContextMenuPopup
    {
        /// <summary>
        /// Shows the menu built last at the point (screen coordinates).
        /// </summary>
        void Show(int x, int y);
    }
}
