/*
 * Combo box styles; Simple 0 is the default value here.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoComboBoxStyle : int
    {
      Simple       = 0 
      ,DropDown    = 1
      ,DropDownList= 2


    }
}
