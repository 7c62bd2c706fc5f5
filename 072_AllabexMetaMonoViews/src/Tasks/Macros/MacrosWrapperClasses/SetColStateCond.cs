/*
 * Runs a macro step that makes form controls or grid columns editable or read-only depending on a
 * condition, and can also clear their values. Execute reads the step arguments. It turns a leading
 * RowCount(n) in the condition into a number, then handles each comma-separated item of X_COLUMNS.
 * A single code whose control type is 2048 goes to DisableControlByCondition. A two-part
 * table.column item goes to the form control bound to it and also to the matching grid column
 * through DisableColumnByCondition. Grid handling first sets cell activation in SetRowState and
 * then clears cell values. After all items are handled, the step reports completion to
 * MacroFunctionsManager2.
 */
namespace Allabex.Meta.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
    using Allabex.Core.Collections;
    using Allabex.Core.Data;
    using Allabex.Core.DomainControllers.Macro;
    using Allabex.Core.DomainObjects;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Grid;
    using Allabex.Core.MonoViews.Utils;
    using Allabex.Core.Utils;
    using Allabex.Meta.DomainObjects;
    using Alias = Allabex.Core.DomainObjects.ObjectAliases.Alias;
    using Allabex.Meta.MonoViews.KSControls;
    using Allabex.Meta.Views;
    using Allabex.Meta.Views.Controls;
    using Allabex.Meta.Views.Objects;
    using System;

    public static class SetColStateCond
    {
        public static void Execute(MacroSequence macro)
        {
            // X_CONDITION is read through the indexer rather than TryGetStringArgument, so the
            // step cannot run without it.
            string condition = MacroUtils.KSSmartCast(macro.Arguments["X_CONDITION"]);
            string columns = macro.TryGetStringArgument("X_COLUMNS");
            string state = macro.TryGetStringArgument("X_STATE");
            string allrows = macro.TryGetStringArgument("X_ALLROWS");
            // Any non-empty X_ALLROWS value turns on per-row evaluation across the whole grid; the
            // value itself is never inspected.
            bool hasAllRows = !string.IsNullOrEmpty(allrows);
            string sClearMode = macro.TryGetStringArgument("X_CLEARMODE");
            // Likewise, any non-empty X_CLEARMODE turns on clearing. Clearing happens only where
            // the condition evaluates to 1.
            bool clearControls = !string.IsNullOrEmpty(sClearMode);
            // X_EMPTYVALUE is the value written into cleared cells; when it is empty, DBNull is
            // written instead.
            string sNullValue = macro.TryGetStringArgument("X_EMPTYVALUE");
            // The arguments are captured before this call because it removes them. X_COLUMNS is
            // not in the list and stays on the macro.
            macro.ClearMacroArguments(new string[]
            {
                "X_ALLROWS",
                "X_STATE",
                "X_CLEARMODE",
                "X_CONDITION",
                "X_EMPTYVALUE"
            });
            // Example: "RowCount(2) > 0" splits at the first ')' into "RowCount(2". Removing
            // "RowCount(" leaves "2". If table 2 has 5 rows, the condition becomes "5 > 0".
            if (condition.Contains("RowCount("))
            {
                int number;
                int.TryParse(condition.Split(new[]
                {
                    ')'
                })[0].Replace("RowCount(", string.Empty).Trim(), out number);
                // The number in RowCount(n) is 1-based, so n selects table n-1 of the outcome
                // data.
                int rowCount = ((RelationalOutcome)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).Outcome).Data.Tables[number - 1].Rows.Count;
                // Only the first RowCount( ... ) is replaced; the text after its closing ')' is
                // kept unchanged.
                condition = rowCount + condition.Substring(condition.IndexOf(')') + 1);
            }
            // Items are not trimmed, so a space after a comma stays part of the code.
            string[] asColumns = columns.Split(new[]
            {
                ','
            });
            foreach (string item in asColumns)
            {
                // A single-part item is treated as a control code only when the document reports
                // control type 2048 for it. Every other single-part item falls to the else branch
                // and is logged as an error.
                if (item.Split(new[]
                {
                    '.'
                }).Length == 1 && (int)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).GetControlType(item) == 2048)
                {
                    // should enable/disable current control
                    var control = (IKSControl)((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlByCode(item);
                    if (control != null)
                    {
                        // Child controls are cleared before the control's own state and value are
                        // changed, and only when clearing is on and the condition holds.
                        if (clearControls && MacroUtils.ParseCondition(condition) == 1)
                        {
                            ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ClearAllChildControls(item);
                        }
                        DisableControlByCondition(control, condition, state, clearControls);
                    }
                }
                else
                {
                    // A two-part item is table.column. It is applied both to the form control
                    // bound to that path and to the grid column of that table.
                    if (item.Split(new[]
                    {
                        '.'
                    }).Length == 2)
                    {
                        // The control code is found by its data binding, not by the item text.
                        string code = ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlCodeByBindData(item);
                        if (!string.IsNullOrEmpty(code))
                        {
                            var control = (IKSControl)((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlByCode(code);
                            if (control != null)
                            {
                                DisableControlByCondition(control, condition, state, clearControls);
                            }
                            else
                            {
                                // With no control bound, the data is cleared directly, in row 0 of
                                // the table.
                                if (clearControls && MacroUtils.ParseCondition(condition) == 1)
                                {
                                    string table = item.Split(new[]
                                    {
                                        '.'
                                    })[0].Trim();
                                    int iNumber;
                                    // A table part that is not a number parses to 0, so such items
                                    // are written the same way as tables 0 and 1.
                                    int.TryParse(table, out iNumber);
                                    if (iNumber == 0 || iNumber == 1)
                                    {
                                        MacroUtils.SetCellValue(((RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data, item, 0, string.IsNullOrEmpty(sNullValue) ? DBNull.Value : (object)sNullValue);
                                    }
                                }
                            }
                        }
                        // This grid lookup runs whether or not a bound control was found, so one
                        // item can affect both a form control and a grid column.
                        code = ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetGridCodeByAlias(item.Split(new[]
                        {
                            '.'
                        })[0]);
                        if (!string.IsNullOrEmpty(code))
                        {
                            var control = (IKSControl)((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlByCode(code);
                            // The alias is looked up by order from the table part; when none is
                            // found, a null table name is passed on.
                            Alias alias = ((DocumentOutcomeInfo)macro.DocumentOutcomeInfo).DocumentSettings.ObjectAliases.GetAliasByOrder(item.Split(new[]
                            {
                                '.'
                            })[0]);
                            // The column name is the second part of the item.
                            DisableColumnByCondition((KSGrid2)control, alias != null ? alias.Name : null, item.Split(new[]
                            {
                                '.'
                            })[1], condition, state, hasAllRows, macro, clearControls, sNullValue);
                        }
                    }
                    else
                    {
                        // Reached for items with three or more parts, and for single-part items
                        // whose control type is not 2048.
                        ErrorHelper.LogError("SetColStateCond: не верно задан один из параметров Columns");
                    }
                }
            }
            MacroFunctionsManager2.InvokeStepComplete(macro, new object[0]);
        }

        /// <summary>
        /// Maps the state code to the control's "editable" attribute. "1" sets it to "0" when the
        /// condition holds. "2" sets it to "1" when the condition holds. "3" gives "0" when the
        /// condition holds and "1" otherwise, and "4" is the reverse. Any other code, or a
        /// condition that fails under "1" or "2", leaves the attribute untouched. A ParseCondition
        /// result of 1 counts as true.
        /// </summary>
        private static void DisableControlByCondition(IKSControl control, string condition, string state, bool clearControls)
        {
            string newState = string.Empty;
            switch (state)
            {
                case "1":
                    {
                        if (MacroUtils.ParseCondition(condition) == 1)
                        {
                            newState = "0";
                        }
                        break;
                    }
                case "2":
                    {
                        if (MacroUtils.ParseCondition(condition) == 1)
                        {
                            newState = "1";
                        }
                        break;
                    }
                case "3":
                    {
                        newState = MacroUtils.ParseCondition(condition) == 1 ? "0" : "1";
                        break;
                    }
                case "4":
                    {
                        newState = MacroUtils.ParseCondition(condition) == 1 ? "1" : "0";
                        break;
                    }
            }
            // An empty newState means no change was chosen, so no attribute is applied.
            if (!string.IsNullOrEmpty(newState))
            {
                KSControlMixin.ApplyAttributes(control, new SerializableDictionary<string, string>
                {
                    {
                        "editable",
                        newState
                    }
                });

            }
            // Clearing depends only on clearControls and the condition, not on the state code.
            if (clearControls && MacroUtils.ParseCondition(condition) == 1)
            {
                // A check editor is cleared by unchecking it. Other controls have their Text
                // emptied, and only when it is not already empty.
                if (control is KSCheckEditor2)
                {
                    if (((KSCheckEditor2)control).Checked)
                    {
                        ((KSCheckEditor2)control).Checked = false;
                    }
                }
                else if (!string.IsNullOrEmpty(((MonoControl)control).Text))
                {
                    ((MonoControl)control).Text = string.Empty;
                }
                // The bound key column is also set to DBNull, in the row at the control's binding
                // position.
                if (control.Schema != null && !string.IsNullOrEmpty(control.Schema.KeyColumnName))
                {
                    MacroUtils.SetCellValue(((RelationalOutcome)control.OutcomeInfo.Outcome).Data, control.Schema.KeyColumnName, ControlUtils.GetBindingPosition((MonoControl)control), DBNull.Value);
                }
            }
        }

        /// <summary>
        /// Sets activation for one grid column through SetRowState and then, when clearing is on,
        /// overwrites cell values with nullValue or DBNull. With allRows, the condition is
        /// evaluated for each row index. Otherwise it is evaluated once, and the target row is
        /// picked the same way as in the single-row SetRowState.
        /// </summary>
        private static void DisableColumnByCondition(KSGrid2 control, string tableName, string columnName, string condition, string state, bool allRows, MacroSequence macro, bool clearControls, string nullValue)
        {
            // The SourceView argument must be DictionaryArguments; its ControlStateInfo.RowIndex
            // names the row the macro came from.
            DictionaryArguments arg = (DictionaryArguments)macro.Arguments[MacroSequenceArguments.SourceView];
            // Activation is set before clearing, for every row or for the single target row.
            SetRowState(allRows, control, tableName, columnName, state, condition, macro);
            if (clearControls)
            {
                if (allRows)
                {
                    for (int i = 0; i < control.MonoGrid.Rows.Count; i++)
                    {
                        if (ParseCondition(condition, i, macro) == 1)
                        {
                            // Cells that are already DBNull, or that already equal nullValue
                            // ignoring case, are skipped. Example: with nullValue "" and cell
                            // "abc", the comparison is non-zero, so the cell becomes DBNull.
                            if (control.MonoGrid.Rows[i].GetCellValue(columnName) != DBNull.Value && string.Compare(control.MonoGrid.Rows[i].GetCellValue(columnName).ToString(), nullValue, true) != 0)
                            {
                                control.MonoGrid.Rows[i].Cells[columnName].SetValue(string.IsNullOrEmpty(nullValue) ? DBNull.Value : (object)nullValue, false);
                            }
                        }
                    }
                }
                else
                {
                    if (MacroUtils.ParseCondition(condition) == 1)
                    {
                        // The source row is used first if it exists in the grid.
                        if (arg.ControlStateInfo != null && control.MonoGrid.Rows.Count > arg.ControlStateInfo.RowIndex)
                        {
                            if (control.MonoGrid.Rows[arg.ControlStateInfo.RowIndex].GetCellValue(columnName) != DBNull.Value && string.Compare(control.MonoGrid.Rows[arg.ControlStateInfo.RowIndex].GetCellValue(columnName).ToString(), nullValue, true) != 0)
                            {
                                control.MonoGrid.Rows[arg.ControlStateInfo.RowIndex].Cells[columnName].SetValue(string.IsNullOrEmpty(nullValue) ? DBNull.Value : (object)nullValue, false);
                            }
                        }
                        else if (control.MonoGrid.ActiveRow != null && !control.MonoGrid.ActiveRow.IsDataRow)
                        {
                            if (control.MonoGrid.ActiveRow.GetCellValue(columnName) != DBNull.Value && string.Compare(control.MonoGrid.ActiveRow.GetCellValue(columnName).ToString(), nullValue, true) != 0)
                            {
                                control.MonoGrid.ActiveRow.Cells[columnName].SetValue(string.IsNullOrEmpty(nullValue) ? DBNull.Value : (object)nullValue, false);
                            }
                        }
                        else if (control.MonoGrid.Rows.Count > 0)
                        {
                            if (control.MonoGrid.Rows[0].GetCellValue(columnName) != DBNull.Value && string.Compare(control.MonoGrid.Rows[0].GetCellValue(columnName).ToString(), nullValue, true) != 0)
                            {
                                control.MonoGrid.Rows[0].Cells[columnName].SetValue(string.IsNullOrEmpty(nullValue) ? DBNull.Value : (object)nullValue, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Without allRows, one target row is changed. "1" enables the cell when the condition
        /// holds and "2" disables it when the condition holds. "3" enables on true and disables on
        /// false, and "4" does the reverse. Other codes change nothing.
        /// </summary>
        private static void SetRowState(bool allRows, KSGrid2 grid, string tableName, string columnName, string state, string condition, MacroSequence macro)
        {
            if (!allRows)
            {
                switch (state)
                {
                    case "1":
                        {
                            if (MacroUtils.ParseCondition(condition) == 1)
                            {
                                SetRowState(grid, columnName, MonoActivation.Enabled, macro);
                            }
                            break;
                        }
                    case "2":
                        {
                            if (MacroUtils.ParseCondition(condition) == 1)
                            {
                                SetRowState(grid, columnName, MonoActivation.Disabled, macro);
                            }
                            break;
                        }
                    case "3":
                        {
                            SetRowState(grid, columnName, MacroUtils.ParseCondition(condition) == 1 ? MonoActivation.Enabled : MonoActivation.Disabled, macro);
                            break;
                        }
                    case "4":
                        {
                            SetRowState(grid, columnName, MacroUtils.ParseCondition(condition) == 1 ? MonoActivation.Disabled : MonoActivation.Enabled, macro);
                            break;
                        }
                }
            }
            else
            {
                // With allRows, the condition is evaluated separately for every row index, and
                // every row's cell is set.
                for (int i = 0; i < grid.MonoGrid.Rows.Count; i++)
                {
                    // Each row starts as Disabled. So under "1", rows where the condition fails
                    // end up Disabled, and under "2" or an unknown code, every row ends up
                    // Disabled.
                    MonoActivation state2 = MonoActivation.Disabled;
                    switch (state)
                    {
                        case "1":
                            {
                                if (ParseCondition(condition, i, macro) == 1)
                                {
                                    state2 = MonoActivation.Enabled;
                                }
                                break;
                            }
                        case "2":
                            {
                                if (ParseCondition(condition, i, macro) == 1)
                                {
                                    state2 = MonoActivation.Disabled;
                                }
                                break;
                            }
                        case "3":
                            {
                                state2 = ParseCondition(condition, i, macro) == 1 ? MonoActivation.Enabled : MonoActivation.Disabled;
                                break;
                            }
                        case "4":
                            {
                                state2 = ParseCondition(condition, i, macro) == 1 ? MonoActivation.Disabled : MonoActivation.Enabled;
                                break;
                            }
                    }
                    grid.SetCellActivation(grid.MonoGrid.Rows[i].Cells[columnName], state2);
                }
            }
        }

        /// <summary>
        /// Applies the same per-row state mapping as the allRows loop in SetRowState to one given
        /// row, using index for the condition.
        /// </summary>
        private static void SetCellActivation(KSGrid2 grid, MonoGridRow row, string columnName, string state, string condition, MacroSequence macro, int index)
        {
            MonoActivation state2 = MonoActivation.Disabled;
            switch (state)
            {
                case "1":
                    {
                        if (ParseCondition(condition, index, macro) == 1)
                        {
                            state2 = MonoActivation.Enabled;
                        }
                        break;
                    }
                case "2":
                    {
                        if (ParseCondition(condition, index, macro) == 1)
                        {
                            state2 = MonoActivation.Disabled;
                        }
                        break;
                    }
                case "3":
                    {
                        state2 = ParseCondition(condition, index, macro) == 1 ? MonoActivation.Enabled : MonoActivation.Disabled;
                        break;
                    }
                case "4":
                    {
                        state2 = ParseCondition(condition, index, macro) == 1 ? MonoActivation.Disabled : MonoActivation.Enabled;
                        break;
                    }
            }
            grid.SetCellActivation(row.Cells[columnName], state2);
        }

        /// <summary>
        /// Unlike MacroUtils.ParseCondition, this passes a row index and the macro to
        /// MacroFunctionsManager2.ParseCondition; a result of 1 counts as true.
        /// </summary>
        private static int ParseCondition(string condition, int index, MacroSequence macro)
        {
            int ret = MacroFunctionsManager2.ParseCondition(condition, index, macro);
            return ret;
        }

        /// <summary>
        /// Picks one row in order: the source row from ControlStateInfo if it is inside the grid,
        /// else the active row if it is not a data row, else the first row. Each branch returns
        /// once it has set a cell.
        /// </summary>
        private static void SetRowState(KSGrid2 grid, string columnName, MonoActivation state, MacroSequence macro)
        {
            DictionaryArguments arg = (DictionaryArguments)macro.Arguments[MacroSequenceArguments.SourceView];
            if (arg.ControlStateInfo != null && grid.MonoGrid.Rows.Count > arg.ControlStateInfo.RowIndex)
            {
                grid.SetCellActivation(grid.MonoGrid.Rows[arg.ControlStateInfo.RowIndex].Cells[columnName], state);
                return;
            }
            if (grid.MonoGrid.ActiveRow != null && !grid.MonoGrid.ActiveRow.IsDataRow)
            {
                grid.SetCellActivation(grid.MonoGrid.ActiveRow.Cells[columnName], state);
                return;
            }
            if (grid.MonoGrid.Rows.Count > 0)
            {
                grid.SetCellActivation(grid.MonoGrid.Rows[0].Cells[columnName], state);
            }
        }
    }
}
