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
        ClearAll = UnSelectAll,

        // The names the dictionary lists' batch marking uses (BaseDictionaryPresenter).
        DoingAll = SelectAll,
        ClearingAll = UnSelectAll,

        // The names the tree views use (DocumentTreeView.CheckNodes) for the same modes on the
        // siblings of the active node; the cascading ones set the nodes' children too.
        All = SelectAll,
        Clear = UnSelectAll,
        Invert = Inverse,
        Down = BetweenRecords,
        Up = CurrentTillEnd,
        InvertUp = StartTillCurrent,
        AllCascade = StartTillCurrent + 1,
        ClearCascade = StartTillCurrent + 2
    }
}
