using System.Collections.Generic;

namespace Allabex.Core.DomainControllers.UI.Bookmarks
{
    /// <summary>
    /// The sources the desktop's bookmarks come from; the application and its add-ins register
    /// them at start-up.
    /// </summary>
    public static class BookmarkItemSources
    {
        private static readonly List<IBookmarkSource> s_desktopSources = new List<IBookmarkSource>();

        /// <summary>
        /// Adds <paramref name="source"/> to the sources of the desktop (once).
        /// </summary>
        public static void RegisterDesktopSource(IBookmarkSource source)
        {
            lock (s_desktopSources)
            {
                if (!s_desktopSources.Contains(source))
                    s_desktopSources.Add(source);
            }
        }
    }
}
