/*
 * Draws and lays out a gradient toolbar strip that can hold its tools either in a row or in a
 * column. ToolbarWidget keeps two boxes, an HBox and a VBox, and only one of them is inside the
 * widget at a time. Each box is built with its own ToolbarGrip at position 0. Changing Orientation
 * moves every child after the grip from the active box into the other one and swaps which box is
 * shown, so Add always packs into the box that matches the current orientation. ToolbarGrip paints
 * the dotted handle, and its row of dots follows the grip's own orientation.
 */
using System.Collections.Generic;
using Gtk;
using Gdk;
using Cairo;

namespace Allabex.Core.MonoControls.ToolBar
{
    public class ToolbarWidget : EventBox
    {
        /// <summary>
        /// Flat fill used only when IsMainMenuBar is true; the other three colors serve the
        /// gradient toolbar look.
        /// </summary>
        private Cairo.Color m_baseColor = new Cairo.Color (0.74, 0.85, 1.00);
        private readonly Cairo.Color m_gradientUpColor = new Cairo.Color (0.88235, 0.93333, 1.0);
        private readonly Cairo.Color m_gradientDownColor = new Cairo.Color (0.71, 0.83, 1.0);
        private readonly Cairo.Color m_downLineColor = new Cairo.Color (0.43, 0.61, 0.85);
        private Orientation m_orientation;
        private readonly HBox m_horizontalContainer;
        private readonly VBox m_verticalContainer;
        private readonly ToolbarGrip m_verticalGrip;
        private readonly ToolbarGrip m_horizontalGrip;

        // PROPERTIES:
        public bool IsMainMenuBar { get; set; }

        /// <summary>
        /// Setting the same value does nothing; a real change moves the tools across and swaps the
        /// visible container through DisplaceTools.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return m_orientation;
            }
            set 
            {
                if(value != m_orientation)
                {
                    m_orientation = value;
                    if(value == Orientation.Horizontal)
                    {
                        DisplaceTools(m_verticalContainer, m_horizontalContainer);
                    }
                    else
                    {
                        DisplaceTools(m_horizontalContainer, m_verticalContainer);
                    }
                }
            }
        }

        // CONSTRUCTOR
        public ToolbarWidget()
        {
            this.DoubleBuffered = true;
            // Row layout with 2 pixels of border and a fixed 25-pixel height. The vertical grip is
            // packed first so it stays at index 0, which DisplaceTools depends on.
            m_horizontalContainer = new HBox(false, 0)
                                        {
                                            Visible = true,
                                            BorderWidth = 2,
                                            HeightRequest = 25
                                        };
            m_verticalGrip = new ToolbarGrip(this) {Orientation = Orientation.Vertical};
            m_horizontalContainer.PackStart(m_verticalGrip, false, false, 0);

            // The column layout mirrors the row one, with a 25-pixel width and a horizontal grip
            // at index 0. It is built now but stays outside the widget until Orientation turns to
            // Vertical.
            m_verticalContainer = new VBox(false, 0)
                                      {
                                          Visible = true,
                                          BorderWidth = 2,
                                          WidthRequest = 25
                                      };
            m_horizontalGrip = new ToolbarGrip(this) {Orientation = Orientation.Horizontal};
            m_verticalContainer.PackStart(m_horizontalGrip, false, false, 0);
            
            // Matches the container added below, so the first real change the Orientation setter
            // can see is a switch to Vertical.
            m_orientation = Orientation.Horizontal;

            base.Add(m_horizontalContainer);
            ShowAll();
        }

        // METHODS
        public new void Add(Widget toolWidget)
        {
            // Only ToolWidget instances without a parent are accepted; any other widget, or one
            // already placed elsewhere, is ignored without an error. A new tool is packed at the
            // end with 1 pixel of padding and no expansion, into the box for the current
            // orientation.
            if(toolWidget is ToolWidget && toolWidget.Parent == null)
            {
                if (Orientation == Orientation.Horizontal)
                {
                    m_horizontalContainer.PackStart(toolWidget, false, false, 1);
                    m_horizontalContainer.ShowAll();
                } else
                {
                    m_verticalContainer.PackStart(toolWidget, false, false, 1);
                    m_verticalContainer.ShowAll();
                }
            }
        }

        /// <summary>
        /// Detaches the tool from whatever container currently holds it, which need not be one of
        /// this toolbar's boxes. Non-ToolWidget widgets and parentless ones are left alone.
        /// </summary>
        public new void Remove(Widget toolWidget)
        {
            // NOTA: para Gtk# si quiero sacar un child, directamente lo saco.
            if (toolWidget is ToolWidget && toolWidget.Parent != null && toolWidget.Parent is Container)
            {
                (toolWidget.Parent as Container).Remove(toolWidget);
            }
        }

        /// <summary>
        /// Moves the tools from one orientation box to the other, then swaps which box is this
        /// EventBox's child. Index 0 of each box is that box's own grip, so only children from
        /// index 1 on move: with three tools the loop runs three times and leaves the grip behind.
        /// Moved tools are packed with PackStart's default options, not the no-expand, 1-pixel
        /// padding that Add uses.
        /// </summary>
        private void DisplaceTools(Box fromContainer, Box toContainer)
        {
            if (fromContainer.Children.Length > 1) // si hay más que el grip...
            {
                // The loop ends only when the grip is left; every child after it is moved,
                // whatever kind of tool it is.
                while (fromContainer.Children.Length != 1)
                {
                    Widget child = fromContainer.Children[1];
                    if (child != null)
                    {
                        fromContainer.Remove(child);
                        toContainer.PackStart(child);
                    }
                }    
            }

            // base.Remove and base.Add act on the EventBox itself, since this class hides Add and
            // Remove behind its tool-handling versions.
            base.Remove(fromContainer);
            base.Add(toContainer);
        }

        /// <summary>
        /// Paints the background itself and returns true, marking the expose event as handled,
        /// without calling the base handler.
        /// </summary>
        protected override bool OnExposeEvent(EventExpose evnt)
        {
            int w = Allocation.Width;
            int h = Allocation.Height;

            using (Context context = Gdk.CairoHelper.Create(evnt.Window))
            {
                if(!this.IsMainMenuBar)
                {
                    // The gradient runs vertically from y 0 to the widget's height, light at the
                    // top and darker at the bottom.
                    using (LinearGradient linearGradient = new LinearGradient(0, 0, 0, Allocation.Height))
                    {
                        // Creo el gradiente de color, comenzando en m_gradientUpColor y terminando en m_gradientDownColor:
                        linearGradient.AddColorStop(0.0, m_gradientUpColor);
                        linearGradient.AddColorStop(1.0, m_gradientDownColor);

                        // Empiezo a dibujar el rectangulo y le aplico el gradiente, por el método Fill():
                        context.Rectangle(0, 0, w, h);
                        context.Pattern = linearGradient;
                        context.Fill();
                        context.LineWidth = 1;
                        context.Antialias = Antialias.None;

                        context.Color = m_downLineColor;
                        context.LineCap = LineCap.Square;
                        context.LineJoin = LineJoin.Miter;
                        // Bottom border at y = h - 1, running from x 5 to w - 2; for a 200 by 25
                        // toolbar that is a line from (5, 24) to (198, 24).
                        context.MoveTo(5, h - 1);
                        context.LineTo(w - 2, h - 1);
                        context.Stroke();

                        // Top highlight along y 0, drawn after the gradient fill so it sits above
                        // it.
                        context.Color = new Cairo.Color(0.749, 0.8588, 1.00);
                        context.MoveTo(1, 0);
                        context.LineTo(w - 2, 0);
                        context.Stroke();
                    }
                } else // Caso de la barra del menu superior
                {
                    // Main menu bars get a flat fill with no gradient and no border lines.
                    context.Color = m_baseColor;
                    context.Rectangle(0, 0, w, h);
                    context.Fill();
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Handle drawn at the start of each orientation box: a light strip with a row of 2-by-2 dots,
    /// running down for Vertical and across for Horizontal.
    /// </summary>
    public class ToolbarGrip : EventBox
    {
        private Orientation m_orientation = Orientation.Vertical;
        private ToolbarWidget m_toolbarWidget;

        // PROPERTIES
        public Orientation Orientation
        {
            get
            {
                return m_orientation;
            }
            set
            {
                // A Horizontal grip is 4 pixels tall with free width, and a Vertical one is 4
                // pixels wide with free height; -1 clears the request. QueueDraw repaints the grip
                // so the dot row follows the new direction.
                if (value != m_orientation)
                {
                    m_orientation = value;
                    if (m_orientation == Orientation.Horizontal)
                    {
                        this.HeightRequest = 4;
                        this.WidthRequest = -1;
                    } else
                    {
                        this.WidthRequest = 4;
                        this.HeightRequest = -1;
                    }

                    this.QueueDraw();
                }
            }
        }

        public ToolbarGrip(ToolbarWidget toolbarWidget)
        {
            m_toolbarWidget = toolbarWidget;
            // These sizes match the default Vertical orientation, since the setter resizes only on
            // a change.
            this.WidthRequest = 4;
            this.HeightRequest = -1;
        }

        // EVENT OVERRIDES
        protected override void OnRealized()
        {
            base.OnRealized();
            // The cursor can be set only once the GdkWindow exists, which is why this waits for
            // realization.
            this.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Fleur);
        }

        protected override bool OnExposeEvent(EventExpose evnt)
        {
            int h = Allocation.Height;
            int w = Allocation.Width;

            using (Context context = Gdk.CairoHelper.Create(evnt.Window))
            {
                context.Color = new Cairo.Color(0.749, 0.8588, 1.0);
                // The fill starts at the exposed area's origin but uses the full allocation size.
                context.Rectangle(evnt.Area.X, evnt.Area.Y, w, h);
                context.Fill();
                switch (this.Orientation)
                {
                    case Orientation.Vertical:
                        // Dots go every 4 pixels from 4 while x < h - 5; for h = 25 that gives
                        // dots at 4, 8, 12 and 16 in column 1.
                        for (int x = 4; x < h - 5; x += 4)
                        {
                            DrawShadowPixel(context, 1, x);
                        }
                        break;
                    case Orientation.Horizontal:
                        for (int x = 4; x < w - 5; x += 4)
                        {
                            DrawShadowPixel(context, x, 1);
                        }
                        break;
                }
            }
            return true;
        }

        // METHODS
        private static void DrawShadowPixel(Context context, int topX, int topY)
        {
            // The white square, offset one pixel down and right, is drawn first. The blue square
            // at the given corner then covers most of it, leaving a white edge at the bottom and
            // right.
            context.Color = new Cairo.Color (1.0, 1.0, 1.0);
            context.Rectangle(topX + 1, topY + 1, 2, 2);
            context.Fill();
            context.Color = new Cairo.Color (0.4352, 0.6156, 0.8509);
            context.Rectangle(topX, topY, 2, 2);
            context.Fill();
        }
    }
}
