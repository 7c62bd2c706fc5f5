/*
 * Draws the caption cell of a popup menu row and measures its text when Text is assigned. The
 * pointer handlers light or clear every child of the parent HBox together with this one, so the
 * whole row changes state at once. A disabled item is always reset to Normal. Painting matches the
 * hot-key cell, except that the highlight outline reaches 10 px past the right edge and the
 * gradient fills the full width. The parent must be an HBox, because the handlers cast Parent to
 * it.
 */
using System.Linq;
using Gdk;
using Gtk;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    ///   Ярлык пункта всплывающего меню.
    /// </summary>
    public class PopupMenuItemLabel : EventBox
    {
        /// <summary>
        /// Per-instance font used both to measure Text in GetTextSize and to draw it in
        /// OnExposeEvent.
        /// </summary>
        System.Drawing.Font DEFAULT_BUTTON_FONT = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Regular);

        public PopupMenuItemLabel()
        {
            State = StateType.Normal;

            EnterNotifyEvent += PopupMenuItemLabel_EnterNotifyEvent;
            LeaveNotifyEvent += PopupMenuItemLabel_LeaveNotifyEvent;
        }

        /// <summary>
        /// Set by GetTextSize to the pixel size of the last assigned text; nothing in this class
        /// reads it.
        /// </summary>
        public System.Drawing.Size Size { get; set; }

        /// <summary>
        /// Defaults to false, which keeps the row from highlighting and draws grey text.
        /// </summary>
        public bool Enabled { get; set; }

        public bool FontBold { get; set; }


        /// <summary>
        /// Starts empty, so painting skips the text step until Text is assigned.
        /// </summary>
        string text = "";

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                // Measuring happens only at assignment, using the Font and FontBold values set at
                // that moment. Later changes to either leave Size stale, so set them before Text.
                GetTextSize(text);
            }
        }

        public System.Drawing.Font Font
        {
            get { return DEFAULT_BUTTON_FONT; }
            set { DEFAULT_BUTTON_FONT = value; }
        }

        /// <summary>
        /// Builds a throwaway layout with the same font, weight, wrap and alignment that
        /// OnExposeEvent uses, so Size matches the drawn text.
        /// </summary>
        void GetTextSize(string text)
        {
            using (var textLayout = new Pango.Layout(CreatePangoContext())
            {
                Wrap = Pango.WrapMode.Word,
                FontDescription = new Pango.FontDescription(),
                Alignment = Pango.Alignment.Center
            })
            {
                textLayout.FontDescription = FontUtils.WinFontToMonoFont(Font);
                if (FontBold)
                    textLayout.FontDescription.Weight = Pango.Weight.Bold;

                textLayout.SetText(text);

                int lw, lh;
                textLayout.GetPixelSize(out lw, out lh);
                // A layout measured at 60 by 15 pixels gives a Size of 60 by 15.
                Size = new System.Drawing.Size(lw, lh);
            }
        }

        void PopupMenuItemLabel_LeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            // Siblings are reset together with this cell, so leaving clears the highlight of the
            // whole row.
            foreach (var child in ((HBox)Parent).Children.Where(child => !ReferenceEquals(child, this)))
                child.State = StateType.Normal;
            State = StateType.Normal;
        }

        void PopupMenuItemLabel_EnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            // Only an enabled item lights the row; a disabled one sets every cell to Normal.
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
            // Cairo paints the background and gradient; the GC draws the outline and the text.
            using (GC gc = new GC(evnt.Window))
            using (var ctx = Gdk.CairoHelper.Create(evnt.Window))
            {
                // The background is repainted over the whole allocation in every state, which
                // erases an earlier highlight.
                ctx.Color = new Cairo.Color(245d / 255, 245d / 255, 245d / 255);
                ctx.Rectangle(0, 0, Allocation.Width, Allocation.Height);
                ctx.Fill();

                if (State == StateType.Prelight)
                {
                    int width = Allocation.Width;
                    int height = Allocation.Height;

                    gc.RgbFgColor = new Gdk.Color(201, 185, 148);
                    // The left edge is at x -10 and -9 and the right edge at width + 9, so both
                    // fall outside the widget and only the top and bottom lines show. For width
                    // 100 the top line runs from x -9 to 108 and is clipped at 99.
                    evnt.Window.DrawPolygon(gc, false, new[]
                        {
                            new Gdk.Point(-10, 1),
                            new Gdk.Point(-9, 1),

                            new Gdk.Point(-9, 0),
                            new Gdk.Point(width - 1 - 1 + 10, 0),

                            new Gdk.Point(width - 1 - 1 + 10, 1),
                            new Gdk.Point(width - 1 + 10, 1),
                            new Gdk.Point(width - 1 + 10, height - 1 - 1),
                            new Gdk.Point(width - 1 - 1 + 10, height - 1 - 1),
                            new Gdk.Point(width - 1 - 1 + 10, height - 1),

                            new Gdk.Point(-9, height - 1),
                            new Gdk.Point(-9, height - 1 - 1),

                            new Gdk.Point(-10, height - 1 - 1),
                            new Gdk.Point(-10, 1),
                        });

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

                        // Unlike the hot-key cell, the band spans the full width, inset 2 px only
                        // at the top and bottom.
                        ctx.Rectangle(0, 2, width, height - 4);
                        ctx.Pattern = gradient;
                        ctx.Fill();
                    }
                }

                // Only an empty string skips the text step.
                if (Text != string.Empty)
                {
                    // Grey for disabled, dark blue for enabled.
                    gc.RgbFgColor = !Enabled ? new Color(109, 109, 109) : new Color(0, 21, 110);
                    using (var textLayout = new Pango.Layout(CreatePangoContext())
                    {
                        Wrap = Pango.WrapMode.Word,
                        FontDescription = new Pango.FontDescription(),
                        Alignment = Pango.Alignment.Center
                    })
                    {
                        textLayout.FontDescription = FontUtils.WinFontToMonoFont(Font);
                        if (FontBold)
                            textLayout.FontDescription.Weight = Pango.Weight.Bold;

                        textLayout.SetText(Text);

                        int lw, lh;
                        textLayout.GetPixelSize(out lw, out lh);
                        // The width request becomes the text width plus 30 px on each paint; text
                        // 50 px wide requests 80.
                        SetSizeRequest(lw + 30, -1);
                        // Text is drawn 6 px from the left and 3 px from the top.
                        GdkWindow.DrawLayout(gc, 6, 3, textLayout);
                    }
                }
            }
            return true;
        }
    }
}
