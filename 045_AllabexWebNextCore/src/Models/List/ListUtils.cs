/*
 * Turns a document-list DataTable into a load-result DTO with one column-to-value dictionary per
 * row. When the caller supplies no summary, totals are computed here, but only for the "buffered"
 * store mode.
 */
using Allabex.WebNext.Core.List;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Allabex.WebNext.Core.Models.List
{
    public static class ListUtils
    {
        /// <summary>
        /// Holds the lowercase name "checked"; comparisons against it ignore case anyway.
        /// </summary>
        public static readonly string COLUMN_CHECKED = "CHECKED".ToLower();

        /// <summary>
        /// Представление DataTable документного списка в виде Dto для front-end,
        /// заточено для протокольного входа.
        /// </summary>
        public static DocumentListLoadResultDto GetJsonDataPage2(DataTable table, string storeMode, long totalRecords,
            Dictionary<string, object> summaryData)
        {
            // A null table is rejected before any summary or row work.
            if (table == null) throw new Exception("Источник данных NULL");

            //Для локальный хранилищ есть возможность пересчитать на back-end. См. #103023899
            if (summaryData == null)
            {
                var tempDict = new Dictionary<string, object>();
                // Store modes other than exactly "buffered" get an empty summary, not a null one.
                if (storeMode == "buffered")
                {
                    var rows = table.AsEnumerable();
                    var queryResult = rows;
                    foreach (DataColumn column in table.Columns)
                    {
                        if (column.DataType == typeof(decimal) && !column.ColumnName.Equals(COLUMN_CHECKED
                            , StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Nullable Sum skips nulls, so values 10, null and 5 give 15, and an
                            // all-null column gives 0. The checked column is excluded here and
                            // summed separately below.
                            var result = queryResult.Sum(x => x.Field<decimal?>(column.ColumnName));
                            tempDict.Add(column.ColumnName, result);
                        }

                        if (column.ColumnName.Equals(COLUMN_CHECKED, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Field<int> requires every checked value to be a non-null int,
                            // otherwise the cast throws.
                            var result = queryResult.Sum(x => x.Field<int>(column.ColumnName));
                            tempDict.Add(column.ColumnName, result);
                        }
                    }
                }

                summaryData = tempDict;
            }

            // Each row becomes a dictionary keyed by column name; database nulls stay as
            // DBNull.Value.
            var rowsDict = table.AsEnumerable()
                .Select(row => table.Columns.Cast<DataColumn>()
                    .ToDictionary(column => column.ColumnName, column => row[column] is DateTime ? (object)((DateTime)row[column]) : row[column]))
                .ToList();

            var result2 = new DocumentListLoadResultDto
            {
                success = true,
                summaryData = summaryData,
                total = totalRecords,
                rows = rowsDict
            };

            return result2;
        }
    }
}
