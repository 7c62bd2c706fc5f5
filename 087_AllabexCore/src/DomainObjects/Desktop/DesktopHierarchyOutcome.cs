using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// The desktops a user sees (own, shown to the user, the system ones), or only whether there is one.
    /// </summary>
    [Serializable]
    public class DesktopHierarchyOutcome
    {
        public bool Exists { get; set; }

        public List<DesktopHierarchyNode> Desktops { get; set; } = new List<DesktopHierarchyNode>();
    }

    /// <summary>
    /// A desktop of the list: its link, name, owner and whether it is a system one.
    /// </summary>
    [Serializable]
    public class DesktopHierarchyNode
    {
        public int Link { get; set; }

        public string Name { get; set; }

        public int? OwnerLink { get; set; }

        public string OwnerName { get; set; }

        public bool System { get; set; }
    }
}
