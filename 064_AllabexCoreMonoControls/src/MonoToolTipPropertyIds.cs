/*
 * Numbers the tooltip properties from Appearance 0 to ToolTipTextStyle 11. They cover the text,
 * title, image, timing delays, display style and formatting.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoToolTipPropertyIds : int
    {
      Appearance        = 0
      , ToolTipTitleAppearance = 1
      , ToolTipText     = 2
      , InitialDelay    = 3
      , ToolTipTitle    = 4
      , ToolTipImage    = 5
      , AutoPopDelay    = 6
      , DisplayStyle    = 7
      , Enabled         = 8
      , ToolTipInfo     = 9
      , ToolTipTextFormatted  = 10
      , ToolTipTextStyle      = 11

    }
}
