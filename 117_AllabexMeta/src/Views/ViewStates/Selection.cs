namespace Allabex.Meta.Views.ViewStates
{
    /// <summary>
    /// How rows of a dictionary are chosen: one row, or checked rows (with their child rows, or at least one).
    /// </summary>
    public enum Selection
    {
        Single,
        Multi,
        /// <summary>Checked rows with the rows under them.</summary>
        MultiRecurse,
        /// <summary>Checked rows; at least one must be checked.</summary>
        MultiLimited
    }
}
