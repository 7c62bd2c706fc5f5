/*
 * Clips a text view's window to a rectangle inset two pixels from each edge. On each size
 * allocation it paints that rectangle into a one-bit pixmap through Cairo, applies the pixmap as
 * the shape mask and queues a redraw.
 */
namespace Allabex.Core.MonoControls
{
    using System;
    using Gtk;
    using Gdk;
    using Cairo;

    public class BorderlessTextView : Gtk.TextView
    {
        private Gdk.Color foreColor;
        public Gdk.Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }
        
        public BorderlessTextView () {this.Init ();}
        public BorderlessTextView (TextBuffer buffer) : base (buffer) { this.Init (); }
        public BorderlessTextView (IntPtr raw) : base (raw) { this.Init(); }
        
        /// <summary>
        /// Only the constructors call this, so the ForeColor held at construction is what gets
        /// applied; the setter just stores the field.
        /// </summary>
        private void Init()
        {
            this.ModifyText(Gtk.StateType.Active, this.ForeColor);
        }
        
        protected override void OnSizeAllocated (Gdk.Rectangle allocation)
        {
            base.OnSizeAllocated(allocation);
            CreateShape (allocation.Width, allocation.Height);
            QueueDraw ();
        }
        
        void CreateShape (int width, int height)
        {
            using (var pixmap = new Gdk.Pixmap (this.GdkWindow, width, height, 1)) {
                using (var context = Gdk.CairoHelper.Create (pixmap)) {
                    ShapeCombineMask (pixmap, 0, 0);
                    ShapeSurface (context);
                    ShapeCombineMask (pixmap, 0, 0);
                }
            }
        }
        
        void ShapeSurface (Context context)
        {
            // Source with zero alpha clears every mask pixel, so everything outside the later fill
            // is cut away.
            context.Operator = Cairo.Operator.Source;
            context.SetSourceRGBA (0, 0, 0, 0);
            context.Paint ();
            context.Operator = Cairo.Operator.Over;
            context.SetSourceRGB (1, 1, 1);
            // For a 100 by 40 allocation this fills (2,2) to (98,38), leaving a two-pixel band
            // outside the shape.
            context.MoveTo (2, 2);
            context.LineTo (Allocation.Width - 2, 2);
            context.LineTo (Allocation.Width - 2, Allocation.Height - 2);
            context.LineTo (2, Allocation.Height - 2);
            context.ClosePath ();
            context.Fill ();
        }
    }
}
