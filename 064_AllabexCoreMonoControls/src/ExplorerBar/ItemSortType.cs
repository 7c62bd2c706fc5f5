/*
 * Names sort orders for items. Default is zero, so an unset value means Default, which is distinct
 * from None.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum ItemSortType
    {
        Default,
        Ascending,
        Descending,
        None
    }
}
