/*
 * Provides extension methods on MonoGridControl that read document links from the active row or
 * from checked rows, and prepare and export grid data. GetProperty describes every column in five
 * parallel arrays and copies either the checked rows or the first table into a DataSet.
 * BeforeConvertToExcel returns a GridState built from the checked column, and that state is what
 * AfterConvertToExcel and ConvertToExcel take.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Meta.DomainObjects;
using System.Data.SqlTypes;
using Allabex.Core.MonoViews.Utils;

namespace Allabex.Meta.MonoViews
{
    public static class DocumentGridExtender
    {
	    /// <summary>
	    /// The link comes from the closeCode column. An empty closeCodeUnique makes the link double
	    /// as the unique key, and the CANALITIC column supplies the third value.
	    /// </summary>
	    public static DocumentLink GetActiveDocumentLink(this MonoGridControl grid, string closeCode, string closeCodeUnique)
	    {
		    string link = GridUtils.GetActiveLink(grid, closeCode);
		    return DocumentLink.GetDocumentLink(link,
			    string.IsNullOrEmpty(closeCodeUnique) ? link : GridUtils.GetActiveLink(grid, closeCodeUnique),
			    GridUtils.GetActiveLink(grid, "CANALITIC"));
	    }

		/// <summary>
		/// Each checked row, plus the active row when includeActiveRow is set, yields the three
		/// column values in order. Rows with no values or an empty first value are dropped. For
		/// example, values ["A1", "", "X"] give link A1, unique A1 and analytic X.
		/// </summary>
		public static List<DocumentLink> GetCheckedDocumentLinks(this MonoGridControl grid, string closeCode, string closeCodeUnique, bool includeActiveRow)
        {
			return GridUtils.GetCheckedValues(grid, new[] {closeCode, closeCodeUnique, "CANALITIC"}, includeActiveRow)
				.Where(values => values.Count > 0 && !String.IsNullOrEmpty(values[0]))
				.Select(values => new {values, link = values[0]})
				.Select(a => new { a, linkUnique = String.IsNullOrEmpty(a.values[1]) ? a.link : a.values[1] })
				.Select(a => DocumentLink.GetDocumentLink(a.a.link, a.linkUnique, a.a.values[2]))
				.ToList();
        }

    	/// <summary>
    	/// Returns null when the grid has no checked column or when any step throws. Otherwise the
    	/// visible column count and the checked column's original Hidden flag go into the state.
    	/// The checked column stays hidden on the grid after this returns.
    	/// </summary>
    	public static GridState BeforeConvertToExcel(this MonoGridControl grid)
        {
            try
            {
                GridState state = new GridState();
                var checkedColumn = GridUtils.GetCheckedColumn(grid);
                if (checkedColumn == null)
                {
                    return null;
                }
                
                // ParseColumn runs before the checked column is hidden, so a visible checked
                // column is included in ColumnsCount.
                ParseColumn(grid, state, checkedColumn);
                state.CheckedColumnHidden = checkedColumn.Hidden;

                checkedColumn.Hidden = true;
                var checkedLinksList = GridUtils.GetCheckedLinks(grid, checkedColumn.Key, false);

                state.CheckedColumnPosition = -1;
                if (checkedLinksList.Count == 0)
                {
                    return state;
                }

                return state;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Counts every column whose Hidden flag is false into state.ColumnsCount, adding to any
        /// value the state already holds.
        /// </summary>
        private static void ParseColumn(MonoGridControl grid, GridState state, MonoGridColumn checkedColumn)
        {
            var notVisibleColumnIndexies = new List<int>();
            foreach (var column in grid.Columns)
            {
                if (!column.Hidden)
                {
                    state.ColumnsCount++;
                }
            }

            CorrectionPositionColumn(state, notVisibleColumnIndexies);
        }

        /// <summary>
        /// Decrements CheckedColumnPosition once for each distinct index below it, turning a
        /// position among all columns into one among visible columns. For example, position 5 with
        /// indexes [1, 3, 3, 7] becomes 3, since only 1 and 3 are smaller. Exceptions are logged
        /// and not rethrown.
        /// </summary>
        private static void CorrectionPositionColumn(GridState state, List<int> noVisibleColumn)
        {
            try
            {
                noVisibleColumn.Sort();
                List<int> indexies = noVisibleColumn.ToList();
                indexies = indexies.Distinct().ToList();
                for (int i = indexies.Count; i > 0; i--)
                {
                    if (state.CheckedColumnPosition > indexies[i - 1])
                    {
                        state.CheckedColumnPosition--;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHelper.LogError("Корректировка позиции колонки", e);
            }
        }

        public static void AfterConvertToExcel(this MonoGridControl grid, GridState state)
        {
            if (grid != null)
            {
            }
        }

        public static string ConvertToExcel(this MonoGridControl grid, GridState state, string title, string path)
        {
            string result = string.Empty;
            return result;
        }

        /// <summary>
        /// The five arrays share one entry per column in grid order: keys, widths, "1"/"0"
        /// visibility, captions and ParseType codes. The out DataSet holds one table, or stays
        /// empty when there are no checked rows and no tables.
        /// </summary>
        public static List<string[]> GetProperty(this MonoGridControl grid, out DataSet ds)
        {
            List<string> properties = new List<string>();
            List<string> width = new List<string>();
            List<string> showing = new List<string>();
            List<string> caption = new List<string>();
            List<string> type = new List<string>();
            ds = new DataSet();
            foreach (var column in grid.Columns)
            {
                properties.Add(column.Key);
                width.Add(column.Width.ToString());
                showing.Add(!column.Hidden ? "1" : "0");
                caption.Add(column.Header.Caption);
                type.Add(ParseType(column.Type.Name));
            }
            List<string[]> result = new List<string[]> { properties.ToArray(), width.ToArray(), showing.ToArray(), caption.ToArray(), type.ToArray() };
            var checkedColumn = GridUtils.GetCheckedColumn(grid);
            DataTable dt = null;
            if (checkedColumn != null)
            {
                var dataRows = GridUtils.GetCheckedDataRows(grid, checkedColumn.Key, false);
                if (dataRows.Count > 0)
                {
                    // Clone copies the schema only. Rows are added through ItemArray because a
                    // DataRow that belongs to one table cannot be added to another.
                    dt = dataRows[0].Table.Clone();
                    foreach (var row in dataRows)
                    {
                        dt.Rows.Add(row.ItemArray);
                    }	
                }
            }
            if (dt == null)
            {
                // When no checked column or no checked rows exist, a full copy of the grid's first
                // table is used instead.
                var tables = GridUtils.GetTables(grid);
                if (tables.Count > 0)
                {
                    dt = tables[0].Copy();
                }
            }
            if (dt != null)
            {
                ds.Tables.Add(dt);
            }
            return result;
        }

        /// <summary>
        /// Maps CLR type names and editor type names to one-letter codes, for example "Int32" to
        /// "N" and "gc_moneybox" to "Y". Any unlisted name falls to "C".
        /// </summary>
        private static string ParseType(string type)
        {
            switch (type)
            {
                case "Int32":
                case "gc_numeric":
                case "webnumericedit":
                    return "N";
                case "Decimal":
                case "gc_moneybox":
                    return "Y";
                case "DateTime":
                case "gc_datetime":
                case "rc_datetime":
                case "webdatetimeedit":
                case "webdatechooser":
                    return "D";
                case "Boolean":
                case "gc_checkbox":
                case "checkbox":
                    return "B";
                default:
                    return "C";
            }
        }
    }
}
