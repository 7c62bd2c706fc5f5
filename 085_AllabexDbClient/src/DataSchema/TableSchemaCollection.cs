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
    }
}
