using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Allabex.DbClient.DataSchema
{
    /// <summary>
    /// Description of a table: its name and its columns.
    /// </summary>
    [Serializable]
    public class TableSchema
    {
        public TableSchema()
        {
            Columns = new ColumnSchemaCollection();
        }

        public TableSchema(string tableName) : this()
        {
            TableName = tableName;
        }

        public string TableName { get; set; }

        public ColumnSchemaCollection Columns { get; set; }

        public int Count => Columns.Count;

        /// <summary>
        /// The column of that name; null when the table has none. Setting adds or replaces it.
        /// </summary>
        public ColumnSchema this[string columnName]
        {
            get => columnName != null && Columns.TryGetValue(columnName, out var column) ? column : null;
            set => Columns[columnName] = value;
        }

        /// <summary>
        /// Whether the table has a column of that name; false for a null name.
        /// </summary>
        /// <summary>
        /// The columns in their order.
        /// </summary>
        public List<ColumnSchema> ToList()
        {
            return Columns.Values.ToList();
        }

        public bool Contains(string columnName)
        {
            return Columns.ContainsKey(columnName);
        }

        /// <summary>
        /// PostgreSQL declarations of the columns by column name, e.g. "\"name\" text"; with
        /// withDefaults the defaults of the columns are declared too.
        /// </summary>
        public Dictionary<string, string> GetColumnsDeclaration(bool withDefaults)
        {
            var declarations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var column in Columns.Values)
            {
                var declaration = "\"" + column.ColumnName + "\" " + column.ToPgAwareString(DataSourceTypes.PostgreSql);
                if (withDefaults && column.DefaultValue != null)
                    declaration += " default '" + Convert.ToString(column.DefaultValue, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'::" + column.ToPgAwareString(DataSourceTypes.PostgreSql);
                declarations[column.ColumnName] = declaration;
            }
            return declarations;
        }

        /// <summary>
        /// The description of the table as rows of a description table, one row per column,
        /// with only the columns the filter passes (all when there is no filter).
        /// </summary>
        public DataTable ToDataTable(Func<ColumnSchema, bool> filter = null)
        {
            var table = new DataTable(TableName);
            table.Columns.AddRange(ColumnSchema.GetDataColumns());
            foreach (var column in Columns.Values.Where(c => filter == null || filter(c)))
            {
                var row = table.NewRow();
                column.WriteTo(row);
                table.Rows.Add(row);
            }
            return table;
        }

        public override string ToString()
        {
            return TableName + " (" + string.Join(", ", Columns.Keys) + ")";
        }
    }
}
