/*
 * Shows a borderless popup window whose top strip repeats part of a toolbar header and whose body
 * lists menu rows, one for each tool. AddMenuItem wraps each tool in a PopupMenuItem, packs it
 * under a fixed 23-pixel spacer and grows the requested height, and every row's click is raised
 * again through this window's Click event. Each size allocation rebuilds a shape mask that removes
 * the header strip to the right of the cut width. The expose handler then paints the header, an
 * optional segmented arrow button and an outline that follows that same shape. Losing focus
 * destroys the window.
 */
using System;
using System.Collections.Generic;
using Gdk;

using Cairo;
using Gtk;
using Size = System.Drawing.Size;
using Rectangle = Gdk.Rectangle;

namespace Allabex.Core.MonoControls.ToolBar
{
    internal class PopupMenu : Gtk.Window
    {
        /// <summary>
        /// Width in pixels of the header part kept at the top. To its right, the top 22 rows are
        /// removed from the window shape, and the outline steps down there.
        /// </summary>
        private readonly int m_cutWidth;
        /// <summary>
        /// Source for the header strip, copied into the window at offset (1,1) on each expose.
        /// </summary>
        private readonly Gdk.Drawable m_headerPixmap;
        private readonly VBox m_elementsContainer;
        /// <summary>
        /// Maps each added tool to its row, so removal can find the widget and the height loop can
        /// tell separators from normal rows. Dictionary.Add rejects a duplicate key.
        /// </summary>
        private readonly Dictionary<ToolBase, PopupMenuItem> m_tools;
        /// <summary>
        /// Image drawn on the segmented button. When it is null, the window's Icon is drawn
        /// instead.
        /// </summary>
        private Gdk.Pixbuf m_imageBuffer;
        private DropDownArrowStyle m_ddas;

        public event EventHandler Click;
        

        public Gdk.Pixbuf Image 
        { 
            get { return m_imageBuffer; } 
            set { m_imageBuffer = value; }
        }

        

        /// <summary>
        /// A Popup-type window is not decorated or placed by the window manager. Nothing here moves
        /// or shows it, so the caller must do both.
        /// </summary>
        public PopupMenu(Gdk.Drawable headerPixmap, int cutWidth)
            : base(Gtk.WindowType.Popup)
        {
            m_cutWidth = cutWidth;
            m_headerPixmap = headerPixmap;
            m_elementsContainer = new VBox(false, 0) { BorderWidth = 2 };
            m_tools = new Dictionary<ToolBase, PopupMenuItem>();

            // These settings keep the popup out of the pager and taskbar and stop it from taking
            // focus when mapped. AppPaintable lets OnExposeEvent paint the window background
            // itself.
            Decorated = false;
            TypeHint = WindowTypeHint.Tooltip;
            SkipPagerHint = true;
            SkipTaskbarHint = true;
            FocusOnMap = false;
            AppPaintable = true;

            // An empty 23-pixel row reserves the space where the header strip is painted. All menu
            // rows are packed below it, and AddMenuItem counts these 23 pixels.
            m_elementsContainer.PackStart(new HBox() { HeightRequest = 23 }, false, true, 0);
            Add(m_elementsContainer);
        }

        public DropDownArrowStyle DropDownArrowStyle
        {
            get { return m_ddas; }
            set { m_ddas = value; }
        }

        /// <summary>
        /// The popup is destroyed on focus loss, not hidden, so each instance can be used only once
        /// and a new PopupMenu is needed each time.
        /// </summary>
        protected override bool OnFocusOutEvent(EventFocus evnt)
        {
            Destroy();
            return base.OnFocusOutEvent(evnt);
        }

        protected override void OnSizeAllocated(Rectangle allocation)
        {
            // The shape depends on the final size, so it is rebuilt after every allocation,
            // including those caused by HeightRequest changes in AddMenuItem and RemoveMenuItem.
            base.OnSizeAllocated(allocation);
            CreateShape(allocation.Width, allocation.Height);
        }

        /// <summary>
        /// Builds a 1-bit mask in which pixel value 1 keeps a window pixel and 0 removes it. The
        /// whole area is filled with 1, then the colors are swapped and the block from m_cutWidth
        /// to the right edge over the top 22 rows is filled with 0. For a 200-wide window with a
        /// cut width of 60, rows 0–21 remain only for x 0–59, and every row from 22 down keeps its
        /// full width.
        /// </summary>
        private void CreateShape(int width, int height)
        {
            var shapeFg = new Gdk.Color(0, 0, 0) { Pixel = 1 };
            var shapeBg = new Gdk.Color(255, 255, 255) { Pixel = 0 };

                        using (Gdk.Pixmap shapePixmap = new Gdk.Pixmap(GdkWindow, width, height, 1))
                        using (var gc = new Gdk.GC(shapePixmap) { Background = shapeBg, Foreground = shapeFg })
                        {
                            shapePixmap.DrawPoint(gc, 0, 0);
                            shapePixmap.DrawPoint(gc, width - 1, 0);
                            shapePixmap.DrawPoint(gc, width - 1, height - 1);
                            shapePixmap.DrawPoint(gc, 0, height - 1);

                            shapePixmap.DrawRectangle(gc, true, 0, 0, width, height);

                            gc.Foreground = shapeBg;
                            gc.Background = shapeFg;

                            shapePixmap.DrawRectangle(gc, true, m_cutWidth, 0, width - m_cutWidth, 22);

                            this.ShapeCombineMask(shapePixmap, 0, 0);
                        }

            

            // The outline drawn in OnExposeEvent has to match the new shape, so a redraw is
            // requested.
            QueueDraw();
        }

        /// <summary>
        /// Paints in this order: header strip, segmented button face, outline of the whole shape,
        /// then the button's border, image and arrow. Later steps draw over earlier ones, and
        /// returning true marks the expose as handled.
        /// </summary>
        protected override bool OnExposeEvent(Gdk.EventExpose evnt)
        {
            using (Gdk.GC gc = new Gdk.GC(evnt.Window))
            {
                int width = Allocation.Width;
                int height = Allocation.Height;

                //Border
                gc.RgbBgColor = new Gdk.Color(246, 246, 246);
                gc.RgbFgColor = new Gdk.Color(101, 147, 207);

                //Background
                evnt.Window.DrawDrawable(gc, m_headerPixmap, 1, 1, 1, 1, width - 2, 22);

                using (Context cr = Gdk.CairoHelper.Create(evnt.Window))
                {
                    // The enum's default value is treated the same as Segmented, so a menu whose
                    // style was never set still gets the button. The image part covers x 1–20 and
                    // the arrow part covers x 21–29.
                    if (DropDownArrowStyle == DropDownArrowStyle.Segmented || DropDownArrowStyle == default(DropDownArrowStyle))
                    {
                        gc.RgbFgColor = new Gdk.Color(251, 253, 255);
                        GdkWindow.DrawRectangle(gc, true, 1, 1, 20, 22);
                        gc.RgbFgColor = new Gdk.Color(242, 247, 254);
                        GdkWindow.DrawRectangle(gc, true, 2, 2, 18, 20);

                        // Both gradients span the whole window height but fill only the short
                        // arrow rectangles, so just the upper part of each color ramp shows.
                        using (var LG = new LinearGradient(0, 0, 0, Allocation.Height))
                        {
                            LG.AddColorStop(0, new Cairo.Color(0.90, 0.94, 0.99, 1.0));
                            LG.AddColorStop(1, new Cairo.Color(0.72, 0.83, 0.96, 1.0));
                            cr.Rectangle(21, 1, 8, 21);
                            cr.Pattern = LG;
                            cr.Fill();
                        }
                        using (var LG = new LinearGradient(0, 0, 0, Allocation.Height))
                        {
                            LG.AddColorStop(0.1, new Cairo.Color(0.85, 0.91, 0.99, 1.0));
                            LG.AddColorStop(0.9, new Cairo.Color(0.64, 0.78, 0.95, 1.0));
                            cr.Rectangle(23, 2, 6, 19);
                            cr.Pattern = LG;
                            cr.Fill();
                        }

                        // Restores the border colors, because painting the button face changed the
                        // foreground and the outline below needs the blue border color.
                        gc.RgbBgColor = new Gdk.Color(246, 246, 246);
                        gc.RgbFgColor = new Gdk.Color(101, 147, 207);
                    }

                    // Traces the window shape with one-pixel corner steps. It runs across the
                    // header to m_cutWidth-1, down to row 22, right to the window edge, then
                    // around the body back to the start. Its vertices must follow the cut made in
                    // CreateShape, or the border would not meet the masked edge.
                    evnt.Window.DrawPolygon(gc, false, new Gdk.Point[]
                            {
                                new Gdk.Point(0,1), 
                                new Gdk.Point(1,1), 
                                new Gdk.Point(1,0), 
                                new Gdk.Point(m_cutWidth-2, 0), 
                                new Gdk.Point(m_cutWidth-2, 1),
                                new Gdk.Point(m_cutWidth-1,1),
                                new Gdk.Point(m_cutWidth-1,21),
                                new Gdk.Point(m_cutWidth,21),
                                new Gdk.Point(m_cutWidth,22),
                                new Gdk.Point(width - 2, 22), 
                                new Gdk.Point(width - 2, 23), 
                                new Gdk.Point(width - 1, 23), 
                                new Gdk.Point(width - 1, height - 2), 
                                new Gdk.Point(width - 2, height - 2), 
                                new Gdk.Point(width - 2, height - 1), 
                                new Gdk.Point(1, height - 1), 
                                new Gdk.Point(1, height - 2), 
                                new Gdk.Point(0, height - 2), 
                                new Gdk.Point(0, 1)
                            });

                    if (DropDownArrowStyle == DropDownArrowStyle.Segmented || DropDownArrowStyle == default(DropDownArrowStyle))
                    {
                        gc.RgbFgColor = new Gdk.Color(123, 137, 149);
                        // Darker border around the arrow segment, covering x 21–29 over rows 0–22.
                        evnt.Window.DrawPolygon(gc, false, new Gdk.Point[]
                            {
                                new Gdk.Point(21,0), 
                                new Gdk.Point(28, 0), 
                                new Gdk.Point(28, 1),
                                new Gdk.Point(29, 1),
                                new Gdk.Point(29, 22),
                                new Gdk.Point(21,22), 
                                new Gdk.Point(21,0)
                            });

                        // The image is drawn with its top-left corner at (3,4) inside the 20-pixel
                        // image part.
                        Gdk.Pixbuf image = m_imageBuffer ?? Icon;
                        if (image != null)
                        {
                            Gdk.CairoHelper.SetSourcePixbuf(cr, image, 3, 4);
                            // Paint runs only when there is an image to draw.
                            cr.Paint();
                        }

                        // Arrow for the segmented button, drawn from (23,10) as DrawExpander
                        // describes.
                        DrawExpander(cr, 23, 10, new Cairo.Color(0.082, 0.2588, 0.545));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Draws a small downward triangle with three one-pixel strokes, with antialiasing off so
        /// the pixels stay sharp. With (23,10) it covers x 23–27 on row 10, x 24–26 on row 11, and
        /// a column at x 25 from row 10 down to row 12.
        /// </summary>
        private static void DrawExpander(Context context, int x, int y, Cairo.Color color)
        {
            context.LineWidth = 1;
            context.Antialias = Antialias.None;

            context.Color = color;

            context.LineCap = LineCap.Square;
            context.LineJoin = LineJoin.Miter;

            context.MoveTo(x, y);
            context.LineTo(x + 4, y);
            context.Stroke();

            context.MoveTo(x + 1, y + 1);
            context.LineTo(x + 3, y + 1);
            context.Stroke();

            context.MoveTo(x + 2, y);
            context.LineTo(x + 2, y + 2);
            context.Stroke();
        }

        public void AddMenuItem(ToolBase toolBase)
        {
            // Only the first row added gets a bold caption and hotkey. Later rows use normal
            // weight, and removing that first row does not make another row bold.
            PopupMenuItem mi = m_tools.Count == 0 ? new PopupMenuItem(toolBase, true) : new PopupMenuItem(toolBase, false);

            // Adding the same tool twice throws here, before the item is packed into the
            // container.
            m_tools.Add(toolBase, mi);
            mi.Click += mi_Click;
            m_elementsContainer.PackStart(mi, false, true, 0);


            // The height is recomputed from all tools, including the one just added: 22 pixels per
            // row and 3 per separator.
            int height = 0;
            foreach (var tool in m_tools)
            {
                if (tool.Key is SeparatorTool) height += 3;
                else height += 22;
            }

            // The required height is 23 for the header spacer, plus the rows, plus 4 for the
            // container's 2-pixel border at top and bottom. Two rows and one separator give 23 +
            // 47 + 4 = 74. The request is raised only when the current allocation is smaller.
            if (Allocation.Height < 23 + height + 4)
                HeightRequest = 23 + height + 4;
        }

        void mi_Click(object sender, EventArgs e)
        {
            // Raises the row's click again with the PopupMenuItem as sender, so handlers can reach
            // the tool through it.
            if (Click != null) Click(sender, e);
        }

        public void RemoveMenuItem(ToolBase toolBase)
        {
            // A tool that was never added is ignored.
            if (m_tools.ContainsKey(toolBase))
            {
                m_elementsContainer.Remove(m_tools[toolBase]);
                // This subtracts the same height that AddMenuItem counts for the item type, and
                // the tool leaves m_tools.
                HeightRequest -= toolBase is SeparatorTool ? 3 : 22;
                m_tools.Remove(toolBase);
            }
        }
    }
}
