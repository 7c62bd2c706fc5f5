/*
 * Sort order: None 0, Ascending 1, Descending 2.
 */
namespace Allabex.Core.MonoControls
{
    public  enum MonoSortOrder : int
    {
     None = 0
     , Ascending = 1
     , Descending = 2
    }
}
