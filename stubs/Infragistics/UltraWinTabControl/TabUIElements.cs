// Stands in for Infragistics.Win.UltraWinTabs.TabHeaderAreaUIElement and TabLineUIElement (Infragistics WinForms,
// commercial, not available here): the tab header area of a tab control, and a line drawn along it.
using System.Drawing;

namespace Infragistics.Win.UltraWinTabs
{
    public class TabHeaderAreaUIElement : UIElement
    {
        public TabHeaderAreaUIElement(UIElement parent, object tabManager)
            : base(parent)
        {
            TabManager = tabManager;
        }

        /// <summary>The control whose tabs the area shows.</summary>
        public object TabManager { get; private set; }
    }

    public class TabLineUIElement : UIElement
    {
        public TabLineUIElement(UIElement parent, object tabManager)
            : base(parent)
        {
            TabManager = tabManager;
        }

        public object TabManager { get; private set; }

        public override void Draw(Graphics graphics)
        {
            graphics.FillRectangle(SystemBrushes.ControlDark, Rect);
            base.Draw(graphics);
        }
    }
}
