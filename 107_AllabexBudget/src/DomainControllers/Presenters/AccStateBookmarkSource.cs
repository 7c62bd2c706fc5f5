using Allabex.Core.DomainControllers.UI.Bookmarks;

namespace Allabex.Budget.DomainControllers.Presenters
{
    /// <summary>
    /// The source of the desktop's bookmarks to account states.
    /// </summary>
    public class AccStateBookmarkSource : IBookmarkSource
    {
    }
}
