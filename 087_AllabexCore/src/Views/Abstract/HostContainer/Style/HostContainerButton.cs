using System.Drawing;

namespace Allabex.Core.Views.Abstract.HostContainer.Style
{
    /// <summary>
    /// A button of a host container's waiting panel, found by its <see cref="Key"/>.
    /// </summary>
    public class HostContainerButton
    {
        public string Key { get; set; }

        public string Text { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// The button answers the Enter key.
        /// </summary>
        public bool Default { get; set; }

        public Point Location { get; set; }

        public int Width { get; set; }
    }
}
