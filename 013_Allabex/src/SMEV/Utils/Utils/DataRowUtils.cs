/*
 * Extension methods on DataRow that build comma-separated SQL value lists, trim string cells, copy
 * cells between rows matched by column name, and detect pending changes. GetSqlValues calls
 * GetSqlValue for each column in table column order. GetSqlValue leaves most literal formatting to
 * TypeUtils.ToSqlValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Utils;

namespace Allabex.Smev.Utils.Utils
{
	public static class DataRowUtils
	{	
		/// <summary>
		/// Cell value types that HasChanges2 skips. For byte[], Equals would compare array
		/// references, not contents.
		/// </summary>
		private static readonly List<Type> IgnoredTypes = new List<Type>(){typeof(byte[])};

		/// <summary>
		/// A row_id column yields newid() when the row's link value converts to zero or less, so
		/// the table then needs a link column. A column whose name contains LINK yields null when
		/// its value's runtime type differs from the column type, as with DBNull. Everything else
		/// goes to ToSqlValue, which falls back to a per-type default literal on a type mismatch.
		/// </summary>
		public static string GetSqlValue (this DataRow row, DataColumn column)
		{
			var necessaryType = column.DataType;
			var data = row[column];

            if (column.ColumnName.Equals("row_id") && row["link"].To<int>() <= 0)    
                return "newid()";            
			else if (!(data.GetType() == necessaryType) && column.ColumnName.Contains("LINK")) 
                return "null";
			return data.ToSqlValue(necessaryType);

		}
		public static string GetSqlValues (this DataRow row) {
            var values = row.Table.Columns.Cast<DataColumn>().Select(column => row.GetSqlValue(column)).ToArray();

            return string.Join(",", values);
		}

		public static void Trims (this DataRow row)
        {
			foreach (DataColumn column in row.Table.Columns) {
				// Null cells are skipped so DBNull is not turned into an empty string.
				if (column.DataType == typeof(string) && !row.IsNull(column)) {
					row[column] = row[column].ToString().Trim();
				}
			}
		}

		/// <summary>
		/// Copies each same-named column from newRow into oldRow and skips columns oldRow lacks.
		/// CHECKED is set to "0" instead of being copied.
		/// </summary>
		public static void UpdateRow (this DataRow oldRow, DataRow newRow)
        {
			foreach (DataColumn column in newRow.Table.Columns) {
				var columnName = column.ColumnName;
				if (oldRow.Table.Columns.Contains (columnName)) {
					if (columnName.Equals ("CHECKED")) {
						oldRow [columnName] = "0";
					} else
						oldRow [columnName] = newRow [columnName];
				}
			}
		}

		/// <summary>
		/// Added, deleted and detached rows count as changed without any cell comparison. Other
		/// rows compare each cell's Current and Original versions.
		/// </summary>
		public static bool HasChanges2 (this DataRow row)
		{
			if (row == null) return false;
			if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) return true;
			return row.ItemArray.Where((t, i) => !IgnoredTypes.Contains(row[i].GetType()) &&
			!row[i, DataRowVersion.Current].Equals(row[i, DataRowVersion.Original])).Any();
		}
        
        /// <summary>
        /// With copyAll false, source values that IsNullOrDBNullOrEmpty reports are skipped, so the
        /// destination keeps its existing value. Columns absent from the source are always skipped.
        /// </summary>
        public static void Merge(this DataRow dstRow, DataRow srcRow, bool copyAll)
        {
            foreach (DataColumn column in dstRow.Table.Columns)
            {
                if (!srcRow.Table.Columns.Contains(column.ColumnName)) 
                    continue;
        
                if (!copyAll && srcRow[column.ColumnName].IsNullOrDBNullOrEmpty()) 
                    continue;

			    dstRow [column.ColumnName] = srcRow[column.ColumnName];
			}
		}
	}
}
