/*
 * Kinds of input an element receives, from Unknown 0 to MouseMove 7. The mouse kinds run from
 * MouseClick 2 onward.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoUIElementInputType : int
    {
       Unknown       = 0
       ,Cursor       = 1
       ,MouseClick   = 2
       ,MouseDoubleClick = 3
       ,MouseDownUp      = 4
       ,MouseEnterLeave  = 5
       ,MouseHover       = 6
       ,MouseMove        = 7
    }
}
