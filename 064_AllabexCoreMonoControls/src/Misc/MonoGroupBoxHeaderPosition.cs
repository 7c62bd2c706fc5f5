/*
 * Group box header position: each of the four sides on, inside or outside the border, giving
 * twelve members after Default at zero.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoGroupBoxHeaderPosition
    {
        Default,
        TopOnBorder,
        TopInsideBorder,
        TopOutsideBorder,
        RightOnBorder,
        RightInsideBorder,
        RightOutsideBorder,
        BottomOnBorder,
        BottomInsideBorder,
        BottomOutsideBorder,
        LeftOnBorder,
        LeftInsideBorder,
        LeftOutsideBorder
    }
}
