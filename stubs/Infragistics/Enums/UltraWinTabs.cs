// Stands in for the enumerations of Infragistics.Win.UltraWinTabs (Infragistics WinForms, commercial, not
// available here) shared by the tab control and the tabbed MDI manager.
namespace Infragistics.Win.UltraWinTabs
{
    public enum TabCloseButtonVisibility { Default, Always, Never, WhenSelected, WhenSelectedOrHotTracked }

    public enum TabOrientation { Default, TopLeft, TopRight, BottomLeft, BottomRight, LeftTop, LeftBottom, RightTop, RightBottom }

    public enum TabCloseButtonLocation { Default, None, HeaderArea, Tab }
}
