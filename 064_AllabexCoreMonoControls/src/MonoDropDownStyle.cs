/*
 * Drop-down styles; Simple is 2 here, but 0 in MonoComboBoxStyle, so the two enums can't be cast
 * into each other.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoDropDownStyle : int
    {
        DropDown   = 0
        , DropDownList = 1
        , Simple       = 2
    }
}
