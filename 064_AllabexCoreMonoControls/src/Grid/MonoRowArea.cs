/*
 * Names areas of a grid row. GroupByRowArea is the zero value.
 */
namespace Allabex.Core.MonoControls.Grid
{
    public enum MonoRowArea
    {
        GroupByRowArea,
        Cell,
        CellArea,
        RowPreviewArea,
        RowSelectorArea
    }
}
