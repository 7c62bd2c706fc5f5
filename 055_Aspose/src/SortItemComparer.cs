using System.Collections;

/// <summary>
/// Non-generic comparer that casts both arguments to SortItem and defers to
/// RegionCombiner.CompareSortItems.
/// </summary>
internal sealed class SortItemComparer : IComparer
{
    public int Compare(object x, object y)
    {
        return RegionCombiner.CompareSortItems((SortItem) x, (SortItem) y);
    }
}
