namespace Allabex.DbClient.Interfaces
{
    /// <summary>
    /// How the rows of a list are matched: the key columns, the close code that names a record and
    /// the unique close code that names a record among equal close codes.
    /// </summary>
    public interface IDataAdjuster
    {
        /// <summary>
        /// Columns that identify a row; empty entries are skipped by the callers.
        /// </summary>
        string[] KeyColumns { get; }

        string CloseCode { get; }

        string CloseCodeUnique { get; }

        /// <summary>
        /// Column the rows of two sets are merged on.
        /// </summary>
        string MergingCode { get; }
    }
}
