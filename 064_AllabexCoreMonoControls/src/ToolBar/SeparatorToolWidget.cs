/*
 * Paints a toolbar separator. The widget requests 2 by 16 pixels and fills its allocation with a
 * vertical blue gradient. It then strokes two 14 px vertical lines centred in the height: a darker
 * one at x 0 and a white one 1 px right and 1 px lower.
 */
using Gdk;
using Pango;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    ///   Виджет разделителя. для размещения на панели управления.
    /// </summary>
    public class SeparatorToolWidget : ToolWidget
    {
        public SeparatorToolWidget(ToolBase tool)
            : base(tool)
        {
            // A width of 2 leaves room for the two 1 px lines drawn side by side.
            SetSizeRequest(2, 16);
        }

        protected override bool OnExposeEvent(EventExpose evnt)
        {
            var width = Allocation.Width;
            var height = Allocation.Height;

            int ex, ey;
            ModifierType evMask;
            evnt.Window.GetPointer(out ex, out ey, out evMask);

            using (var ctx = Gdk.CairoHelper.Create(evnt.Window))
            {
                using (var gradient = new Cairo.LinearGradient(0, 0, 0, Allocation.Height))
                {
                    gradient.AddColorStop(0, new Cairo.Color(220d / 255, 235d / 255, 255d / 255));
                    gradient.AddColorStop(1, new Cairo.Color(185d / 255, 215d / 255, 255d / 255));

                    ctx.Rectangle(0, 0, width, height);
                    ctx.Pattern = gradient;
                    ctx.Fill();
                }

                ctx.LineWidth = 1;
                // Antialiasing is off and the line width is 1, so each line is drawn with hard
                // pixel edges.
                ctx.Antialias = Cairo.Antialias.None;
                ctx.LineCap = Cairo.LineCap.Square;
                ctx.LineJoin = Cairo.LineJoin.Miter;


                ctx.Color = new Cairo.Color(154d / 255, 198d / 255, 255d / 255);
                // Integer division centres the 14 px line; a height of 24 gives y 5 to 19.
                ctx.MoveTo(0, (height - 14) / 2);
                ctx.LineTo(0, (height + 14) / 2);
                ctx.Stroke();

                ctx.Color = new Cairo.Color(255d / 255, 255d / 255, 255d / 255);
                // The white line is offset by one pixel in x and y from the dark line.
                ctx.MoveTo(0 + 1, (height - 14) / 2 + 1);
                ctx.LineTo(0 + 1, (height + 14) / 2 + 1);
                ctx.Stroke();
            }
            return true;
        }
    }
}
