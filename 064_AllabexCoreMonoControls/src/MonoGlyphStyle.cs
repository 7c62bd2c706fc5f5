/*
 * Glyph drawing styles; Default 0 means no explicit style.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoGlyphStyle : int
    {
      Default = 0
      , Standard = 1
      , Office2007 = 2
      , ScenicRibbon = 3
      , Office2010 = 4


    }
}
