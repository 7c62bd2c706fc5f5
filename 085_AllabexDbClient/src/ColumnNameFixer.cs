using System.Globalization;

namespace Allabex.DbClient
{
    /// <summary>
    /// Brings column names to the one spelling the cache tables use: lower case, as PostgreSQL
    /// folds unquoted names; leading and trailing blanks are dropped.
    /// </summary>
    public static class ColumnNameFixer
    {
        public static string FixColumnNameCase(this string columnName)
        {
            return columnName?.Trim().ToLower(CultureInfo.InvariantCulture);
        }
    }
}
