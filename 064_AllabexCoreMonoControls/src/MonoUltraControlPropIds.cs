/*
 * Control styling and rendering property ids from 1 to 14, matching MonoControlPropIds name for
 * name and value for value. No member is 0, so default(MonoUltraControlPropIds) matches no name.
 */
namespace Allabex.Core.MonoControls
{
  public enum MonoUltraControlPropIds : int
  {
          AlphaBlendEnabled   =  1

         ,CreationFilter      =  2

         ,CursorFilter        =  3

         ,DrawFilter          =  4

         ,FlatMode            =  5

         ,SupportThemes       =  6

         ,AlphaBlendMode      =  7

         ,GDITextRendering    =  8

         ,TextRenderingMode   =  9

         ,StyleSetName        = 10

         ,UseOsThemes         = 11

         ,UseFlatMode         = 12

         ,UseAppStyling       = 13

         ,StyleLibraryName    = 14

  }
}
