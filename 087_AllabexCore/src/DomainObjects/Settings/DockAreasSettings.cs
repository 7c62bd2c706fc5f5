using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The saved layout of a window's dock areas and whether the explorer bar is collapsed.
    /// </summary>
    [Serializable]
    public class DockAreasSettings
    {
        public bool ExplorerBarCollapsed { get; set; }

        public DockAreaSettings[] DockAreas { get; set; }
    }
}
