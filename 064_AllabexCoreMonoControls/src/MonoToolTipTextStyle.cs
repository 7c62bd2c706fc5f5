/*
 * How tooltip text is read: Default 0, Raw 1 or Formatted 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoToolTipTextStyle : int
    {
        Default   = 0
        ,Raw      = 1
        , Formatted = 2

    }
}
