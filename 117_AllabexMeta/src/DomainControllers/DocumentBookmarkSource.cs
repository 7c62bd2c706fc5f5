using Allabex.Core.DomainControllers.UI.Bookmarks;

namespace Allabex.Meta.DomainControllers
{
    /// <summary>
    /// The source of the desktop's bookmarks to documents.
    /// </summary>
    public class DocumentBookmarkSource : IBookmarkSource
    {
    }
}
