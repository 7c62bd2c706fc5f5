/*
 * Search directions: vertical Above and Below are 0 and 1, horizontal Left and Right are 2 and 3.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoFindDirection : int
    {
       Above = 0
      , Below = 1
      , Left = 2
      , Right = 3
    }
}
