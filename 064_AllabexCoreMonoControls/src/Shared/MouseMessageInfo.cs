using Gtk;

namespace Allabex.Core.MonoControls.Shared  {
    /// <summary>
    /// Represents information on a mouse message.
    /// </summary>
    public struct MouseMessageInfo
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="MouseMessageInfo"/> struct.
        /// </summary>
        /// <param name="buttons">Indicates the buttons on the mouse</param>
        /// <param name="mouseMessageType">The <see cref="MouseMessageInfo.MouseMessageType"/> being
        /// passed.</param>
        /// <param name="x">The <b>X</b> coordinate of the click.</param>
        /// <param name="y">The <b>Y</b> coordinate of the click.</param>
        public MouseMessageInfo(
            Gtk.Key buttons,
            MouseMessageType mouseMessageType,
            int x,
            int y )
        {
            // All fields are set only here and exposed through read-only properties, so an
            // instance never changes once built. A default instance has zero coordinates and
            // default enum values.
            this.buttons = buttons;
			this.mouseMessageType = mouseMessageType;
			this.x = x;
			this.y = y;
        }

        /// <summary>
        /// Returns the buttons.
        /// </summary>
        public Gtk.Key Buttons {
            get { return this.buttons ; }
        }

        /// <summary>
        /// Gets the mouse message.
        /// </summary>
        public MouseMessageType MouseMessageType {
            get { return this.mouseMessageType; }
        }

        /// <summary>
        /// Gets the X coordinate of the mouse.
        /// </summary>
        public int X {
            get { return this.x; }
        }

        /// <summary>
        /// Gets the Y coordinate of the mouse.
        /// </summary>
        public int Y {
            get { return this.y; }
        }

        private Gtk.Key buttons;
		private MouseMessageType mouseMessageType;
		private int x;
		private int y;
    }

}
