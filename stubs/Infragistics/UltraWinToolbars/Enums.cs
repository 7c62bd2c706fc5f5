// Stands in for the enumerations of Infragistics.Win.UltraWinToolbars (Infragistics WinForms, commercial, not
// available here).
namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition { Top, Bottom, Left, Right, Floating }

    public enum ToolbarStyle { Default, Office2000, OfficeXP, Office2003, VisualStudio2005, Office2007, Office2010 }

    public enum ToolDisplayStyle { Default, DefaultForToolType, ImageOnlyOnToolbars, TextOnlyAlways, TextOnlyInMenus, ImageAndText }

    public enum RuntimeCustomizationOptions { None, AllowCustomizeDialog, AllowAltClickToolDragging, AllowImageEditing, AllowToolbarCreation, All }

    public enum DropDownArrowStyle { Default, None, Standard, Segmented, DisplayDownArrow }
}
