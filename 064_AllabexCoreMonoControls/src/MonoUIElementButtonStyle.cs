/*
 * Button drawing styles. Values 0 to 24 are explicit and the rest continue implicitly from there.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoUIElementButtonStyle : int
    {
       Default                 = 0
       ,Button                  = 1
       ,ButtonSoft              = 2 
       ,Flat                    = 3 
       ,FlatBorderless          = 4
       ,PopupSoft               = 5
       ,PopupSoftBorderless     = 6
       ,Popup                   = 7
       ,PopupBorderless         = 8
       ,Borderless              = 9
       ,Button3D                = 10
       ,ButtonSoftExtended      = 11
       ,OfficeXPToolbarButton   = 12
       ,Button3DOldStyle        = 13
       ,WindowsXPCommandButton  = 14
       ,Office2003ToolbarButton = 15
       ,VisualStudio2005Button  = 16
       ,Office2007RibbonButton  = 17
       ,Office2007ScrollbarButton = 18
       ,WindowsVistaToolbarButton = 19
       ,WindowsVistaButton        = 20
       ,ScenicRibbonButton        = 21
       ,ScenicRibbonScrollbarButton = 22
       ,Office2010Button            = 23
       ,Office2010ScrollbarButton   = 24,
       /// <summary>
       /// From this member the values are implicit, counting on from 24: XPToolbarButton is 25 and
       /// ThemeRadioButton ends at 31. Inserting a member above shifts every later value.
       /// </summary>
       XPToolbarButton,
       Material,
       Standard,
       ComboBox,
       Office2007QuickAccessToolbarButton,
       // Option (radio) button styles, plain and themed.
       Radio,
       /// <summary>
       /// Implicit value 31, one past Radio 30.
       /// </summary>
       ThemeRadioButton
    }

}
