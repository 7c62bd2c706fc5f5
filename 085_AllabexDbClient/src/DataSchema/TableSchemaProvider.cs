using System;
using System.Data;

namespace Allabex.DbClient.DataSchema
{
    /// <summary>
    /// Builds table schemas from tables that describe columns row by row.
    /// </summary>
    public static class TableSchemaProvider
    {
        /// <summary>
        /// The schema described by the table. With isSchemaTable the table is the schema table of a
        /// data reader (GetSchemaTable: ColumnName, ColumnOrdinal, DataType, AllowDBNull,
        /// ColumnSize, DataTypeName); otherwise it is a description table whose rows
        /// <see cref="ColumnSchema.ReadFrom"/> reads.
        /// </summary>
        public static TableSchema CreateSchema(DataTable table, bool isSchemaTable = true)
        {
            var schema = new TableSchema(table?.TableName);
            if (table == null)
                return schema;

            foreach (DataRow row in table.Rows)
            {
                ColumnSchema column;
                if (isSchemaTable)
                {
                    column = new ColumnSchema
                    {
                        ColumnName = (string)row["ColumnName"],
                        ColumnOrdinal = Convert.ToInt32(row["ColumnOrdinal"]),
                        DataType2 = row["DataType"] as Type ?? typeof(object),
                        AllowDBNull = !table.Columns.Contains("AllowDBNull") || row["AllowDBNull"] is DBNull || Convert.ToBoolean(row["AllowDBNull"]),
                        MaxLength = table.Columns.Contains("ColumnSize") && !(row["ColumnSize"] is DBNull) ? Convert.ToInt32(row["ColumnSize"]) : -1,
                        DataTypeName = table.Columns.Contains("DataTypeName") ? row["DataTypeName"] as string : null
                    };
                    column.Caption = column.ColumnName;
                }
                else
                {
                    column = ColumnSchema.ReadFrom(row);
                }
                if (!string.IsNullOrEmpty(column.ColumnName))
                    schema.Columns[column.ColumnName] = column;
            }
            return schema;
        }
    }
}
