/*
 * Where a form first appears. Manual 0 means the caller's own location is used.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoFormStartPosition : int
    {
       Manual                   = 0
      ,CenterScreen             = 1
      ,WindowsDefaultLocation   = 2
      ,WindowsDefaultBounds     = 3
      ,CenterParent             = 4
    }
}
