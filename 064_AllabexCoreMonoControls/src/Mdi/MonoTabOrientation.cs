/*
 * Tab orientation as a side paired with an end, such as TopLeft or RightBottom. Default is zero.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabOrientation
    {
        Default,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        LeftTop,
        LeftBottom,
        RightTop,

        RightBottom
    }
}
