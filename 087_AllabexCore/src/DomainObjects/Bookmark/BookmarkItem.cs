using System;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Core.DomainObjects.Bookmark
{
    /// <summary>
    /// A bookmark of the user (a saved link to an object or a screen) as a navigation item of the
    /// bookmarks menu and toolbar.
    /// </summary>
    [Serializable]
    public class BookmarkItem : NavigationItem
    {
        public string Description { get; set; }

        /// <summary>
        /// The bookmark can be opened now.
        /// </summary>
        public bool Enabled { get; set; }
    }
}
