namespace Allabex.Core.Views.Abstract.ViewRenderMode
{
    /// <summary>
    /// How a view is put in its frame: in a window of its own, nested in the frame's container, or
    /// as HTML.
    /// </summary>
    public enum ViewRenderMode
    {
        Standalone,
        Nested,
        Html
    }
}
