using System;
using System.Data;

namespace Allabex.Core.EOD.Models
{
    /// <summary>
    /// The place of a value in a row of a document: the column a transform element reads and
    /// writes, as named in the transform template.
    /// </summary>
    public class DocNavigator
    {
        public DocNavigator(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; private set; }

        /// <summary>
        /// The value of the column in <paramref name="row"/>; null when the row's table has no
        /// such column.
        /// </summary>
        public object GetValue(DataRow row)
        {
            return row.Table.Columns.Contains(ColumnName) ? row[ColumnName] : null;
        }

        /// <summary>
        /// Writes <paramref name="value"/> (null as DBNull) into the column of <paramref name="row"/>.
        /// </summary>
        public void SetValue(DataRow row, object value)
        {
            row[ColumnName] = value ?? DBNull.Value;
        }

        public static implicit operator DocNavigator(string columnName)
        {
            return new DocNavigator(columnName);
        }

        public override string ToString()
        {
            return ColumnName;
        }
    }
}
