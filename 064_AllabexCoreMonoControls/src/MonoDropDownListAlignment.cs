/*
 * Horizontal alignment of a drop-down list: Left 0, Right 1 and Center 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoDropDownListAlignment : int
    {
       Left = 0
      , Right = 1
      , Center = 2

    }
}
