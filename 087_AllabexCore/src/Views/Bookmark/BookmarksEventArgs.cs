using System;

namespace Allabex.Core.Views.Bookmark
{
    /// <summary>
    /// The bookmarks of a bookmark source have changed (the desktop reloads them).
    /// </summary>
    public class BookmarksEventArgs : EventArgs
    {
    }
}
