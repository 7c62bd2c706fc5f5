using System;
using System.Data;

namespace Allabex.DbClient.DataSchema
{
    /// <summary>
    /// Data tables made from table schemas.
    /// </summary>
    public static class DataReaderExtender
    {
        /// <summary>
        /// An empty data table with a column of the schema's type and default for every column of
        /// the schema, in the schema's order.
        /// </summary>
        public static DataTable CreateDataTableBySchema(this TableSchema tableSchema)
        {
            var table = new DataTable(tableSchema.TableName);
            foreach (var column in tableSchema.Columns.Values)
            {
                var type = column.DataType2 == typeof(Array) ? typeof(object) : column.DataType2;
                var dataColumn = new DataColumn(column.ColumnName, type)
                {
                    Caption = column.Caption ?? column.ColumnName,
                    AllowDBNull = true
                };
                if (column.DefaultValue != null)
                    dataColumn.DefaultValue = column.DefaultValue;
                table.Columns.Add(dataColumn);
            }
            return table;
        }
    }
}
