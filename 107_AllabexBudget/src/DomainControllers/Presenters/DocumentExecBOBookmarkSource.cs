using Allabex.Core.DomainControllers.UI.Bookmarks;

namespace Allabex.Budget.DomainControllers.Presenters
{
    /// <summary>
    /// The source of the desktop's bookmarks to documents of budget execution.
    /// </summary>
    public class DocumentExecBOBookmarkSource : IBookmarkSource
    {
    }
}
