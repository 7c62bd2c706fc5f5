/*
 * Extension methods for DataColumn. GetSqlType turns a column's CLR data type into a SQL column
 * type name, and Copy builds a new column with some of a column's settings so it can be added to
 * another table, as DataTableUtils.Join does.
 */
using System;
using System.Data;
using System.Linq;

namespace Allabex.Smev.Utils.Utils
{
    public static class DataColumnUtils
    {
        /// <summary>
        /// The DataType must match one of the listed types exactly. Any other type, such as long or
        /// double, reaches the ArgumentException at the end.
        /// </summary>
        public static string GetSqlType(this DataColumn column)
        {
            Type type = column.DataType;

            if (type == typeof(byte))
            {
                return "tinyint";
            }
            if (type == typeof(short))
            {
                return "smallint";
            }
            if (type == typeof(int))
            {
                return "int";
            }
            if (type == typeof(decimal))
            {
                // Precision comes from the TotalDigits and FractionDigits extended properties only
                // when both exist. For example, 10 and 3 give decimal(10,3); otherwise the result
                // is decimal(17,2).
                return column.ExtendedProperties.Contains("TotalDigits") && column.ExtendedProperties.Contains("FractionDigits")
                           ? String.Format("decimal({0},{1})", column.ExtendedProperties["TotalDigits"], column.ExtendedProperties["FractionDigits"])
                           : "decimal(17,2)";
            }
            if (type == typeof(string))
            {
                // MaxLength is -1 when unset, which gives varchar(254); a MaxLength of 50 gives
                // varchar(50).
                return String.Format("varchar({0})", column.MaxLength > -1 ? column.MaxLength : 254);
            }
            if (type == typeof(DateTime))
            {
                return "datetime";
            }
            if (type == typeof(bool))
            {
                return "bit";
            }
            if (type == typeof(Guid))
            {
                return "uniqueidentifier";
            }


            throw new ArgumentException(String.Format("Невозможно привести тип {0} к SQL типу", column.DataType), "column");
        }

        /// <summary>
        /// Создает копию колонки
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public static DataColumn Copy(this DataColumn column)
        {
            // Only these six properties are copied; Expression, ExtendedProperties and the rest
            // keep their defaults, and the new column belongs to no table.
            var copyCol = new DataColumn
                              {
                                  DataType = column.DataType,
                                  ColumnName = column.ColumnName,
                                  AllowDBNull = column.AllowDBNull,
                                  DefaultValue = column.DefaultValue,
                                  MaxLength = column.MaxLength,
                                  ReadOnly = column.ReadOnly
                              };
            return copyCol;
        }
    }
}
