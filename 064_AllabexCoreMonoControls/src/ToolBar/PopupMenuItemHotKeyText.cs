/*
 * Draws the hot-key text cell of a popup menu row and keeps its highlight in step with the other
 * cells of the same row. The enter and leave handlers set this widget and every other child of the
 * parent HBox to Prelight or Normal, so pointing at any cell lights or clears the whole row. A
 * disabled item is forced to Normal. OnExposeEvent then paints from State: a flat background, an
 * outlined gradient band when Prelight, and Text in a colour chosen by Enabled. Because the
 * handlers cast Parent to HBox, the widget must sit directly in an HBox before pointer events
 * arrive.
 */
using System.Linq;
using Gdk;
using Gtk;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    ///   Текст горячей клавиши пункта всплывающего меню.
    /// </summary>
    public class PopupMenuItemHotKeyText : EventBox
    {
        /// <summary>
        /// Per-instance font used to lay out Text at paint time; the Font property reads and
        /// replaces it.
        /// </summary>
        System.Drawing.Font DEFAULT_BUTTON_FONT = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Regular);

        public PopupMenuItemHotKeyText()
        {
            State = StateType.Normal;

            // Both handlers change State on this widget and its siblings, and OnExposeEvent reads
            // State to choose the highlighted or plain look.
            EnterNotifyEvent += PopupMenuItemLabel_EnterNotifyEvent;
            LeaveNotifyEvent += PopupMenuItemLabel_LeaveNotifyEvent;
        }

        public System.Drawing.Font Font
        {
            get { return DEFAULT_BUTTON_FONT; }
            set { DEFAULT_BUTTON_FONT = value; }
        }

        /// <summary>
        /// Defaults to false, so an item that is never enabled never highlights and draws its text
        /// grey.
        /// </summary>
        public bool Enabled { get; set; }

        public bool FontBold { get; set; }

        public string Text { get; set; }

        void PopupMenuItemLabel_LeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            // Siblings are reset as well, so leaving this cell clears the highlight of the whole
            // row and not only this cell.
            foreach (var child in ((HBox)Parent).Children.Where(child => !ReferenceEquals(child, this)))
                child.State = StateType.Normal;
            State = StateType.Normal;
        }

        void PopupMenuItemLabel_EnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            // Only an enabled item lights the row; a disabled one sets the whole row to Normal
            // instead.
            if (Enabled)
            {
                foreach (var child in ((HBox)Parent).Children.Where(child => !ReferenceEquals(child, this)))
                    child.State = StateType.Prelight;
                State = StateType.Prelight;
            }
            else
            {
                foreach (var child in ((HBox)Parent).Children.Where(child => !ReferenceEquals(child, this)))
                    child.State = StateType.Normal;
                State = StateType.Normal;
            }
        }

        protected override bool OnExposeEvent(EventExpose evnt)
        {
            // The Cairo context fills the background and gradient; the GC draws the outline
            // polygon and the Pango text. Both are disposed when painting ends.
            using (GC gc = new GC(evnt.Window))
            using (var ctx = Gdk.CairoHelper.Create(evnt.Window))
            {
                // The background covers the whole allocation in every state, so a repaint after
                // returning to Normal erases the earlier highlight.
                ctx.Rectangle(0, 0, Allocation.Width, Allocation.Height);
                ctx.Color = new Cairo.Color(245.0/255, 245.0/255, 245.0/255);
                ctx.Fill();

                if (State == StateType.Prelight)
                {
                    int width = Allocation.Width;
                    int height = Allocation.Height;

                    gc.RgbFgColor = new Gdk.Color(201, 185, 148);
                    // The outline is a rectangle with each corner cut by one pixel. Its left edge
                    // sits at x -10 and -9, outside the widget, so only the top, right and bottom
                    // edges show here. For width 40 and height 22 the right edge runs at x 39 from
                    // y 1 to 20, and the top runs at y 0 up to x 38.
                    evnt.Window.DrawPolygon(gc, false, new[]
                        {
                            new Gdk.Point(-10, 1),
                            new Gdk.Point(-9, 1),
                            new Gdk.Point(-9, 0),
                            new Gdk.Point(width - 1 - 1, 0),
                            new Gdk.Point(width - 1 - 1, 1),
                            new Gdk.Point(width - 1, 1),
                            new Gdk.Point(width - 1, height - 1 - 1),
                            new Gdk.Point(width - 1 - 1, height - 1 - 1),
                            new Gdk.Point(width - 1 - 1, height - 1),
                            new Gdk.Point(-9, height - 1),
                            new Gdk.Point(-9, height - 1 - 1),

                            new Gdk.Point(-10, height - 1 - 1),
                            new Gdk.Point(-10, 1),
                        });

                    // The gradient runs top to bottom over the full height. The two stops at 0.5
                    // give a hard colour step in the middle instead of a blend.
                    using (var gradient = new Cairo.LinearGradient(0, 0, 0, height))
                    {
                        gradient.AddColorStop(0.1, new Cairo.Color(253d / 255
                            , 245d / 255
                            , 208d / 255
                            , 1));

                        gradient.AddColorStop(0.5, new Cairo.Color(
                            255 / 255d,
                            225d / 255,
                            125d / 255, 1));

                        gradient.AddColorStop(0.5, new Cairo.Color(
                            255 / 255d,
                            215d / 255,
                            80d / 255, 1));

                        gradient.AddColorStop(0.9, new Cairo.Color(255 / 255d,
                            227d / 255,
                            125d / 255, 1));

                        // The fill is inset 2 px from the top and bottom and stops 2 px short of
                        // the right edge, so the outline drawn before it stays visible.
                        ctx.Rectangle(0, 2, width - 2, height - 4);
                        ctx.Pattern = gradient;
                        ctx.Fill();
                    }

                }

                // A null or empty Text skips the text step, leaving only the background and any
                // highlight.
                if (!string.IsNullOrEmpty(Text))
                {
                    // Grey text marks a disabled item; dark blue marks an enabled one.
                    gc.RgbFgColor = !Enabled ? new Color(109, 109, 109) : new Color(0, 21, 110);
                    using (var textLayout = new Pango.Layout(CreatePangoContext())
                        {
                            Wrap = Pango.WrapMode.Word,
                            FontDescription = new Pango.FontDescription(),
                            Alignment = Pango.Alignment.Center
                        })
                    {
                        // The converted font replaces the placeholder description first, so the
                        // bold weight below applies to the real font.
                        textLayout.FontDescription = FontUtils.WinFontToMonoFont(Font);
                        textLayout.SetText(Text);
                        if (FontBold)
                            textLayout.FontDescription.Weight = Pango.Weight.Bold;

                        int lw, lh;
                        textLayout.GetPixelSize(out lw, out lh);
                        // The width request is recomputed on every paint as the measured text
                        // width plus 30 px, and the height is left at -1. For text 50 px wide the
                        // request becomes 80.
                        SetSizeRequest(lw + 30, -1);
                        GdkWindow.DrawLayout(gc, 6, 3, textLayout);
                    }
                }
            }
            // Returning true marks the expose as handled.
            return true;
        }
    }
}
