/*
 * Which visible tab to select: the first, next, previous or last.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoSelectTabDirection
    {
        FirstVisibleTab,
        NextVisibleTab,
        PreviousVisibleTab,
        LastVisibleTab
    }
}
