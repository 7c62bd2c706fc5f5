/*
 * Paints the icon column of a popup menu row and keeps the hover state of its sibling widgets in
 * step with its own. When the pointer enters, an enabled cell sets itself and every other child of
 * its parent HBox to Prelight, while a disabled cell sets them all to Normal. Leaving always sets
 * Normal. The expose handler draws the grey column with a divider on its right, a highlight when
 * prelit, and the icon centered, greyed first when disabled.
 */
using System;
using System.Drawing;
using System.Linq;
using Cairo;
using Gdk;
using Gtk;

namespace Allabex.Core.MonoControls.ToolBar
{
    public class PopupMenuItemIcon : Gtk.EventBox
    {
        private bool m_enabled;
        private string m_text;
        private System.Drawing.Image m_icon;

        public PopupMenuItemIcon()
        {
            // The cell starts in the Normal state, so nothing is highlighted until the pointer
            // enters.
            State = StateType.Normal;

            EnterNotifyEvent += PopupMenuItemLabel_EnterNotifyEvent;
            LeaveNotifyEvent += PopupMenuItemLabel_LeaveNotifyEvent;
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public System.Drawing.Image Icon
        {
            get { return m_icon; }
            set { m_icon = value; }
        }

        void PopupMenuItemLabel_LeaveNotifyEvent(object o, Gtk.LeaveNotifyEventArgs args)
        {
            // Parent must be the row's HBox, because the cast throws for any other container. The
            // same holds for the enter handler below.
            foreach (var child in ((HBox)Parent).Children.Where(child => child != this))
            {
                child.State = StateType.Normal;
            }

            State = StateType.Normal;
        }

        void PopupMenuItemLabel_EnterNotifyEvent(object o, Gtk.EnterNotifyEventArgs args)
        {
            // A disabled cell clears the highlight instead of setting it, so hovering the icon of
            // a disabled row leaves nothing prelit.
            if (Enabled)
            {
                foreach (var child in ((HBox)Parent).Children.Where(child => child != this))
                {
                    child.State = StateType.Prelight;
                }

                State = StateType.Prelight;
            }
            else
            {
                foreach (var child in ((HBox)Parent).Children.Where(child => child != this))
                {
                    child.State = StateType.Normal;
                }

                State = StateType.Normal;
            }
        }
        
        protected override bool OnExposeEvent(Gdk.EventExpose evnt)
        {
            using (Gdk.GC gc = new Gdk.GC(evnt.Window))
            {
                using (Context cr = Gdk.CairoHelper.Create(evnt.Window))
                {
                    cr.Color = new Cairo.Color(0.91, 0.93, 0.93);
                    cr.Rectangle(0, 0, Allocation.Width, Allocation.Height);
                    cr.Fill();

                    gc.RgbFgColor = new Gdk.Color(197, 197, 197);
                    // The rectangle runs from -1 to width-1 and from -1 to height, so only its
                    // right side lands inside the widget, giving a one-pixel divider between icon
                    // and caption.
                    GdkWindow.DrawRectangle(gc, false, -1, -1, Allocation.Width, Allocation.Height + 1);

                    if (State == StateType.Prelight)
                    {
                        // When prelit, the column from (1,1) is repainted in the row's light grey
                        // before the highlight is drawn over it.
                        cr.Color = new Cairo.Color(0.96, 0.96, 0.96);
                        cr.Rectangle(1, 1, Allocation.Width, Allocation.Height);
                        cr.Fill();

                        int width = Allocation.Width;
                        int height = Allocation.Height;

                        gc.RgbFgColor = new Gdk.Color(201, 185, 148);

                        // The outline's right side sits 10 pixels past the cell width, so inside
                        // this widget only its left, top and bottom edges show, and the box stays
                        // open toward the caption.
                        evnt.Window.DrawPolygon(gc, false, new Gdk.Point[]
                            {
                                new Gdk.Point(0,1), 
                                new Gdk.Point(1,1), 
                                new Gdk.Point(1,0),
                                new Gdk.Point(width - 1 - 1 + 10,0),
                                new Gdk.Point(width - 1 - 1 + 10,1),
                                new Gdk.Point(width - 1 + 10, 1), 
                                new Gdk.Point(width - 1 + 10, height - 1 - 1), 
                                new Gdk.Point(width - 1 - 1 + 10, height - 1 - 1), 
                                new Gdk.Point(width - 1 - 1 + 10, height - 1), 
                                new Gdk.Point(1, height - 1), 
                                new Gdk.Point(1, height - 1 - 1), 
                                new Gdk.Point(0, height - 1 - 1), 
                                new Gdk.Point(0, 1)
                            });

                        using (var LG = new LinearGradient(0, 0, 0, (double)height))
                        {
                            LG.AddColorStop(0.1, new Cairo.Color(0.99, 0.96, 0.82, 1.0));
                            LG.AddColorStop(0.5, new Cairo.Color(1.00, 0.88, 0.49, 1.0));
                            LG.AddColorStop(0.5, new Cairo.Color(1.00, 0.84, 0.31, 1.0));
                            LG.AddColorStop(0.9, new Cairo.Color(1.00, 0.89, 0.49, 1.0));
                            // Unlike in PopupMenuItem, the fill runs the full width from x 2,
                            // which again leaves the right side open.
                            cr.Rectangle(2, 2, width, height - 4);
                            cr.Pattern = LG;
                            cr.Fill();
                        }
                    }

                    if (Icon != null)
                    {
                        int width, height;
                        GdkWindow.GetSize(out width, out height);

                        // A disabled icon is passed to MakeGray as a Bitmap before it is drawn.
                        if (!Enabled)
                            Utils.ImageUtils.MakeGray(Icon as System.Drawing.Bitmap);

                        // The icon is centered and shifted one pixel right. A 16-pixel icon in a
                        // 25 by 22 cell lands at x = (25 - 16) / 2 + 1 = 5 and y = (22 - 16) / 2 =
                        // 3.
                        GdkWindow.DrawPixbuf(gc, Utils.ImageUtils.ImageToPixbuf(Icon, System.Drawing.Imaging.ImageFormat.Png), 
                                            0, 0, (width - Utils.ImageUtils.ImageToPixbuf(Icon, System.Drawing.Imaging.ImageFormat.Png).Width) / 2 + 1,
                                            (height - Utils.ImageUtils.ImageToPixbuf(Icon, System.Drawing.Imaging.ImageFormat.Png).Height) / 2, -1, -1, Gdk.RgbDither.Normal, 0, 0);
                    }
                }
            }

            return true;
        }
    }
}
