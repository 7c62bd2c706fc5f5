/*
 * Styles for the drop-down resize handle; Default 0 differs from None 1.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoDropDownResizeHandleStyle : int
    {
       Default = 0
      , None = 1
      , VerticalResize = 2
      , DiagonalResize = 3


    }
}
