/*
 * Names seven view styles. Default is zero, so an unset value selects it.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum UltraExplorerBarViewStyle
    {
        Default,
        XP,
        XPExplorerBar,
        Office2000,
        Office2003,
        VisualStudio2005,
        Office2007
    }
}
