using Infragistics.Win.UltraWinToolbars;

namespace Allabex.Core.WinViews.Utils
{
    public static class ToolbarsManagerExtensions
    {
        /// <summary>
        /// Gives a toolbars manager of a form the application's look and rules: Office 2007 style, toolbars
        /// the user can neither move nor customize, menus shown in full at once.
        /// </summary>
        public static void Configure(this UltraToolbarsManager ultraToolbarsManager)
        {
            ultraToolbarsManager.Style = ToolbarStyle.Office2007;
            ultraToolbarsManager.LockToolbars = true;
            ultraToolbarsManager.RuntimeCustomizationOptions = RuntimeCustomizationOptions.None;
            ultraToolbarsManager.ShowQuickCustomizeButton = false;
            ultraToolbarsManager.ShowFullMenusDelay = 0;
        }
    }
}
