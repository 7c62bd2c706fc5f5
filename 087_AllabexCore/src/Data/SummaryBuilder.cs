namespace Allabex.Core.Data
{
    /// <summary>
    /// Names of the columns of column totals.
    /// </summary>
    public static class SummaryBuilder
    {
        /// <summary>
        /// Beginning of the name of the column with the total of a column; set for all lists of
        /// the process.
        /// </summary>
        public static string PREFIX_COL_SUM = "sum_";
    }
}
