using System;
using System.Drawing;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// A user's desktop: its shortcuts (a tree of DesktopNode), its name and background, the users it is
    /// shown to, and the values it had in the data base (Old*) for a sync.
    /// </summary>
    [Serializable]
    public class DesktopTreeOutcome
    {
        public Guid ID { get; set; }

        /// <summary>Link of the desktop in the data base; 0 or less for a desktop not saved there.</summary>
        public int LinkBase { get; set; }

        public int BaseLink { get; set; }

        public string Name { get; set; }

        public string OldName { get; set; }

        /// <summary>The name shown (the caption of the desktop's window).</summary>
        public string VisibleName { get; set; }

        public ITree<INavigationItem> Tree { get; set; }

        [NonSerialized]
        private Image m_background;

        public Image Background
        {
            get { return m_background; }
            set { m_background = value; }
        }

        public DesktopBackgroundMode BackgroundMode { get; set; }

        public DesktopBackgroundMode OldBackgroundMode { get; set; }

        /// <summary>The background was changed and is to be saved.</summary>
        public bool BackgroundChange { get; set; }

        public Size WallpaperSize { get; set; }

        /// <summary>The users the desktop is shown to (link - name).</summary>
        public SerializableDictionary<int, string> Users { get; set; }

        /// <summary>A desktop of the system (only an administrator changes it).</summary>
        public bool System { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>The shortcuts may not be moved.</summary>
        public bool Freeze { get; set; }

        /// <summary>The desktop was just made.</summary>
        public bool New { get; set; }

        public bool IsModified { get; set; }
    }
}
