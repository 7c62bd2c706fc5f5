namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// Names of the columns the loaders of the data base give.
    /// </summary>
    public static class SqlConstants
    {
        /// <summary>The column of the date (of a version of the budget tree and the like).</summary>
        public static class DateColumnName
        {
            public const string DATE_COLUMN_NAME = "DATE";
        }
    }
}
