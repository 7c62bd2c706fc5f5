/*
 * Builds and manages the tools and toolbars of an UltraToolbarsManager. The Add methods create a
 * tool by key, configure it through the ToolBaseUtils helpers and register it with AddToolBase,
 * which puts it in place of any tool already using that key. The remaining methods look up, show,
 * enable or remove tools and toolbars by key. Missing keys are skipped or give null instead of
 * throwing, and Init empties both collections before reapplying Configure.
 */
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.WinViews.Utils;
using System.Linq;
using System.Windows.Forms;

namespace Allabex.SMU.WinViews.Utils
{
    public static class UltraToolbarsManagerUtils
    {
        /// <summary>
        /// The manager docks within the given control and is configured straight away.
        /// </summary>
        public static UltraToolbarsManager AddToolbarsManager(this Control parent)
        {
            var ultraToolbarsManager = new UltraToolbarsManager
            {
                DockWithinContainer = parent
            };

            ultraToolbarsManager.Configure();

            return ultraToolbarsManager;
        }

        public static UltraToolbar AddToolbar(this UltraToolbarsManager ultraToolbarsManager, string key, string title)
        {
            // An existing toolbar with this key is returned as it is, and its title is not
            // updated.
            if (ultraToolbarsManager.Toolbars.Exists(key))
            {
                return ultraToolbarsManager.Toolbars[key];
            }

            var ultraToolbar = new UltraToolbar(key)
            {
                Text = title
            };

            ultraToolbarsManager.Toolbars.Add(ultraToolbar);

            return ultraToolbar;
        }

        /// <summary>
        /// The normal icon also serves as the pressed icon.
        /// </summary>
        public static StateButtonTool AddStateButtonTool(this UltraToolbarsManager ultraToolbarsManager, string key, string caption, string icon)
        {
            return AddStateButtonTool(ultraToolbarsManager, key, caption, icon, icon);
        }

        public static StateButtonTool AddStateButtonTool(this UltraToolbarsManager ultraToolbarsManager, string key, string caption, string icon, string pressedIcon)
        {
            var stateButtonTool = new StateButtonTool(key);
            stateButtonTool.ConfigureStateButtonTool(caption, icon, pressedIcon);
            ultraToolbarsManager.AddToolBase(stateButtonTool);
            return stateButtonTool;
        }

        public static ButtonTool AddButtonTool(this UltraToolbarsManager ultraToolbarsManager, string key, string caption, string icon)
        {
            var buttonTool = new ButtonTool(key);
            buttonTool.ConfigureToolBase(caption, icon);
            ultraToolbarsManager.AddToolBase(buttonTool);
            return buttonTool;
        }

        public static PopupMenuTool AddPopupMenuTool(this UltraToolbarsManager ultraToolbarsManager, string key, string caption, string icon)
        {
            var popupMenuTool = new PopupMenuTool(key);
            popupMenuTool.ConfigurePopupMenuTool(caption, icon);
            ultraToolbarsManager.AddToolBase(popupMenuTool);
            return popupMenuTool;
        }

        public static LabelTool AddLabelTool(this UltraToolbarsManager ultraToolbarsManager, string key, string caption, string icon)
        {
            var labelTool = new LabelTool(key);
            labelTool.ConfigureLabelTool(caption, icon);
            ultraToolbarsManager.AddToolBase(labelTool);
            return labelTool;
        }

        /// <summary>
        /// The control is wrapped in a ControlContainerTool under the key, and the control, not the
        /// container tool, is returned.
        /// </summary>
        public static Control AddControl(this UltraToolbarsManager ultraToolbarsManager, Control control, string key)
        {
            var controlContainerTool = new ControlContainerTool(key)
            {
                Control = control
            };
            ultraToolbarsManager.AddToolBase(controlContainerTool);
            return control;
        }

        public static ToolBase AddToolBase(this UltraToolbarsManager ultraToolbarsManager, ToolBase toolBase)
        {
            // Replacing at the old index keeps the tool's position. If "Save" sits at index 3, the
            // old tool is removed and the new one is inserted at index 3.
            if (ultraToolbarsManager.Tools.Exists(toolBase.Key))
            {
                int index = ultraToolbarsManager.Tools[toolBase.Key].Index;
                ultraToolbarsManager.Tools.RemoveAt(index);
                ultraToolbarsManager.Tools.Insert(index, toolBase);
            }
            else
            {
                ultraToolbarsManager.Tools.Add(toolBase);
            }
            return toolBase;
        }

        public static void Init(this UltraToolbarsManager ultraToolbarsManager)
        {
            // Tools and toolbars are cleared before Configure, so the manager starts again with no
            // tools or toolbars.
            ultraToolbarsManager.Tools.Clear();
            ultraToolbarsManager.Toolbars.Clear();
            ultraToolbarsManager.Configure();
        }

        public static void VisibleTool(this UltraToolbarsManager ultraToolbarsManager, bool visible, params string[] tools)
        {
            if (ultraToolbarsManager == null || tools == null)
            {
                return;
            }
            // Keys that are not in the manager are ignored.
            foreach (var tool in tools.Where(key => ultraToolbarsManager.Tools.Exists(key)))
            {
                ultraToolbarsManager.Tools[tool].SharedProps.Visible = visible;
            }
        }

        public static void EnableTool(this UltraToolbarsManager ultraToolbarsManager, bool enabled, params string[] tools)
        {
            if (ultraToolbarsManager == null || tools == null)
            {
                return;
            }
            foreach (var tool in tools.Where(key => ultraToolbarsManager.Tools.Exists(key)))
            {
                ultraToolbarsManager.Tools[tool].SharedProps.Enabled = enabled;
            }
        }

        public static void EnableAllTool(this UltraToolbarsManager ultraToolbarsManager, bool enabled, params string[] tools)
        {
            if (ultraToolbarsManager == null || tools == null)
            {
                return;
            }
            // The given keys are exclusions: EnableAllTool(false, "Close") disables every tool of
            // the manager except "Close", whose state stays as it was.
            foreach (var toolBase in ultraToolbarsManager.Tools)
            {
                if (!tools.Contains(toolBase.Key))
                {
                    toolBase.SharedProps.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Returns null for a null manager or an unknown key, instead of throwing on the indexer.
        /// </summary>
        public static ToolBase GetTool(this UltraToolbarsManager toolbarsManager, string toolKey)
        {
            if (toolbarsManager == null)
            {
                return null;
            }
            if (!toolbarsManager.Tools.Exists(toolKey))
            {
                return null;
            }
            return toolbarsManager.Tools[toolKey];
        }

        public static UltraToolbar GetToolbar(this UltraToolbarsManager toolbarsManager, string toolbarKey)
        {
            if (toolbarsManager == null)
            {
                return null;
            }
            if (!toolbarsManager.Toolbars.Exists(toolbarKey))
            {
                return null;
            }
            return toolbarsManager.Toolbars[toolbarKey];
        }

        public static UltraToolbar GetToolbar(this UltraToolbarsManager toolbarsManager, int toolbarIndex)
        {
            // Returns null when the index is at or past the number of toolbars, for example index
            // 2 when there are two toolbars.
            if (toolbarsManager == null || toolbarsManager.Toolbars.Count <= toolbarIndex)
            {
                return null;
            }

            return toolbarsManager.Toolbars[toolbarIndex];
        }

        public static void RemoveToolbar(this UltraToolbarsManager toolbarsManager, string toolbarKey)
        {
            var toolbar = toolbarsManager.GetToolbar(toolbarKey);
            if (toolbar == null)
            {
                return;
            }

            // The toolbar's tools are copied before it is cleared, so they can still be removed
            // from the manager's Tools afterwards.
            var toolKeys = toolbar.Tools.Cast<ToolBase>().ToList(); 
            toolbar.Tools.Clear();
            toolbarsManager.Toolbars.Remove(toolbar);
            foreach (var toolKey in toolKeys)
            {
                toolbarsManager.Tools.Remove(toolKey);
            }
        }

        public static void RemoveTools(this UltraToolbarsManager toolbarsManager, params string[] tools)
        {
            // Only keys that exist are removed. Each is looked up through GetTool and removed as a
            // tool object.
            foreach (var tool in tools.Where(tool => toolbarsManager.Tools.Exists(tool)))
            {
                toolbarsManager.Tools.Remove(toolbarsManager.GetTool(tool));
            }
        }
    }
}
