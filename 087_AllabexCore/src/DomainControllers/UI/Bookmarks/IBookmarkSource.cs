namespace Allabex.Core.DomainControllers.UI.Bookmarks
{
    /// <summary>
    /// A source of the bookmarks on the user's desktop (a navigator tree, a document list ...),
    /// registered with <see cref="BookmarkItemSources"/>.
    /// </summary>
    public interface IBookmarkSource
    {
    }
}
