/*
 * Vertical alignment; Center is another name for Middle 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoVAlign : int
    {
      Default  = 0
      ,Top      = 1
      ,Middle   = 2
      ,Bottom   = 3
      ,Center   = Middle
    }
}
