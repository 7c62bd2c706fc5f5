/// <summary>
/// Walks a row's columns from the last one backwards through previous siblings. Once current
/// becomes null the position counts as at the start, and from then on MovePreviousItem no longer
/// moves and returns false.
/// </summary>
internal sealed class BackwardIterator : ShapeEnumerator
{
    internal BackwardIterator(RowLayout row) : base(row)
    {
        this.current = row.GetLastColumn();
    }

    internal override bool MovePreviousItem()
    {
        if (!this.IsAtStart)
        {
            this.current = this.current.GetPreviousSibling();
        }
        return !this.IsAtStart;
    }

    protected override bool HasPrevious
    {
        get
        {
            return (this.IsAtStart || !((ColumnLayout2) this.current).IsTerminal());
        }
    }

    protected override bool IsAtStart
    {
        get
        {
            return (this.current == null);
        }
    }
}
