/*
 * Numbers the font properties from Name 1 to Underline 6. No member is 0.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoFontDataPropIds : int
    {
            Name      = 1

            ,SizeInPoints = 2

            ,Bold         = 3

            ,Italic      = 4

            ,Strikeout   = 5

            ,Underline   = 6

    }
}
