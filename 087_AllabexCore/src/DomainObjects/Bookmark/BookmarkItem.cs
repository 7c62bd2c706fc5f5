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

        /// <summary>
        /// The file (an assembly of images, or any file whose icon is taken) the bookmark's image comes
        /// from; empty when the image is one of the application's own.
        /// </summary>
        public string ResourceImagePath { get; set; }

        /// <summary>
        /// The name of the application's image shown when the bookmark's image is taken from an assembly.
        /// </summary>
        public string DefaultIcon { get; set; }
    }
}
