/*
 * Three-state check value. Indeterminate is the one that is neither checked nor unchecked.
 */
namespace Allabex.Core.MonoControls.Grid
{
    public enum CheckedState
    {
        Unchecked,
        Checked,
        Indeterminate
    }
}
