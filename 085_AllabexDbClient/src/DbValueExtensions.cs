using System;

namespace Allabex.DbClient
{
    /// <summary>
    /// Checks of values read from or written to the database.
    /// </summary>
    public static class DbValueExtensions
    {
        /// <summary>
        /// True for null and <see cref="DBNull"/>.
        /// </summary>
        public static bool IsNullOrDBNull(this object value)
        {
            return value == null || value is DBNull;
        }

        /// <summary>
        /// True for null, <see cref="DBNull"/> and a value whose text is empty.
        /// </summary>
        public static bool IsNullOrDBNullOrEmpty(this object value)
        {
            return value == null || value is DBNull || string.IsNullOrEmpty(Convert.ToString(value));
        }
    }
}
