/*
 * Chooses when a scrollbar shows: Automatic, the zero default, Always or Never.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum ScrollbarStyle
    {
        Automatic,
        Always,
        Never
    }
}
