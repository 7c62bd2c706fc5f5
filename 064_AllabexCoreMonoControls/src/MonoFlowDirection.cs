/*
 * Layout flow directions, from LeftToRight 0 to BottomUp 3.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoFlowDirection : int
    {
       LeftToRight = 0
      ,TopDown     = 1
      ,RightToLeft = 2
      ,BottomUp    = 3

    }
}
