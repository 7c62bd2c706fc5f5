using System;
using System.Data;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Typed reads of data row fields.
    /// </summary>
    public static class DataRowExtensions
    {
        /// <summary>
        /// The field's value as an integer (a null field is not accepted).
        /// </summary>
        public static int FieldInt(this DataRow row, string columnName)
        {
            return Convert.ToInt32(row[columnName]);
        }

        /// <summary>
        /// The rows of all the child relations of the row's table that refer to the row.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<DataRow> ChildRows(this DataRow row)
        {
            foreach (DataRelation relation in row.Table.ChildRelations)
            {
                foreach (var child in row.GetChildRows(relation))
                    yield return child;
            }
        }
    }
}
