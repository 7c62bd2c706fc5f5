/*
 * Layout orientation: Horizontal 0 or Vertical 1.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoOrientation : int
    {
      Horizontal = 0
      ,Vertical  = 1
    }
}
