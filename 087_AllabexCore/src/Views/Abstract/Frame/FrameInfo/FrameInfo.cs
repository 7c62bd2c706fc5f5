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

        /// <summary>
        /// Takes what <paramref name="other"/> sets (its values that are not null) over this frame's.
        /// </summary>
        public void MergeWith(FrameInfo other)
        {
            if (other == null)
                return;
            if (other.Text != null)
                Text = other.Text;
            if (other.Icon != null)
                Icon = other.Icon;
            if (other.Size != null)
                Size = other.Size;
            if (other.Closable != null)
                Closable = other.Closable;
            if (other.Key != null)
                Key = other.Key;
        }
    }
}
