/*
 * There are three check states, and Intermediate is an alias that shares Indeterminate's value.
 */
namespace Allabex.Core.MonoControls
{
    public enum CheckState
    {
        Unchecked,
        Checked,
        Indeterminate,
        Intermediate = Indeterminate
    }
}
