/*
 * Sets whether cells of listed grid columns can be edited in the document edit view the macro runs
 * in. Each entry of X_COLUMNNAMES is resolved to a grid table and a column name, and X_MODE picks
 * the activation. SetRowState then reaches the column through one chosen row and sets the column's
 * CellActivation.
 */
using System;

using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Core.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Utils;
using Allabex.Core.Views.Objects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Shared;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Core.MonoControls.Grid;

namespace Allabex.Budget.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
  public static class SetEnableCellProperty
  {
    /// <summary>
    /// Задает необходимые булевские свойства колонок
    /// </summary>
    public static void Execute(MacroSequence macro)
    {
      DocumentEditOutcomeInfo outcomeInfo = macro.DocumentOutcomeInfo as DocumentEditOutcomeInfo;
      if (outcomeInfo == null)
      {
        MacroFunctionsManager2.InvokeStepComplete(macro);
        return;
      }

      string columnNames = macro.TryGetStringArgument("X_COLUMNNAMES"); // список колонок

      int mode;
      // An unparsable or missing X_MODE leaves mode at 0, which means NoEdit.
      int.TryParse(macro.TryGetStringArgument("X_MODE"), out mode);

      foreach (string s in columnNames.Split(','))
      {
        string tableName;
        string columnName;

        // A name without exactly one dot belongs to the source control's table, taken from
        // ControlSchema, and is skipped when there is no schema. A name such as "2.col" looks up
        // table alias 2 by order and uses col as the column.
        if (s.Split('.').Length != 2)
        {
          if (((DictionaryArguments)macro.Arguments[MacroSequenceArguments.SourceView]).ControlSchema == null)
            continue;
          tableName = ((DictionaryArguments)macro.Arguments[MacroSequenceArguments.SourceView]).ControlSchema.TableName;
          columnName = s;
        }
        else
        {
          tableName = ((DocumentOutcomeInfo)outcomeInfo).DocumentSettings.ObjectAliases.GetAliasByOrder(s.Split('.')[0]).Name;
          columnName = s.Split('.')[1];
        }

        // A table with no KSGrid2 in the view is skipped silently.
        KSGrid2 grid = ((DocumentEditView)((BaseViewableOutcomeInfo)outcomeInfo).View).GetGridControl(tableName) as KSGrid2;
        if (grid == null)
          continue;

        DisableColumnByCondition(grid, columnName, mode, (DictionaryArguments)macro.Arguments[MacroSequenceArguments.SourceView]);
      }

      MacroFunctionsManager2.InvokeStepComplete(macro);
    }

    private static void DisableColumnByCondition(KSGrid2 grid, string columnName, int mode, DictionaryArguments dictionaryArguments)
    {
      // Mode 0 sets NoEdit and mode 1 sets AllowEdit. Any other mode changes nothing.
      switch (mode)
      {
        case 0:
          SetRowState(grid, columnName, MonoActivation.NoEdit, dictionaryArguments);
          break;
        case 1:
          SetRowState(grid, columnName, MonoActivation.AllowEdit, dictionaryArguments);
          break;
        case 2:
          break;
        case 3:
          break;
      }

    }

    private static void SetRowState(KSGrid2 grid, string columnName, MonoActivation state, DictionaryArguments dictionaryArguments)
    {
      // The row is chosen in order. First comes the ControlStateInfo row index, when it is below
      // the row count. Next comes the active row, when it is not a data row. Last comes the first
      // row. An empty grid is left untouched.
      if (dictionaryArguments != null && dictionaryArguments.ControlStateInfo != null && grid.MonoGrid.Rows.Count > dictionaryArguments.ControlStateInfo.RowIndex)
      {
        grid.MonoGrid.Rows[dictionaryArguments.ControlStateInfo.RowIndex].Cells[columnName].Column.CellActivation = state;
      }
      else
      {
        if (grid.MonoGrid.ActiveRow != null && !grid.MonoGrid.ActiveRow.IsDataRow)
        {
          grid.MonoGrid.ActiveRow.Cells[columnName].Column.CellActivation = state;
        }
        else
        {
          if (grid.MonoGrid.Rows.Count > 0)
          {
            grid.MonoGrid.Rows[0].Cells[columnName].Column.CellActivation = state;
          }
        }
      }
    }
  }
}
