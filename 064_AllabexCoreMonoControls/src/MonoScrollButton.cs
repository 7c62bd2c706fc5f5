/*
 * Scroll button ids. Min and Max alias Up 0 and Right 3 as the range bounds.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoScrollButton :int 
    {
      Min    = 0
      , Up   = 0
      , Down = 1
      , Left = 2
      , Max  = 3
      , Right= 3
    }
}
