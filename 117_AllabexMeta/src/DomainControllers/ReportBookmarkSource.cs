using Allabex.Core.DomainControllers.UI.Bookmarks;

namespace Allabex.Meta.DomainControllers
{
    /// <summary>
    /// The source of the desktop's bookmarks to reports.
    /// </summary>
    public class ReportBookmarkSource : IBookmarkSource
    {
    }
}
