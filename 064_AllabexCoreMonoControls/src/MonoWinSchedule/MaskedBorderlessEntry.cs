/*
 * A masked entry made to look borderless: it sets its own base colors for the normal and active
 * states and an Arial 9-point font. It switches its state to Active while the pointer is over it
 * and back to Normal on leaving, so the active colors act as a hover highlight. Each size
 * allocation rebuilds a one-bit shape mask that hides a 2-pixel margin on every side, trimming the
 * drawn frame.
 */
using Gdk;
using GLib;
using Gtk;
using Allabex.Core.MonoControls.Utils;
using Cairo;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    internal class MaskedBorderlessEntry : global::Allabex.Core.MonoControls.Grid.Renderers.MaskedEntry
    {
        private Gdk.Color DEFAULT_COLOR_NORMAL;
        private Gdk.Color DEFAULT_COLOR_ACTIVE;
        private Gdk.Color foreColor;


        /// <summary>
        /// Storing the color also applies it at once as the normal-state base color;
        /// ActiveStateColor does the same for the active state.
        /// </summary>
        public System.Drawing.Color NormalStateColor
        {
            get { return ColorUtils.ToDrawingColor(this.DEFAULT_COLOR_NORMAL); }
            set
            {
                this.DEFAULT_COLOR_NORMAL = ColorUtils.ToGdkColor(value);
                
                
                    this.ModifyBase(Gtk.StateType.Normal, DEFAULT_COLOR_NORMAL);

            }
        }


        public System.Drawing.Color ActiveStateColor
        {
            get { return ColorUtils.ToDrawingColor(this.DEFAULT_COLOR_ACTIVE); }
            set
            {
                this.DEFAULT_COLOR_ACTIVE = ColorUtils.ToGdkColor(value);
                
            
                    this.ModifyBase(Gtk.StateType.Active, DEFAULT_COLOR_ACTIVE);

            }
        }

        public Gdk.Color ForeColor
        {
            get { return this.foreColor; }
            // Applied to the active state only, so it shows while the pointer is over the entry.
            set
            {
                this.foreColor = value;
                this.ModifyText(StateType.Active, this.foreColor);
            }
        }

        
        public MaskedBorderlessEntry()
        {
            this.DEFAULT_COLOR_NORMAL = new Gdk.Color(234, 242, 251);
            this.DEFAULT_COLOR_ACTIVE = new Gdk.Color(255, 255, 255);
            this.ModifyBase(StateType.Normal, DEFAULT_COLOR_NORMAL);
            this.ModifyBase(StateType.Active, DEFAULT_COLOR_ACTIVE);
            // foreColor still holds the default Gdk.Color value here, since nothing has assigned
            // ForeColor yet.
            this.ModifyText(StateType.Active, this.ForeColor);

            Pango.FontDescription font = new Pango.FontDescription();
            font.Family = "Arial"; // Устанавливаем нужный шрифт
            // Pango sizes are points times Pango.Scale.PangoScale, so this asks for 9 points.
            font.Size = (int)(9 * Pango.Scale.PangoScale); // Устанавливаем размер шрифта

            this.ModifyFont(font);

            this.EnterNotifyEvent += new EnterNotifyEventHandler(HandleEnterNotifyEvent);
            this.LeaveNotifyEvent += new LeaveNotifyEventHandler(HandleLeaveNotifyEvent);
        }

        void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            this.State = StateType.Active;
        }

        void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            this.State = StateType.Normal;
        }

        protected override void OnSizeAllocated(Gdk.Rectangle allocation)
        {
            base.OnSizeAllocated(allocation);
           
            // Rebuilt on each allocation so the mask follows the new size, then a redraw is
            // queued.
            this.CreateShape(allocation.Width, allocation.Height);
            this.QueueDraw();
        }

        private void CreateShape(int width, int height)
        {
            using (Gdk.Pixmap shape = new Gdk.Pixmap(this.GdkWindow, width, height, 1))
            {
                using (Context cr = Gdk.CairoHelper.Create(shape))
                {
                    this.ShapeCombineMask(shape, 0, 0);
                    this.ShapeSurface(cr);
                    this.ShapeCombineMask(shape, 0, 0);
                }
            }
        }

        private void ShapeSurface(Context context)
        {
            // Source with zero alpha clears the whole 1-bit mask; the Over fill then sets the
            // rectangle from (2,2) to (width-2,height-2), so a 100x24 entry keeps 96x20 pixels
            // visible.
            context.Operator = Cairo.Operator.Source;

            
            context.SetSourceRGBA(0, 0, 0, 0);
            context.Paint();

            context.Operator = Cairo.Operator.Over;
            context.SetSourceRGB(1.0, 1.0, 1.0);

            context.MoveTo(2, 2);
            context.LineTo(this.Allocation.Width-2, 2);
            context.LineTo(this.Allocation.Width-2,this.Allocation.Height-2);
            context.LineTo(2,this.Allocation.Height-2);
            context.ClosePath();

            context.Fill();
        }
    }
}
