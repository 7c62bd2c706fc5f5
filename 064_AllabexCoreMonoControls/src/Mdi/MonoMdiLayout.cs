/*
 * MDI layouts: cascade, tile horizontally or vertically, or arrange icons.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoMdiLayout
    {
        Cascade,
        TileHorizontal,
        TileVertical,
        ArrangeIcons
    }
}
