/*
 * Right-to-left setting; Inherit 2 defers to the parent.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoRightToLeft : int
    {
       No         = 0
      ,Yes        = 1
      ,Inherit    = 2
    }
}
