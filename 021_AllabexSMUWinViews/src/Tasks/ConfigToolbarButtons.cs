/*
 * Sets the enabled and visible states of toolbar buttons from a settings table in the document's
 * data set, named by the X_TOOLBARSETTINGSTABLE argument. Each row lists button codes and, for
 * each of the two properties, a condition plus the values for its true and false outcomes. A row
 * that names a control targets the first toolbar of that grid control's toolbars manager through
 * SetToolProp; other rows go to the document's toolbar view. SetToolbarAccessMask runs once after
 * all rows are applied.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract.Legacy;
using Allabex.Core.DomainModels.MacroSystem;
using Allabex.Core.DomainModels.Utils;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.MacroSystem;
using Allabex.Core.Views.UI;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.WinViews.Utils;
using Allabex.Meta.WinViews.UI;
using Allabex.SMU.DomainModels.Extensions;

namespace Allabex.SMU.WinViews.Tasks
{
    public static class ConfigToolbarButtons
    {
        /// <summary>
        /// These are the column names read from each settings row. The condition and value columns
        /// are optional and are read only when the table has them.
        /// </summary>
        private const string CONTROL_CODE_COL = "control_code";
        private const string TBBUTTON_CODES_COL = "tbbutton_codes";
        private const string VISIBLE_VAL0_COL = "visible_val0";
        private const string VISIBLE_VAL1_COL = "visible_val1";
        private const string VISIBLE_COND_COL = "visible_cond";
        private const string ENABLED_VAL0_COL = "enabled_val0";
        private const string ENABLED_VAL1_COL = "enabled_val1";
        private const string ENABLED_COND_COL = "enabled_cond";

        [DumbMacro]
        [Task("SMU.ConfigToolbarButtons")]
        public static void Execute(MacroSequence macro)
        {
            var smuSettingsTableName = macro.TryGetStringArgument("X_TOOLBARSETTINGSTABLE");

            var docEditInfo = macro.DocumentOutcomeInfo as BaseDocumentOutcomeInfo;
            macro.ClearMacroArguments();

            var dataSet = docEditInfo?.Data();
            // Without a table name or data the macro does nothing, and its arguments are already
            // cleared.
            if (string.IsNullOrEmpty(smuSettingsTableName) || dataSet == null)
                return;

            // Either cast may yield null. The edit view is needed for per-grid toolbars and the
            // base view for the document toolbar.
            var documentView = macro.View as BaseDocumentView;
            var documentEditView = macro.View as DocumentEditView;

            var table = dataSet.Tables[smuSettingsTableName];
            foreach (DataRow row in table.Rows)
            {
                var controlName = row[CONTROL_CODE_COL].ToString();

                var controlNamesString = row[TBBUTTON_CODES_COL].ToString();
                // Codes are trimmed and blanks dropped, so "Save, ,Print " becomes Save and Print;
                // rows with no codes are skipped.
                var controlCodes = !string.IsNullOrEmpty(controlNamesString)
                    ? controlNamesString.Split(',').Select(btn => btn.Trim()).Where(btn => !string.IsNullOrEmpty(btn))
                        .ToList()
                    : new List<string>();

                if (controlCodes.Count == 0)
                    continue;

                var typeToolbarPart = string.Empty;
                var codePart = string.Empty;

                UltraToolbarsManager toolbarsManager = null;
                IToolbarView toolbarView = null;
                // A named control with an edit view selects that grid's toolbars manager. The
                // lookup gives null when the control is not a KSCtrlGrid2, and then the row
                // changes nothing. Otherwise the document toolbar view is used.
                if (!string.IsNullOrEmpty(controlName) && documentEditView != null)
                {
                    // Tool keys in a grid toolbar carry the control name as a prefix, so "grid1_"
                    // joined with "add" gives "grid1_add".
                    typeToolbarPart = string.IsNullOrEmpty(controlName) ? string.Empty : $"{controlName}_";
                    toolbarsManager =
                        (documentEditView.KSLinearControlsCollection[
                            controlName] as KSCtrlGrid2)?.ToolbarsManager;
                }
                else if (documentView != null)
                {
                    toolbarView = documentView.ToolbarView;
                }

                //Доступность...
                var condExpr = table.Columns[ENABLED_COND_COL] != null ? row[ENABLED_COND_COL].ToString() : null;
                condExpr = MacroUtils.KSSmartCast(condExpr);
                // This result comes from the enabled_cond column and drives the Enabled property
                // below; an empty expression counts as 1 (true).
                var visibleCond = string.IsNullOrEmpty(condExpr)
                    ? 1
                    : LogicalAnalyzer.ParseConditionEx(condExpr, macro.DocumentOutcomeInfo as BaseDocumentOutcomeInfo, macro.DataIndexes,
                        macro.TableOrder);
                var val0 = table.Columns[ENABLED_VAL0_COL] != null ? row[ENABLED_VAL0_COL].ToString() : null;
                var val1 = table.Columns[ENABLED_VAL1_COL] != null ? row[ENABLED_VAL1_COL].ToString() : null;
                // Any result other than 1, including -1, selects the val0 column.
                var strVal = visibleCond == 1 ? val1 : val0;

                // An empty chosen value leaves Enabled as it is; otherwise it is parsed as a
                // boolean, with false as the fallback.
                if (!string.IsNullOrEmpty(strVal))
                {
                    var val = StringHelper.ParseBoolean(strVal, false);
                    if (toolbarView != null)
                    {
                        foreach (var control in controlCodes)
                        {
                            toolbarView.SetToolEnabled(control, val);
                        }
                    }
                    else if (toolbarsManager != null)
                    {
                        SetToolProp(toolbarsManager, controlCodes, typeToolbarPart, codePart, ToolProp.Enabled, val);
                    }
                }

                //Видимость...
                condExpr = table.Columns[VISIBLE_COND_COL] != null ? row[VISIBLE_COND_COL].ToString() : null;
                condExpr = MacroUtils.KSSmartCast(condExpr);
                // This follows the same scheme as above, fed by the visible_cond column and
                // applied to Visible.
                var enabledCond = string.IsNullOrEmpty(condExpr)
                    ? 1
                    : LogicalAnalyzer.ParseConditionEx(condExpr, macro.DocumentOutcomeInfo as BaseDocumentOutcomeInfo, macro.DataIndexes,
                        macro.TableOrder);
                val0 = table.Columns[VISIBLE_VAL0_COL] != null ? row[VISIBLE_VAL0_COL].ToString() : null;
                val1 = table.Columns[VISIBLE_VAL1_COL] != null ? row[VISIBLE_VAL1_COL].ToString() : null;
                strVal = enabledCond == 1 ? val1 : val0;
                if (!string.IsNullOrEmpty(strVal))
                {
                    var val = StringHelper.ParseBoolean(strVal, false);
                    if (toolbarView != null)
                    {
                        foreach (var control in controlCodes)
                        {
                            toolbarView.SetToolVisible(control, val);
                        }
                    }
                    else if (toolbarsManager != null)
                    {
                        SetToolProp(toolbarsManager, controlCodes, typeToolbarPart, codePart, ToolProp.Visible, val);
                    }
                }
            }

            // Runs once after all rows, and only for an edit view.
            documentEditView?.SetToolbarAccessMask();
        }

        private enum ToolProp
        {
            Visible,
            Enabled
        }

        private static void SetToolProp(UltraToolbarsManager toolbarsManager,
            IEnumerable<string> buttonCodes, string typeToolbarPart, string codePart, ToolProp prop, bool value)
        {
            // Only the first toolbar of the manager is searched; a manager with no toolbars
            // changes nothing.
            if (toolbarsManager?.Toolbars == null || toolbarsManager.Toolbars.Count == 0)
                return;

            var toolbar = toolbarsManager.Toolbars[0];
            var tools = toolbar?.GetTools();
            if (tools == null)
                return;

            foreach (var button in buttonCodes)
            {
                var toolCode = typeToolbarPart + codePart + button;
                // Every tool whose Key equals the composed code is changed, so several tools with
                // the same key all follow.
                foreach (var tool in tools.FindAll(t => t.Key == toolCode))
                {
                    switch (prop)
                    {
                        case ToolProp.Visible:
                            // Visibility is set per tool instance, while Enabled goes to the
                            // tool's shared properties.
                            tool.InstanceProps.Visible = value ? DefaultableBoolean.True : DefaultableBoolean.False;
                            break;
                        case ToolProp.Enabled:
                            tool.SharedProps.Enabled = value;
                            break;
                    }
                }
            }
        }
    }
}
