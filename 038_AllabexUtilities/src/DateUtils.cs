using System.Globalization;

namespace Allabex.Utilities;

public static class DateUtils {
    /// <summary>
    /// The date as database text, yyyy-mm-dd hh:mi:ss.mmm (ODBC canonical with milliseconds, SQL Server style 121).
    /// </summary>
    public static string ToDBFormatString(DateTime date) =>
        date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
}
