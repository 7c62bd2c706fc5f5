/*
 * Draws a three-state check box in a Gtk tree cell by picking one of three embedded images from
 * CheckedState, and reports clicks through CheckedStateChanged instead of changing state itself.
 * OnToggled wraps the current state and the row path in MonoCheckStateEventArgs, whose NewValue
 * gives the next state in the click cycle. Nothing here writes CheckedState back, so the drawn box
 * changes only when a caller sets CheckedState before the next Render. SkipRender lets a caller
 * suppress a single draw.
 */
namespace Allabex.Core.MonoControls.MonoWinTree
{
	using System;
	using Gdk;
	using Gtk;

    public class MonoCheckBoxRenderer : CellRendererToggle
    {

        public class MonoCheckStateEventArgs : EventArgs
        {
            public readonly string Path;
            private readonly CheckState m_oldValue;

            public CheckState OldValue
            {
                get { return m_oldValue; }
            }

            /// <summary>
            /// Click cycle: Indeterminate goes to Unchecked, Unchecked to Checked, Checked to
            /// Unchecked. Indeterminate is never returned, so a click on a mixed box clears it.
            /// </summary>
            public CheckState NewValue
            {
                get
                {
                    switch (m_oldValue)
                    {
                        case CheckState.Indeterminate:
                            {
                                return CheckState.Unchecked;
                            }
                        case CheckState.Unchecked:
                            {
                                return CheckState.Checked;
                            }
                        case CheckState.Checked:
                            {
                                return CheckState.Unchecked;
                            }
                        default: { return CheckState.Unchecked; }
                    }
                }
            }

            public MonoCheckStateEventArgs(CheckState oldValue, string path)
            {
                Path = path;
                m_oldValue = oldValue;
            }
        }

        /// <summary>
        /// A new renderer starts Indeterminate, so it draws the intermediate image until a caller
        /// sets a state.
        /// </summary>
        private CheckState m_checkedState = CheckState.Indeterminate;
        private readonly Pixbuf m_unch;
        private readonly Pixbuf m_ch;
        private readonly Pixbuf m_inter;
        
        /// <summary>
        /// Gets or sets the background color of the mono tree node.
        /// </summary>
        private Gdk.Color m_background;

        /// <summary>
        /// Gets or sets the background color of the mono tree node.
        /// </summary>
        public Gdk.Color Background
        {
            get => m_background;
            set => m_background = value;
        }

        /// <summary>
        /// Called when checked cell is updated
        /// </summary>
        public event EventHandler<MonoCheckStateEventArgs> CheckedStateChanged;

        public bool SkipRender;

        public MonoCheckBoxRenderer()
        {
            // Each image is loaded once per renderer and reused for every row this renderer draws.
            m_inter = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.Intermediate_Normal.png");
            m_ch = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.Checked_Normal.png");
            m_unch = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.Empty_Normal.png");
        }

        public CheckState CheckedState
        {
            get { return m_checkedState; }
            set { m_checkedState = value; }
        }

        public override void GetSize(Widget widget, ref Gdk.Rectangle cellArea, out int xOffset, out int yOffset, out int width, out int height)
        {
            base.GetSize(widget, ref cellArea, out xOffset, out yOffset, out width, out height);
            // Width and offsets come from the base renderer, but the height is forced to 17
            // whatever the base computed.
            height = 17;
        }

        protected override void Render(Drawable window, Widget widget, Gdk.Rectangle backgroundArea, Gdk.Rectangle cellArea, Gdk.Rectangle exposeArea, CellRendererState flags)
        {
            using (Gdk.GC gc = new Gdk.GC(window))
            {
                gc.Copy(widget.Style.TextGC(widget.State));
                gc.RgbFgColor = widget.Style.Foreground(widget.State);
                // SkipRender works once: a render with it set draws nothing and clears the flag,
                // so the next render draws again.
                if (!SkipRender)
                {
                    Pixbuf check;
                    // Any value other than Checked or Unchecked falls through to the intermediate
                    // image.
                    if (CheckedState == CheckState.Checked)
                        check = m_ch;
                    else if (CheckedState == CheckState.Unchecked)
                    {
                        check = m_unch;
                    }
                    else
                    {
                        check = m_inter;
                    }

                    // Copies a 13 by 13 area from the image's top-left corner to the cell's
                    // top-left corner, without centering.
                    window.DrawPixbuf(gc, check, 0, 0,
                                    cellArea.X, cellArea.Y, 13, 13, RgbDither.Normal, 0, 0);
                }
                else
                {
                    SkipRender = false;
                }
            }
        }

        /// <summary>
        /// The base OnToggled is not called, so no toggled signal fires from here. Subscribers get
        /// the state as it stood before the click.
        /// </summary>
        protected override void OnToggled(string path)
        {
            if(CheckedStateChanged!=null)
                CheckedStateChanged(this, new MonoCheckStateEventArgs(CheckedState, path));
        }
    }

}
