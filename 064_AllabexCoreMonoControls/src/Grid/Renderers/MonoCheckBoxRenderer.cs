/*
 * A toggle cell renderer that draws one of three embedded images for the Checked, Unchecked or
 * Indeterminate state. The state comes from its CheckedState property rather than the toggle's
 * Active flag, and the image is drawn over a filled background inside a grey cell border.
 * OnToggled changes no state; it only reports the current CheckedState and the row path through
 * CheckedStateChanged.
 */
using System;
using Gtk;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
    public class MonoCheckBoxRenderer : CellRendererToggle
    {
        private readonly Gdk.Pixbuf m_unch;
        private readonly Gdk.Pixbuf m_ch;
        private readonly Gdk.Pixbuf m_inter;

        private Gdk.Color m_backgroundColor = new Gdk.Color(255, 255, 255);

        public event EventHandler<CheckedStateEventArgs> CheckedStateChanged;

        public Gdk.Color Background
        {
            get => m_backgroundColor;
            set => m_backgroundColor = value;
        }

        /// <summary>
        /// Any value other than Checked or Unchecked, including this starting Indeterminate, draws
        /// the intermediate image.
        /// </summary>
        private CheckedState m_checkedState = Grid.CheckedState.Indeterminate;

        /// <summary>
        /// A one-shot flag: the next Render paints only the background and border, then clears it.
        /// </summary>
        public bool SkipRender = false;

        public MonoCheckBoxRenderer()
        {
            m_inter = Gdk.Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.Intermediate_Normal.png");
            m_ch = Gdk.Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.Checked_Normal.png");
            m_unch = Gdk.Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.Empty_Normal.png");
        }

        public Grid.CheckedState CheckedState
        {
            get { return m_checkedState; }
            set { m_checkedState = value; }
        }

        public override void GetSize(Widget widget, ref Gdk.Rectangle cellArea, out int xOffset, out int yOffset,
                                     out int width,
                                     out int height)
        {
            base.GetSize(widget, ref cellArea, out xOffset, out yOffset, out width, out height);
            // The height is forced to 17 whatever the base computes.
            height = 17;
        }

        protected override void Render(Gdk.Drawable window, Widget widget, Gdk.Rectangle backgroundArea,
                                       Gdk.Rectangle cellArea,
                                       Gdk.Rectangle exposeArea, CellRendererState flags)
        {
            using (var gc = new Gdk.GC(window))
            {
                gc.Copy(widget.Style.TextGC(widget.State));
                gc.RgbFgColor = widget.Style.Foreground(widget.State);
                if (!SkipRender)
                {
                    Gdk.Pixbuf pixbuf;
                    if (CheckedState == Grid.CheckedState.Checked)
                    {
                        pixbuf = m_ch;
                    }
                    else if (CheckedState == Grid.CheckedState.Unchecked)
                    {
                        pixbuf = m_unch;
                    }
                    else
                     {
                        pixbuf = m_inter;
                       }

                    gc.RgbFgColor = Background;
                    // The fill extends one pixel left of the cell and one pixel past its height.
                    window.DrawRectangle(gc, true, cellArea.X - 1, cellArea.Y, cellArea.Width + 1, cellArea.Height + 1);
                    // The 13x13 image is placed at cellArea.X + backgroundArea.Width / 2 - 8, so a
                    // cell at X 100 with a background 40 wide draws it from X 112.
                    window.DrawPixbuf(gc, pixbuf, 0, 0, cellArea.X + backgroundArea.Width / 2 - 8,cellArea.Y+backgroundArea.Height/2-8, 13, 13, Gdk.RgbDither.Normal, 0, 0);
                }
                else
                {
                    SkipRender = false;
                    gc.RgbFgColor = Background;
                    window.DrawRectangle(gc, true, cellArea);
                }

                // The grey border around the whole background area is drawn in both branches.
                gc.RgbFgColor = new Gdk.Color(204, 204, 205);
                window.DrawRectangle(gc, false, backgroundArea);
            }
        }

        protected override void OnToggled(string path)
        {
            CheckedStateChanged?.Invoke(this, new CheckedStateEventArgs(CheckedState, path));
        }
    }
}
