/*
 * Scroll directions for animation: four straight and four diagonal, plus Default, which is zero,
 * and AutoSelect.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoAnimationScrollDirection
    {
        Default,
        AutoSelect,
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft,
        TopLeftToBottomRight,
        TopRightToBottomLeft,
        BottomLeftToTopRight,
        BottomRightToTopLeft
    }
}
