// Stands in for the row and cell elements of Infragistics.Win.UltraWinGrid (Infragistics WinForms, commercial, not
// available here): the parts of a grid that are drawn, each with the row or cell it shows as context.
using System;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
    public class RowUIElement : UIElement
    {
        public RowUIElement(UIElement parent, Func<Type, object> context)
            : base(parent, context)
        {
        }
    }

    public class CellUIElement : UIElement
    {
        public CellUIElement(UIElement parent, Func<Type, object> context)
            : base(parent, context)
        {
        }
    }
}
