using System;
using System.Drawing;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// A shortcut (or folder, or widget) on a user's desktop: where it stands and how big it is, what it
    /// opens, and the values it had in the data base (Old*) for a sync of the desktop.
    /// </summary>
    [Serializable]
    public class DesktopNode : NavigationItem
    {
        public Guid ID { get; set; }

        /// <summary>Link of the shortcut in the data base.</summary>
        public int LinkBase { get; set; }

        public Point Position { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public string OldName { get; set; }

        public Point OldPosition { get; set; }

        public int OldWidth { get; set; }

        public int OldHeight { get; set; }

        /// <summary>The user put the shortcut there (not the administrator).</summary>
        public bool UserItem { get; set; }

        /// <summary>The user the shortcut belongs to; none for a shortcut of all users.</summary>
        public int? User { get; set; }

        public bool IsFolder { get; set; }

        public bool IsDeleted { get; set; }

        public bool Enabled { get; set; }

        /// <summary>The shortcut may not be moved or changed.</summary>
        public bool Blocked { get; set; }

        /// <summary>What the shortcut opens.</summary>
        public BookmarkItemType DesktopSourceType { get; set; }

        /// <summary>The group (folder) the shortcut is shown in.</summary>
        public string GroupName { get; set; }

        /// <summary>The data a widget shows.</summary>
        public object WidgetContent { get; set; }
    }
}
