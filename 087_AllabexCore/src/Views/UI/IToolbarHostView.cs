namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// A view that shows a toolbar view (<see cref="IToolbarView"/>) on itself.
    /// </summary>
    public interface IToolbarHostView
    {
        IToolbarView ToolbarView { get; }

        /// <summary>Takes the toolbar view in and gives it the view's toolbars to build on.</summary>
        void EmbedToolbarView(IToolbarView toolbarView);
    }
}
