using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Allabex.Core.Utils;

namespace Allabex.Smev.Utils.Utils
{
    /// <summary>
    /// Расширение для типа <see cref="DataSet"/>.
    /// </summary>
    public static class DataSetUtils
    {
        /// <summary>
        /// Получить отмеченные строки.
        /// </summary>
        /// <param name="ds">Датасет.</param>
        /// <param name="column">Имя поля сеттера.</param>
        /// <returns>Датасет с отмечеными строками.</returns>
        public static DataSet GetChecked(this DataSet ds, string column)
        {
            // Clone copies the schema without rows. Every table exists in the result, and tables
            // lacking the column stay empty.
            DataSet result = ds.Clone();

            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (DataTable table in
              ds.Tables.Cast<DataTable>())
            {
                if (!table.Columns.Contains(column))
                {
                    continue;
                }

                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (DataRow row in table.Rows.Cast<DataRow>())
                {
                    // DBNull counts as unchecked.
                    if (row[column] == DBNull.Value)
                    {
                        continue;
                    }

                    // Convert.ToBoolean accepts booleans, numbers (nonzero is true) and
                    // "True"/"False" strings. Other strings such as "1" throw FormatException.
                    if (Convert.ToBoolean(row[column]))
                    {
                        // ImportRow keeps the row's values and its RowState.
                        result.Tables[table.TableName].ImportRow(row);
                    }
                }
            }

            return result;
        }

        public static void DeleteRow(this DataSet ds, string tableName, string closeCode, object linkVal)
        {
            // The filter puts integer keys in bare and quotes other keys, doubling single quotes.
            // For example, linkVal "O'Neil" gives "Code = 'O''Neil'". closeCode is inserted as is,
            // and only the first matching row is affected.
            var row = ds.Tables[tableName].Select($"{closeCode} = {(TypeUtils.IsInteger(linkVal) ? linkVal : ("'" + Convert.ToString(linkVal).Replace("'", "''") + "'"))}")
                .FirstOrDefault(r => r != null);

            // Rows.Remove detaches the row instead of marking it Deleted, so GetChanges will not
            // report it.
            if (row != null)
                ds.Tables[tableName].Rows.Remove(row);
        }

        /// <summary>
        /// Скопировать значени ячейки в данном датасете в указанную яцейку источника данных.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="dstCell">Целевая ячейка.</param>
        /// <param name="srcCell">Ячейка источника данных.</param>
        public static void CopyCellValue(this DataSet dataSet,
            String dstCell, String srcCell)
        {
            // The shorter overloads use table 0 and row 0 wherever no index is given.
            dataSet.CopyCellValue(0, 0, dstCell, 0, 0, srcCell);
        }

        /// <summary>
        /// Скопировать значени ячейки в данном датасете в указанную яцейку источника данных.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="dstTable">Целевая таблица.</param>
        /// <param name="dstCell">Целевая ячейка.</param>
        /// <param name="srcTable">Таблица в источнике данных.</param>
        /// <param name="srcCell">Ячейка источника данных.</param>
        public static void CopyCellValue(this DataSet dataSet,
            Int32 dstTable, String dstCell,
            Int32 srcTable, String srcCell)
        {
            dataSet.CopyCellValue(dstTable, 0, dstCell, srcTable, 0, srcCell);
        }

        /// <summary>
        /// Скопировать значени ячейки в данном датасете в указанную яцейку источника данных.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="table">Таблица.</param>
        /// <param name="dstCell">Целевая ячейка.</param>
        /// <param name="srcCell">Ячейка источника данных.</param>
        public static void CopyCellValue(this DataSet dataSet,
            Int32 table, String dstCell, String srcCell)
        {
            dataSet.CopyCellValue(table, 0, dstCell, table, 0, srcCell);
        }

        /// <summary>
        /// Скопировать значени ячейки в данном датасете в указанную яцейку источника данных.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="dstTable">Целевая таблица.</param>
        /// <param name="dstRow">Целевая строка.</param>
        /// <param name="dstCell">Целевая ячейка.</param>
        /// <param name="srcTable">Таблица в источнике данных.</param>
        /// <param name="srcRow">Строка в источнике данных.</param>
        /// <param name="srcCell">Ячейка источника данных.</param>
        public static void CopyCellValue(this DataSet dataSet,
            Int32 dstTable, Int32 dstRow, String dstCell,
            Int32 srcTable, Int32 srcRow, String srcCell)
        {
            // There are no range checks here. Unknown tables, rows or columns throw, unlike in
            // SetCellValue and GetCellValue.
            dataSet.Tables[dstTable].Rows[dstRow][dstCell] =
              dataSet.Tables[srcTable].Rows[srcRow][srcCell];
        }

        /// <summary>
        /// Установить значение ячейки в данном датасете.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="table">Таблица.</param>
        /// <param name="row">Строка.</param>
        /// <param name="cell">Ячейка.</param>
        /// <param name="value">Значение.</param>
        public static void SetCellValue(this DataSet dataSet, Int32 table, Int32 row, String cell, Object value)
        {
            // Out-of-range table or row indexes, an unknown column or a null DataSet make this a
            // silent no-op instead of an exception.
            if (dataSet == null ||
              table < 0 || table >= dataSet.Tables.Count ||
              row < 0 || row >= dataSet.Tables[table].Rows.Count ||
              !dataSet.Tables[table].Rows[row].Table.Columns.Contains(cell))
                return;

            dataSet.Tables[table].Rows[row][cell] = value;
        }

        /// <summary>
        /// Установить значение ячейки в данном датасете.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="table">Таблица.</param>
        /// <param name="row">Строка.</param>
        /// <param name="cell">Ячейка.</param>
        /// <param name="value">Значение.</param>
        public static void SetCellValue(this DataSet dataSet, String table, Int32 row, String cell, Object value)
        {
            // IndexOf returns -1 for an unknown table, which the range check turns into a no-op.
            dataSet.SetCellValue(dataSet.Tables.IndexOf(table), row, cell, value);
        }

        /// <summary>
        /// Установить значение ячейки в данном датасете.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="table">Таблица.</param>
        /// <param name="row">Строка.</param>
        /// <param name="cell">Ячейка.</param>
        /// <param name="value">Значение.</param>
        public static String SetCellValue(this DataSet dataSet, String table, Int32 row, String cell, String value, Boolean checkValue)
        {
            // Truncation applies only when checkValue is set and the column has a limit. MaxLength
            // -1, the ADO.NET default, means unlimited and skips this. For example, MaxLength 10
            // and a 12-character value keep the first 10 characters.
            if (checkValue && dataSet.Tables.Contains(table) && dataSet.Tables[table].Columns.Contains(cell) && value.Length >= dataSet.Tables[table].Columns[cell].MaxLength && dataSet.Tables[table].Columns[cell].MaxLength >= 0)
            {
                value = value.Substring(0, dataSet.Tables[table].Columns[cell].MaxLength);
            }

            dataSet.SetCellValue(dataSet.Tables.IndexOf(table), row, cell, (Object)value);

            // The possibly truncated value is returned even when the table or row was not found
            // and nothing was written.
            return value;
        }

        /// <summary>
        /// Получить значение ячейки в данном датасете.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="table">Таблица.</param>
        /// <param name="row">Строка.</param>
        /// <param name="cell">Ячейка.</param>
        /// <returns>Значение в ячейке.</returns>
        public static Object GetCellValue(this DataSet dataSet, Int32 table, Int32 row, String cell)
        {
            return dataSet.GetCellValue(table, row, cell, DBNull.Value);
        }

        /// <summary>
        /// Получить значение ячейки в данном датасете.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="table">Таблица.</param>
        /// <param name="row">Строка.</param>
        /// <param name="cell">Ячейка.</param>
        /// <returns>Значение в ячейке.</returns>
        public static Object GetCellValue(this DataSet dataSet, String table, Int32 row, String cell)
        {
            return dataSet.GetCellValue(dataSet.Tables.IndexOf(table), row, cell, DBNull.Value);
        }

        /// <summary>
        /// Получить значение ячейки в данном датасете.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="table">Таблица.</param>
        /// <param name="row">Строка.</param>
        /// <param name="cell">Ячейка.</param>
        /// <param name="defaultValue">Значение по умолчанию.</param>
        /// <returns>Значение в ячейке.</returns>
        public static Object GetCellValue(this DataSet dataSet, Int32 table, Int32 row, String cell, Object defaultValue)
        {
            // Every miss returns defaultValue. With the shorter overloads this is DBNull, so
            // callers cannot tell a missing cell from an empty one.
            if (dataSet == null ||
              table < 0 || table >= dataSet.Tables.Count ||
              row < 0 || row >= dataSet.Tables[table].Rows.Count ||
              !dataSet.Tables[table].Rows[row].Table.Columns.Contains(cell))
                return defaultValue;

            Object val = dataSet.Tables[table].Rows[row][cell];
            // A stored DBNull is also replaced by defaultValue.
            return val != DBNull.Value ? val : defaultValue;
        }

        /// <summary>
        /// Получить значение ячейки в данном датасете.
        /// </summary>
        /// <param name="dataSet">Датасет.</param>
        /// <param name="table">Таблица.</param>
        /// <param name="row">Строка.</param>
        /// <param name="cell">Ячейка.</param>
        /// <param name="defaultValue">Значение по умолчанию.</param>
        /// <returns>Значение в ячейке.</returns>
        public static Object GetCellValue(this DataSet dataSet, String table, Int32 row, String cell, Object defaultValue)
        {
            // This checks the table by name. An unknown name returns defaultValue instead of
            // throwing.
            if (dataSet == null ||
              !dataSet.Tables.Contains(table) ||
              row < 0 || row >= dataSet.Tables[table].Rows.Count ||
              !dataSet.Tables[table].Rows[row].Table.Columns.Contains(cell))
                return defaultValue;

            Object val = dataSet.Tables[table].Rows[row][cell];
            return val != DBNull.Value ? val : defaultValue;
        }

        /// <summary>
        /// Вызвать метод <see cref="DataRow.EndEdit()"/> для всех
        /// строк данных в датасете.
        /// </summary>
        public static void RowsEndEdit(this DataSet dataSet)
        {
            foreach (DataRow row in
              dataSet.Tables.Cast<DataTable>()
                .SelectMany(table => table.Rows.Cast<DataRow>()))
            {
                // EndEdit commits edits still pending from BeginEdit, so the proposed values
                // become current and count as changes.
                row.EndEdit();
            }
        }

        /// <summary>
        /// Была ли изменена таблица.
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public static Boolean HasChanges2(this DataSet ds)
        {
            // GetChanges returns null when nothing has changed, hence the null check.
            DataSet dc = ds.GetChanges();
            return (dc != null &&
                    dc.Tables.Cast<DataTable>().Any(table => table.HasChanges2()));
        }

        public static void SetExtendedProperties(this DataSet data, XDocument schema)
        {
            data.SetDecimalProperties(schema);            
        }

        private static void SetDecimalProperties(this DataSet data, XDocument schema)
        {
            var decDescriptions = schema.GetDecimalDescriptions();
            foreach (var description in decDescriptions)
            {
                // Schema entries whose table or column is absent from the DataSet are skipped.
                if (!data.Tables.Contains(description.TableName))
                    continue;

                if (!data.Tables[description.TableName].Columns.Contains(description.ColumnName))
                    continue;

                // ExtendedProperties rejects duplicate keys. Calling SetExtendedProperties twice
                // on the same DataSet throws ArgumentException.
                data.Tables[description.TableName].Columns[description.ColumnName]
                    .ExtendedProperties.Add("TotalDigits", description.TotalDigits);
                data.Tables[description.TableName].Columns[description.ColumnName]
                    .ExtendedProperties.Add("FractionDigits", description.FractionDigits);
            }
        }

        public static void NewRows(this DataSet data)
        {
            foreach (DataTable table in data.Tables)
            {
                // Each table gets one new row holding the column defaults. Rows.Add throws if a
                // non-null column has no default.
                table.Rows.Add(table.NewRow());
            }
        }
    }
        
    /// <summary>
    /// Digit limits are kept as the strings read from the schema. They are not parsed.
    /// </summary>
    public class DecimalDescription
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string TotalDigits { get; set; }
        public string FractionDigits { get; set; }
    }
}
