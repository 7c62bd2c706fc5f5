/*
 * Grow style of a table layout panel: FixedSize, the zero value, AddRows or AddColumns.
 */
namespace Allabex.Core.MonoControls.Layout
{
    public enum MonoTableLayoutPanelGrowStyle
    {
        FixedSize,
        AddRows,
        AddColumns
    }
}
