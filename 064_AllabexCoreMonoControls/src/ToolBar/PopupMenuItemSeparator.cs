/*
 * Draws the separator row of a popup menu: a 25 px strip on the left in its own shade with a
 * border line, a light background to its right, and a grey horizontal line across the middle from
 * x 31. Both pointer handlers set State to Normal, so the separator never takes the highlighted
 * look, and they leave sibling widgets alone.
 */
using Gdk;
using Gtk;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    ///   Разделитель пунктов всплывающего меню.
    /// </summary>
    public class PopupMenuItemSeparator : EventBox
    {
        public PopupMenuItemSeparator()
        {
            State = StateType.Normal;

            EnterNotifyEvent += PopupMenuItemSeparator_EnterNotifyEvent;
            LeaveNotifyEvent += PopupMenuItemSeparator_LeaveNotifyEvent;
        }

        void PopupMenuItemSeparator_LeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            State = StateType.Normal;
        }

        void PopupMenuItemSeparator_EnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            // Entering also sets Normal, so pointing at the separator never highlights it.
            State = StateType.Normal;
        }

        protected override bool OnExposeEvent(EventExpose evnt)
        {
            using (GC gc = new GC(evnt.Window))
            {
                using (var ctx = Gdk.CairoHelper.Create(evnt.Window))
                {
                    ctx.Color = new Cairo.Color(232d / 255, 238d / 255, 237d / 255);
                    // Fixed 25 px wide strip on the left, covering the full height.
                    ctx.Rectangle(0, 0, 25, Allocation.Height);
                    ctx.Fill();
                }

                using (var ctx = Gdk.CairoHelper.Create(evnt.Window))
                {
                    ctx.Color = new Cairo.Color(245d / 255, 245d / 255, 245d / 255);
                    // Starts at x 25 but keeps the full width, so the part past the right edge is
                    // clipped.
                    ctx.Rectangle(25, 0, Allocation.Width, Allocation.Height);
                    ctx.Fill();
                }



                gc.RgbFgColor = new Color(197, 197, 197);
                // This rectangle starts at -1,-1 and ends at y Height, so only its right edge at x
                // 24 is visible. That edge splits the strip from the rest.
                GdkWindow.DrawRectangle(gc, false, -1, -1, 25, Allocation.Height+1);

                gc.RgbFgColor = new Color(197, 197, 197);
                // Integer division sets the line row; a height of 7 puts it at y 3.
                evnt.Window.DrawLine(gc, 31, Allocation.Height / 2, Allocation.Width - 1, Allocation.Height / 2);
            }
            return true;
        }
    }
}
