namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// An item of a context menu was clicked.
    /// </summary>
    public delegate void ContextMenuViewEventHandler_ItemClicked<T>(object sender, ViewEventArgs<T> e);
}
