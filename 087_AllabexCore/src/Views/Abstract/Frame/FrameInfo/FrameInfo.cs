using System.Drawing;

namespace Allabex.Core.Views.Abstract.Frame.FrameInfo
{
    /// <summary>
    /// What a frame shows of its view: caption, icon, size; <see cref="Key"/> names the saved
    /// layout (profile) of the frame. An unset (null) value leaves the frame's own.
    /// </summary>
    public class FrameInfo
    {
        public string Text { get; set; }

        public Icon Icon { get; set; }

        public Size? Size { get; set; }

        /// <summary>
        /// The user may close the frame; null counts as closable.
        /// </summary>
        public bool? Closable { get; set; }

        /// <summary>
        /// Key of the frame's saved layout.
        /// </summary>
        public string Key { get; set; }
    }
}
