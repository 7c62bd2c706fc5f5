/*
 * Display of tab groups when one is maximized: compress the unmaximized groups, or show the
 * maximized group only.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MaximizedMdiTabGroupDisplayStyle
    {
        CompressUnmaximizedGroups,
        ShowMaximizedGroupOnly
    }
}
