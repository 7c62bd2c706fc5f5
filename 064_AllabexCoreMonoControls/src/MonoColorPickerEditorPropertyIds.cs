/*
 * Numbers the color picker editor properties: Appearance 0 and BorderStyle 1.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoColorPickerEditorPropertyIds : int
    {
       Appearance = 0
       , BorderStyle =1

    }
}
