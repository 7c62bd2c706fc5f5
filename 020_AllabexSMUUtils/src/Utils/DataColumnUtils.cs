/*
 * Maps a DataColumn's .NET type to an SQL type name, and copies a column's basic schema into a new
 * column that belongs to no table.
 */
using System;
using System.Data;

namespace Allabex.SMU.Utils.Utils
{
    public static class DataColumnUtils
    {
        public static String GetSqlType(this DataColumn column)
        {
            Type columnType = column.DataType;

            if (columnType == typeof(byte))
            {
                return "tinyint";
            }

            if (columnType == typeof(Int16))
            {
                return "smallint";
            }

            if (columnType == typeof(Int32))
            {
                return "int";
            }

            if (columnType == typeof(Decimal))
            {
                // Precision and scale come from the TotalDigits and FractionDigits extended
                // properties when both exist; for example, 10 and 4 give decimal(10,4). Otherwise
                // the result is decimal(17,2).
                return (column.ExtendedProperties.Contains("TotalDigits") &&
                        column.ExtendedProperties.Contains("FractionDigits")
                           ? String.Format("decimal({0},{1})",
                                           column.ExtendedProperties["TotalDigits"],
                                           column.ExtendedProperties["FractionDigits"])
                           : "decimal(17,2)");
            }

            if (columnType == typeof(String))
            {
                // A MaxLength of -1 means the column has no limit and maps to varchar(254). A
                // limit of 50 gives varchar(50).
                return String.Format("varchar({0})", (column.MaxLength > -1 ? column.MaxLength : 254));
            }

            if (columnType == typeof(DateTime))
            {
                return "datetime";
            }

            if (columnType == typeof(Boolean))
            {
                return "bit";
            }

            if (columnType == typeof(Guid))
            {
                return "uniqueidentifier";
            }

            // Any other type, such as Int64 or Double, throws.
            throw new ArgumentException(String.Format("Невозможно привести тип {0} к SQL типу", column.DataType),
                                        "column");
        }

        /// <summary>
        /// Only the listed properties are copied and ExtendedProperties are not, so GetSqlType on a
        /// copied decimal column gives decimal(17,2).
        /// </summary>
        public static DataColumn Copy(this DataColumn column)
        {
            return new DataColumn
                   {
                       DataType = column.DataType,
                       ColumnName = column.ColumnName,
                       AllowDBNull = column.AllowDBNull,
                       DefaultValue = column.DefaultValue,
                       MaxLength = column.MaxLength,
                       ReadOnly = column.ReadOnly,
                   };
        }
    }
}
