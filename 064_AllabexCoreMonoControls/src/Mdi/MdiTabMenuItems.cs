/*
 * Names the tab menu entries, including separator members that sit among the Close, grouping,
 * Cancel and Maximize entries.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MdiTabMenuItems
    {
        Close,
        CloseSeparator,
        NewHorizontalGroup,
        NewVerticalGroup,
        MoveToNextGroup,
        MoveToPreviousGroup,
        CancelSeparator,
        Cancel,
        MaximizeSeparator,
        Maximize
    }
}
