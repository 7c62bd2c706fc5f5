/*
 * Lists the border kinds a control can draw, from None 0 to Double 3.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoBorderStyle : int
    {
      None      = 0
     ,FixedSingle = 1
     ,Fixed3D     = 2
      ,Double      = 3
    }
}
