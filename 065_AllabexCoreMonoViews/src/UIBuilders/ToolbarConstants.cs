using System.Collections.Generic;

namespace Allabex.Core.MonoViews.UIBuilders
{
    /// <summary>
    /// Keys of toolbar and menu tools the builders treat specially.
    /// </summary>
    public static class ToolbarConstants
    {
        /// <summary>
        /// The fixed items of the bookmark menu (MENU_PAD_BOOKMARK) that stay in it when the
        /// bookmarks are rebuilt: adding a bookmark and the bookmark manager.
        /// </summary>
        public static readonly List<string> BookmarkMenuItems = new List<string>
        {
            "MENU_ITEM_BOOKMARK_ADD",
            "MENU_ITEM_BOOKMARK_MANAGER"
        };
    }
}
