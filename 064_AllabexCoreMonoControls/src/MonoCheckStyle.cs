/*
 * Check box kinds: None 0, a two-state CheckBox 1, and TriState 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoCheckStyle : int
    {
       None =  0
       ,CheckBox =  1
       ,TriState =  2

    }
}
