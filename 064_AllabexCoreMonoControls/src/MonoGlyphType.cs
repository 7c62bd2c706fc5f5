/*
 * Glyph kinds: CheckBox 0 and RadioButton 1.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoGlyphType : int
    {
      CheckBox = 0
      ,RadioButton =1
    }
}
