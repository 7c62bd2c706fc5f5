/*
 * Reads and writes single cells of a DataSet, each addressed by table (index or name), row index
 * and column name. A write to an address that does not exist does nothing, and a read from one
 * returns a default value. Name overloads convert the table name with IndexOf, which gives -1 for
 * an unknown name, so the same range check handles it.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Utils;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Работа с набором данных
    /// </summary>
    public static class DataSetUtils
    {

        public static void SetCellValue(this DataSet dataSet, int table, int row, string columnName, object value)
        {
            // Every part of the address is checked before indexing, so an invalid table, row or
            // column is ignored quietly instead of throwing.
            if (dataSet == null || table < 0 || table >= dataSet.Tables.Count || row < 0 || row >= dataSet.Tables[table].Rows.Count || !dataSet.Tables[table].Rows[row].Table.Columns.Contains(columnName))
                return;

            dataSet.Tables[table].Rows[row][columnName] = value;
        }

        public static void SetCellValue(this DataSet dataSet, string table, int row, string columnName, object value)
        {
            SetCellValue(dataSet, dataSet.Tables.IndexOf(table), row, columnName, value);
        }

        public static string SetCellValue(this DataSet dataSet, string table, int row, string columnName, string value, bool checkValue)
        {
            if (checkValue && dataSet.Tables.Contains(table))
            {
                if (dataSet.Tables[table].Columns.Contains(columnName))
                {
                    // With checkValue set, a string at least as long as the column's MaxLength is
                    // cut to MaxLength: MaxLength 5 turns "abcdefg" into "abcde". MaxLength -1
                    // means no limit and skips the cut.
                    if (value.Length >= dataSet.Tables[table].Columns[columnName].MaxLength &&
                        dataSet.Tables[table].Columns[columnName].MaxLength >= 0)
                    {
                        value = value.Substring(0, dataSet.Tables[table].Columns[columnName].MaxLength);
                    }
                }
            }

            SetCellValue(dataSet, dataSet.Tables.IndexOf(table), row, columnName, value);

            // Returns the possibly shortened string, which is the value that was stored.
            return value;
        }

        public static object GetCellValue(this DataSet dataSet, int table, int row, string columnName)
        {
            return dataSet.GetCellValue(table, row, columnName, DBNull.Value);
        }

        public static object GetCellValue(this DataSet dataSet, string table, int row, string columnName)
        {
            return dataSet.GetCellValue(dataSet.Tables.IndexOf(table), row, columnName, DBNull.Value);
        }

        public static object GetCellValue(this DataSet dataSet, int table, int row, string columnName, object defaultValue)
        {
            if (dataSet == null || table < 0 || table >= dataSet.Tables.Count || row < 0 || row >= dataSet.Tables[table].Rows.Count || !dataSet.Tables[table].Rows[row].Table.Columns.Contains(columnName))
                return defaultValue;

            var res = dataSet.Tables[table].Rows[row][columnName];
            // A DBNull cell also yields defaultValue, so the overloads that pass DBNull.Value
            // return DBNull for null cells.
            if (res == DBNull.Value)
                return defaultValue;

            return res;
        }

        public static void RowsEndEdit(this DataSet dataSet)
        {
            if (dataSet == null)
                return;

            foreach (var dataTable in dataSet.Tables.Cast<DataTable>())
            {
                foreach (var dataRow in dataTable.Rows.Cast<DataRow>())
                {
                    // EndEdit commits an edit opened with BeginEdit. Rows not being edited are
                    // left unchanged.
                    dataRow.EndEdit();
                }
            }
        }
    }
}
