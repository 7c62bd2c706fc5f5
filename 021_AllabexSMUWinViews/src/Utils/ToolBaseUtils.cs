/*
 * Fluent extension methods that set up Infragistics toolbar tools: caption, small and large icons,
 * pressed icons, display style, and enabled or visible state. The Configure methods build on
 * ConfigureToolBase, which sets the caption and calls SetIcon; SetIcon in turn hands each icon
 * name to the appearance-level SetIcon. Each method returns the tool it received so calls can be
 * chained, and most do nothing on a null tool.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.WinViews.Abstract;

namespace Allabex.SMU.WinViews.Utils
{
    public static class ToolBaseUtils
    {
        public static StateButtonTool ConfigureStateButtonTool(this StateButtonTool stateButtonTool, string caption, string icon, string pressedIcon)
        {
            stateButtonTool.ConfigureToolBase(caption, icon);
            stateButtonTool.SetPressedIcon(pressedIcon);
            return stateButtonTool;
        }

        public static LabelTool ConfigureLabelTool(this LabelTool labelTool, string caption, string icon)
        {
            labelTool.ConfigureToolBase(caption, icon);
            labelTool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageOnlyOnToolbars;
            return labelTool;
        }

        public static PopupMenuTool ConfigurePopupMenuTool(this PopupMenuTool popupMenuTool, string caption, string icon)
        {
            popupMenuTool.ConfigureToolBase(caption, icon);
            popupMenuTool.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
            popupMenuTool.DropDownArrowStyle = DropDownArrowStyle.Segmented;
            return popupMenuTool;
        }

        public static ToolBase ConfigureToolBase(this ToolBase toolBase, string caption, string icon)
        {
            if (toolBase != null)
            {
                toolBase.SharedProps.Caption = caption;
                toolBase.SetIcon(icon);
            }
            return toolBase;
        }

        /// <summary>
        /// Null or empty keys are skipped, so callers can pass optional keys without filtering
        /// them. The menu's tools are added by key.
        /// </summary>
        public static T AddTools<T>(this T popupMenuTool, params string[] tools) where T : PopupMenuTool
        {
            if (popupMenuTool != null && tools != null)
            {
                foreach (var tool in tools)
                {
                    if (!string.IsNullOrEmpty(tool))
                    {
                        popupMenuTool.Tools.AddTool(tool);
                    }
                }
            }
            return popupMenuTool;
        }

        public static ToolBase SetIcon(this ToolBase toolBase, string icon)
        {
            if (toolBase != null && !string.IsNullOrEmpty(icon))
            {
                toolBase.SharedProps.AppearancesSmall.Appearance.SetIcon(icon);
                // Large appearances use the same name with a 32 suffix, so the icon "Save" gives
                // "Save" for small images and "Save32" for large ones.
                toolBase.SharedProps.AppearancesLarge.Appearance.SetIcon(icon + "32");
            }
            return toolBase;
        }

        public static T SetPressedIcon<T>(this T toolBase, string pressedIcon) where T : ToolBase
        {
            if (toolBase != null && !string.IsNullOrEmpty(pressedIcon))
            {
                toolBase.SharedProps.AppearancesSmall.PressedAppearance.SetIcon(pressedIcon);
                toolBase.SharedProps.AppearancesLarge.PressedAppearance.SetIcon(pressedIcon + "32");
            }
            return toolBase;
        }

        /// <summary>
        /// For a cloned tool click, the clone that raised the event is used in place of the
        /// original Tool. The menu drops down only if that tool is a PopupMenuTool.
        /// </summary>
        public static void DropDown(this ToolClickEventArgs e)
        {
            ((((e as ClonedToolClickEventArgs)?.ClonedTool ?? e.Tool) as PopupMenuTool)
                ?? null)?.DropDown();
        }

        /// <summary>
        /// Showing or hiding also switches Enabled, so a hidden tool is disabled as well.
        /// </summary>
        public static T Show<T>(this T toolBase, bool show) where T : ToolBase
        {
            if (toolBase != null)
            {
                toolBase.SharedProps.Enabled = show;
                toolBase.SharedProps.Visible = show;
            }
            return toolBase;
        }

        public static T Enabled<T>(this T toolBase, bool enabled) where T : ToolBase
        {
            if (toolBase != null)
            {
                toolBase.SharedProps.Enabled = enabled;
            }
            return toolBase;
        }
    }
}
