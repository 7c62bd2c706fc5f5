using System;
using System.Drawing;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The saved state of one dock area: its key, where it is docked, where it floats and whether
    /// it is pinned.
    /// </summary>
    [Serializable]
    public class DockAreaSettings
    {
        /// <summary>
        /// Where a dock area is docked (the names of the dock controls' locations).
        /// </summary>
        public enum DockedLocation
        {
            Floating,
            DockedLeft,
            DockedRight,
            DockedBottom,
            DockedTop
        }

        public string Key { get; set; }

        public Point FloatingLocation { get; set; }

        public DockedLocation DockLocation { get; set; }

        public bool Pinned { get; set; }
    }
}
