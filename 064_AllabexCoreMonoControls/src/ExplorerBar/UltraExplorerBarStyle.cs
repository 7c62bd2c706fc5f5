/*
 * Names five overall styles for the bar. ExplorerBar is the zero default.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum UltraExplorerBarStyle
    {
        ExplorerBar,
        Listbar,
        Toolbox,
        OutlookNavigationPane,
        VisualStudio2005Toolbox
    }
}
