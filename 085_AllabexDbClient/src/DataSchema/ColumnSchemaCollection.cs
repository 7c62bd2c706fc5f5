using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.DbClient.DataSchema
{
    /// <summary>
    /// Columns of a table schema by name, in the order they were added; names are compared
    /// without regard to case, and a column can also be reached by its position.
    /// </summary>
    [Serializable]
    public class ColumnSchemaCollection : Dictionary<string, ColumnSchema>
    {
        public ColumnSchemaCollection() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// The column at the position, in the order of adding.
        /// </summary>
        public ColumnSchema this[int index] => Values.ElementAt(index);

        /// <summary>
        /// Whether a column of that name is present; false for a null name.
        /// </summary>
        public new bool ContainsKey(string key)
        {
            return key != null && base.ContainsKey(key);
        }
    }
}
