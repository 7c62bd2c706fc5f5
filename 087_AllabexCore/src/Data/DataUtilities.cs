using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Helpers over data: a deep copy of an object, copying the values of a row into another, and
    /// the text of tables (one line a row, the cells separated by tabs).
    /// </summary>
    public static class DataUtilities
    {
        /// <summary>
        /// A deep copy of <paramref name="source"/> (of its own type, its public members copied).
        /// </summary>
        public static T Clone<T>(T source)
        {
            if (source == null)
                return default(T);
            return (T)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(source), source.GetType());
        }

        /// <summary>
        /// Copies every value of <paramref name="source"/> into <paramref name="target"/> (rows of
        /// the same table).
        /// </summary>
        public static void CopyValues(DataRow target, DataRow source)
        {
            target.ItemArray = source.ItemArray;
        }

        /// <summary>
        /// The lines of the tables of the set, each table's after the last's.
        /// </summary>
        public static IEnumerable<string> GetCellStrings(DataSet dataSet, bool withColumnNames)
        {
            return dataSet.Tables.Cast<DataTable>().SelectMany(table => GetCellStrings(table, withColumnNames));
        }

        /// <summary>
        /// The lines of the table: the column names first when <paramref name="withColumnNames"/>,
        /// then a line a row; the cells are separated by tabs and each line ends with a line break.
        /// </summary>
        public static IEnumerable<string> GetCellStrings(DataTable table, bool withColumnNames)
        {
            if (withColumnNames)
                yield return string.Join("\t", table.Columns.Cast<DataColumn>().Select(column => column.ColumnName)) + Environment.NewLine;
            foreach (DataRow row in table.Rows)
                yield return string.Join("\t", row.ItemArray.Select(value => value == DBNull.Value ? "" : Convert.ToString(value))) + Environment.NewLine;
        }
    }
}
