/*
 * Scroll axis: HorizontalScroll 0 or VerticalScroll 1.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoScrollOrientation : int
    {
     HorizontalScroll   = 0
     , VerticalScroll   = 1
    }
}
