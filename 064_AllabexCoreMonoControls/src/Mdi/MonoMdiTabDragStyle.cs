/*
 * Drag style for MDI tabs: Default, None, within a group, or within and across groups.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoMdiTabDragStyle
    {
        Default,
        None,
        WithinGroup,
        WithinAndAcrossGroups
    }
}
