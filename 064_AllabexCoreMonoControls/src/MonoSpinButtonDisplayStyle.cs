/*
 * Where spin buttons appear: None 0, OnLeft 1 or OnRight 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoSpinButtonDisplayStyle : int
    {
       None = 0
      , OnLeft =1
      , OnRight = 2
    }
}
