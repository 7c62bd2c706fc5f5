/*
 * Position relative to a reference item: Before 0 or After 1.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoRelativePosition : int
    {
       Before = 0
      ,After  = 1
    }
}
