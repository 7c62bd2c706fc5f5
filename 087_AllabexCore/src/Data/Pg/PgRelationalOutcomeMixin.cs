using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;

namespace Allabex.Core.Data.Pg
{
    /// <summary>
    /// PostgreSQL column declarations for table schemas and data tables. A declaration is the
    /// quoted column name followed by its type, e.g. "\"name\" text default 'x'".
    /// </summary>
    public static class PgRelationalOutcomeMixin
    {
        private const string COLUMN_ID = "__id";
        private const string COLUMN_VALUES = "values";

        /// <summary>
        /// The PostgreSQL type of a column with values of the .NET type, with the default when one
        /// is given and "not null" when allowDbNull is false. The service column __id is an
        /// integer filled from a sequence, and the column "values" holds the row as jsonb.
        /// </summary>
        public static string GetColumnPgType(this string columnName, Type type, object defaultValue, bool allowDbNull = true)
        {
            if (string.Equals(columnName, COLUMN_ID, StringComparison.OrdinalIgnoreCase))
                return "serial";
            if (string.Equals(columnName, COLUMN_VALUES, StringComparison.OrdinalIgnoreCase))
                return "jsonb";
            var pgType = ColumnSchema.GetPgType(type);
            var declaration = pgType;
            if (defaultValue != null && !(defaultValue is DBNull))
                declaration += " default " + ToPgLiteral(defaultValue) + "::" + pgType;
            if (!allowDbNull)
                declaration += " not null";
            return declaration;
        }

        /// <summary>
        /// Declarations of the columns of the schema by column name. The service column __id is
        /// declared as a sequence-filled integer, as the primary key when declaredIdColumn is set;
        /// with declaredMergingColumn the defaults of the columns are declared too.
        /// originDataSourceType is the server the list came from.
        /// </summary>
        public static Dictionary<string, string> GetColumnsDeclarationPg(this TableSchema tableSchema, DataSourceTypes originDataSourceType,
            bool declaredIdColumn, bool declaredMergingColumn)
        {
            var declarations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var column in tableSchema.Columns.Values)
            {
                string type;
                if (string.Equals(column.ColumnName, COLUMN_ID, StringComparison.OrdinalIgnoreCase))
                    type = declaredIdColumn ? "serial primary key" : "serial";
                else if (string.Equals(column.ColumnName, COLUMN_VALUES, StringComparison.OrdinalIgnoreCase))
                    type = "jsonb";
                else
                {
                    type = column.ToPgAwareString(originDataSourceType);
                    if (declaredMergingColumn && column.DefaultValue != null && !(column.DefaultValue is DBNull))
                        type += " default " + ToPgLiteral(column.DefaultValue) + "::" + column.ToPgAwareString(originDataSourceType);
                }
                declarations[column.ColumnName] = "\"" + column.ColumnName + "\" " + type;
            }
            return declarations;
        }

        /// <summary>
        /// Declarations of the columns of the data table by column name; with withDefaults the
        /// defaults of the columns are declared too.
        /// </summary>
        public static Dictionary<string, string> GetColumnsDeclarationPg(this DataTable table, bool withDefaults)
        {
            var declarations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataColumn column in table.Columns)
            {
                declarations[column.ColumnName] = "\"" + column.ColumnName + "\" " +
                    column.ColumnName.GetColumnPgType(column.DataType, withDefaults ? column.DefaultValue : null);
            }
            return declarations;
        }

        private static string ToPgLiteral(object value)
        {
            if (value is bool flag)
                return flag ? "true" : "false";
            if (value is DateTime moment)
                return "'" + moment.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
            return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }
    }
}
