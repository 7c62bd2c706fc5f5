using System;

namespace Allabex.Core
{
    /// <summary>
    /// The saved state of a toolbar: where it is docked, the image size and its buttons.
    /// </summary>
    [Serializable]
    public class ToolbarSettings
    {
        /// <summary>
        /// Dock positions, named as the toolkit's.
        /// </summary>
        public enum DockedPosition
        {
            Top,
            Bottom,
            Left,
            Right,
            Floating
        }

        public DockedPosition DockPosition { get; set; }

        /// <summary>
        /// "True" for large images; empty leaves the setting as it is.
        /// </summary>
        public string IconSize { get; set; }

        public ToolbarSettingsButton2[] Button { get; set; }
    }
}
