using System;
using System.Drawing;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The saved layout of a form: size, position and window state.
    /// </summary>
    [Serializable]
    public class FormSettings
    {
        /// <summary>
        /// Window states, in the order of the toolkit's.
        /// </summary>
        public enum FormWindowState
        {
            Normal,
            Minimized,
            Maximized
        }

        public Size Size { get; set; }

        public Point Location { get; set; }

        public FormWindowState WindowState { get; set; }
    }
}
