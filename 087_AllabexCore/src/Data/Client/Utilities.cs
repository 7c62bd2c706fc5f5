using System;
using Allabex.DbClient;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// Conversions of values as the database servers give them.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// A link (row key) as text, the same for every server: a GUID (or Oracle's RAW(16) bytes)
        /// in the "D" form, upper case; other values as their invariant text; null for null or DBNull.
        /// </summary>
        public static string ToGuidString(object value, DataSourceTypes dataSourceType)
        {
            if (value == null || value is DBNull)
                return null;
            var bytes = value as byte[];
            if (bytes != null && bytes.Length == 16)
                return new Guid(bytes).ToString("D").ToUpperInvariant();
            if (value is Guid)
                return ((Guid)value).ToString("D").ToUpperInvariant();
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
