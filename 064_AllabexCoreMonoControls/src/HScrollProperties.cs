/*
 * Supplies horizontal-scrollbar values for a scrollable container: the page size comes from the
 * client width, the horizontal display offset from the scroll value, and the vertical offset is
 * passed through from the display rectangle.
 */
namespace Allabex.Core.MonoControls
{    
    public class HScrollProperties
        :
        ScrollProperties
    {
        
        internal override int PageSize
        {
            get
            {
                return ParentControl.ClientRectangle.Width;
            }
        }

        internal override int Orientation
        {
            get
            {
                return 0;
            }
        }

        internal override int HorizontalDisplayPosition
        {
            get
            {
                // Negated, so a scroll value of 40 gives a horizontal offset of -40.
                return (-value);
            }
        }

        internal override int VerticalDisplayPosition
        {
            get
            {
                return ParentControl.DisplayRectangle.Y;
            }
        }

        public HScrollProperties(ScrollableControl container)
            : base(container)
        { }
    }
}
