/*
 * Shows, hides, enables or disables Infragistics toolbar buttons by key. SetToolProp builds each
 * key by joining a type part, a code part and a button code. It then sets the requested property
 * on every matching tool of the manager's first toolbar.
 */
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.DomainModels.Utils;
using Allabex.Core.Tasks;
using Allabex.Core.Views;
using Allabex.Core.WinViews.Utils;
using System.Collections.Generic;

namespace Allabex.SMU.WinViews.Tasks;

public class ConfigToolbarButtonsTask : IHaveTasks
{
    private readonly LogicalAnalyzer m_logicalAnalyzer;
    private const string CONTROL_CODE_COL = "control_code";
    private const string TBBUTTON_CODES_COL = "tbbutton_codes";
    private const string VISIBLE_VAL0_COL = "visible_val0";
    private const string VISIBLE_VAL1_COL = "visible_val1";
    private const string VISIBLE_COND_COL = "visible_cond";
    private const string ENABLED_VAL0_COL = "enabled_val0";
    private const string ENABLED_VAL1_COL = "enabled_val1";
    private const string ENABLED_COND_COL = "enabled_cond";

    public ConfigToolbarButtonsTask(LogicalAnalyzer logicalAnalyzer)
    {
        m_logicalAnalyzer = logicalAnalyzer;
    }

    /// <summary>
    /// Returns without changes when the manager is null, has no toolbars, or yields no tool list;
    /// toolbars after the first are never searched. For example, type part "T", code part "C" and
    /// button "Save" give key "TCSave", and every tool with that key is updated.
    /// </summary>
    private static void SetToolProp(UltraToolbarsManager toolbarsManager, IEnumerable<string> buttonCodes, string typeToolbarPart, string codePart, ToolProp prop, bool value)
    {
        if (toolbarsManager?.Toolbars == null || toolbarsManager.Toolbars.Count == 0) return;
        var ultraToolbar = toolbarsManager.Toolbars[0];
        var tools = ultraToolbar != null ? ToolbarUtils.GetTools(ultraToolbar) : null;
        if (tools == null) return;
        foreach (string btn in buttonCodes)
        {
            string toolCode = typeToolbarPart + codePart + btn;
            foreach (var tool in tools.FindAll(t => t.Key == toolCode))
            {
                switch (prop)
                {
                    // Visibility is set per instance, while the enabled state goes through
                    // SharedProps and so applies to the tool wherever it appears.
                    case ToolProp.Visible:
                        tool.InstanceProps.Visible = value ? DefaultableBoolean.True : DefaultableBoolean.False;
                        break;
                    case ToolProp.Enabled:
                        tool.SharedProps.Enabled = value;
                        break;
                }
            }
        }
    }

    private enum ToolProp { Visible, Enabled }
}
