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
    }
}
