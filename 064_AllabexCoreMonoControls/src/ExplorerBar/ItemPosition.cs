/*
 * Names four positions: First, Last, Previous and Next. First is zero, so it is the default value.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum ItemPosition
    {
        First,
        Last,
        Previous,
        Next
    }
}
