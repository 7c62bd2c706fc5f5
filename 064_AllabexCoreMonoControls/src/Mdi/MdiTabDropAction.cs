/*
 * Result of dropping an MDI tab: a tab group, a new horizontal or vertical group, a context menu,
 * or None.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MdiTabDropAction
    {
        TabGroup,
        NewHorizontalGroup,
        NewVerticalGroup,
        ContextMenu,
        None
    }
}
