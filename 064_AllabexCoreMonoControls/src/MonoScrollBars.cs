/*
 * Scroll bars to show. Both 3 equals Horizontal 1 + Vertical 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoScrollBars : int
    {
     None         = 0
    , Horizontal  = 1
    , Vertical    = 2
    , Both        = 3
    }
}
