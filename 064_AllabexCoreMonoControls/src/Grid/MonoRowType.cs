namespace Allabex.Core.MonoControls.Grid
{
    /// <summary>
    /// DataRow is zero and is the default row type.
    /// </summary>
    public enum MonoRowType
    {
        DataRow,
        GroupByRow,
        SummaryRow,
        FilterRow,
        /// <summary>The data row (the name the grid's callers use for DataRow).</summary>
        Data = DataRow
    }
}
