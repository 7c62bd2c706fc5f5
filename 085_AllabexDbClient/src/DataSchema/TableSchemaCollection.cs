using System;
using System.Collections.Generic;

namespace Allabex.DbClient.DataSchema
{
    /// <summary>
    /// Schemas of the tables of a result, in the order of the tables.
    /// </summary>
    [Serializable]
    public class TableSchemaCollection : List<TableSchema>
    {
        public TableSchemaCollection()
        {
        }

        public TableSchemaCollection(IEnumerable<TableSchema> schemas) : base(schemas)
        {
        }

        public TableSchema ItemByIndex(int index)
        {
            return this[index];
        }

        /// <summary>
        /// The table schema with the name given, or null.
        /// </summary>
        public TableSchema this[string tableName]
        {
            get { return Find(table => table.TableName == tableName); }
        }

        /// <summary>
        /// Whether a table schema has the name given.
        /// </summary>
        public bool Contains(string tableName)
        {
            return Exists(table => table.TableName == tableName);
        }
    }
}
