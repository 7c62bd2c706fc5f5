namespace Allabex.Core.Views
{
    /// <summary>
    /// How the check marks of a grid's rows are set.
    /// </summary>
    public enum CheckingMode
    {
        SelectAll,
        UnSelectAll,
        BetweenRecords,
        CurrentTillEnd,
        Inverse,
        StartTillCurrent,

        // The names the grid commands use (GridTasks); the same modes as above.
        CheckAll = SelectAll,
        UnCheckAll = UnSelectAll,
        CheckInverse = Inverse,
        CheckFromStartTillCurrent = StartTillCurrent,
        CheckFromCurrenttTillEnd = CurrentTillEnd,
        CheckBeetwenSelected = BetweenRecords,
        /// <summary>All checks are cleared (the same as UnSelectAll).</summary>
        ClearAll = UnSelectAll
    }
}
