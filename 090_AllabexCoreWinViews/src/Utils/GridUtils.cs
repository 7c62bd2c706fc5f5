using System;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Allabex.Core.WinViews.Utils
{
    /// <summary>
    /// Helpers of the shell's grids: the light look of list grids and rows marked in a check column.
    /// </summary>
    public static class GridUtils
    {
        /// <summary>
        /// The light look of a list grid: no group-by box, no row selectors, no adding or deleting
        /// of rows, sorting by a click on a header.
        /// </summary>
        public static void ConfigureLite(this UltraGridBase grid)
        {
            grid.DisplayLayout.GroupByBox.Hidden = true;
            grid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            grid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            grid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
        }

        /// <summary>
        /// The rows whose cell of the column <paramref name="checkedKey"/> holds true.
        /// </summary>
        public static List<UltraGridRow> GetCheckedRows(UltraGridBase grid, string checkedKey)
        {
            grid.UpdateData();
            var rows = new List<UltraGridRow>();
            foreach (var row in grid.Rows)
            {
                var value = row.Cells[checkedKey].Value;
                if (value != null && value != DBNull.Value && Convert.ToBoolean(value))
                    rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// Marks every row in the grid's check column (its first boolean column).
        /// </summary>
        public static void SelectAll(UltraGridBase grid)
        {
            SetChecked(grid, true);
        }

        /// <summary>
        /// Clears the mark of every row in the grid's check column.
        /// </summary>
        public static void GridUnSelectAll(UltraGridBase grid)
        {
            SetChecked(grid, false);
        }

        private static void SetChecked(UltraGridBase grid, bool value)
        {
            grid.UpdateData();
            UltraGridColumn checkColumn = null;
            foreach (var column in grid.DisplayLayout.Bands[0].Columns)
            {
                if (column.DataType == typeof(bool) || column.Style == ColumnStyle.CheckBox)
                {
                    checkColumn = column;
                    break;
                }
            }
            if (checkColumn == null)
                return;
            foreach (var row in grid.Rows)
                row.Cells[checkColumn.Index].Value = value;
        }

        /// <summary>The data row the grid row shows; null when it shows no row of a table.</summary>
        public static System.Data.DataRow GetDataRow(this UltraGridRow row)
        {
            var view = row == null ? null : row.ListObject as System.Data.DataRowView;
            return view == null ? null : view.Row;
        }
    }
}
