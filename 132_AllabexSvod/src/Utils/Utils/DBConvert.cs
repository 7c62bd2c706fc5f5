using System;
using System.Globalization;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Values read from the data base (a field of a row) in the type asked for; a missing value (null or DBNull) gives the default.
    /// </summary>
    public static class DBConvert
    {
        public static int ToInt32(object value, int defaultValue)
        {
            return value == null || value is DBNull ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static DateTime ToDateTime(object value, DateTime defaultValue)
        {
            return value == null || value is DBNull ? defaultValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }
    }
}
