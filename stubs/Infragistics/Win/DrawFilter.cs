// Stands in for the draw filters of Infragistics.Win (Infragistics WinForms, commercial, not available here): an
// object a control asks, element by element, in which drawing phases it wants to draw the element itself
// (IUIElementDrawFilter), the phases, and what the element is drawn with (UIElementDrawParams).
using System;
using System.Drawing;

namespace Infragistics.Win
{
    [Flags]
    public enum DrawPhase
    {
        None = 0,
        BeforeDrawElement = 1,
        BeforeDrawBackColor = 2,
        AfterDrawBackColor = 4,
        BeforeDrawImageBackground = 8,
        AfterDrawImageBackground = 16,
        BeforeDrawBorders = 32,
        AfterDrawBorders = 64,
        BeforeDrawForeground = 128,
        AfterDrawForeground = 256,
        AfterDrawElement = 512
    }

    public struct UIElementDrawParams
    {
        public UIElementDrawParams(UIElement element, Graphics graphics)
        {
            Element = element;
            Graphics = graphics;
        }

        public UIElement Element { get; private set; }

        public Graphics Graphics { get; private set; }
    }

    public interface IUIElementDrawFilter
    {
        /// <summary>The phases in which the filter draws the element itself.</summary>
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);

        /// <summary>Draws the element in the phase; true when the control is not to draw it there.</summary>
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }

    /// <summary>The element an embeddable editor draws (the value of a cell ...).</summary>
    public class EmbeddableUIElementBase : UIElement
    {
        public EmbeddableUIElementBase(UIElement parent)
            : base(parent)
        {
        }

        public EmbeddableUIElementBase(UIElement parent, Func<Type, object> context)
            : base(parent, context)
        {
        }
    }
}
