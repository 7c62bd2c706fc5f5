/*
 * Check style for state buttons. DefaultForControlStyle is the zero value.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum StateButtonCheckStyle
    {
        DefaultForControlStyle,
        ExclusiveWithinControl,
        ExclusiveWithinGroup
    }
}
