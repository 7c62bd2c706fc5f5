/*
 * Numbers the value-list and item properties from Appearance 0 to DropDownResizeHandleStyle 20.
 * The ids include members for operations such as Add, Clear, Remove and AddRange. The check box
 * settings are 14 to 16 and the drop-down resize settings are 18 to 20.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoValueListPropIds : int
    {
      Appearance              = 0
      ,Add                    = 1
      ,Clear                  = 2
      ,DataValue              = 3
      ,DisplayStyle           = 4
      ,DisplayText            = 5
      ,Remove                 = 6
      ,SortStyle              = 7
      ,Value                  = 8
      ,ValueList              = 9
      ,ValueLists             = 10
      ,ValueListItem          = 11
      ,ValueListItems         = 12
      ,AddRange               = 13
      ,CheckState             = 14
      ,CheckBoxStyle          = 15
      ,CheckBoxAlignment      = 16
      ,FormatFilteredItems    = 17
      ,DropDownResizeHandleAppearance = 18
      ,PreferredDropDownSize = 19
      ,DropDownResizeHandleStyle = 20
    }
}
