using System.Data;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Helpers of the document macros for the tables and rows of documents.
    /// </summary>
    public static class MacroUtils
    {
        /// <summary>
        /// Copies into the target row the values of the source row's columns that the target's table
        /// also has (by name); the target's other columns keep their values.
        /// </summary>
        public static void CopyRow(DataRow source, DataRow target)
        {
            foreach (DataColumn column in source.Table.Columns)
            {
                if (target.Table.Columns.Contains(column.ColumnName))
                    target[column.ColumnName] = source[column];
            }
        }
    }
}
