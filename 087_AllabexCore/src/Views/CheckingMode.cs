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
        StartTillCurrent
    }
}
