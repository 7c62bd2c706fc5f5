/*
 * Numbers the control-level styling and rendering properties from 1 to 14. No member is 0, so
 * default(MonoControlPropIds) matches no name, and code must set a real member explicitly.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoControlPropIds : int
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
