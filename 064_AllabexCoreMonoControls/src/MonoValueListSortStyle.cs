/*
 * Value-list sorting: by display text 1 and 2, or by value 3 and 4.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoValueListSortStyle : int
    {
      None          = 0
      ,Ascending    = 1
      ,Descending   = 2
      ,AscendingByValue  = 3
      ,DescendingByValue = 4
    }
}
