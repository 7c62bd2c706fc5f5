/// <summary>
/// Walks a row's columns forwards. The first MoveNextItem call fetches the row's first column, and
/// later calls step to the next sibling.
/// </summary>
internal sealed class ForwardIterator : ShapeEnumerator
{
    internal ForwardIterator(RowLayout row) : base(row)
    {
    }

    /// <summary>
    /// Returns false as soon as the column just reached reports itself terminal, so a caller
    /// looping on the result stops there.
    /// </summary>
    internal override bool MoveNextItem()
    {
        if (!this.HasCurrent)
        {
            this.current = ((RowLayout) this.container).GetFirstColumn();
        }
        else if (!this.IsAtEnd)
        {
            this.current = this.current.GetNextSibling();
        }
        return !this.IsAtEnd;
    }

    protected override bool HasCurrent
    {
        get
        {
            return this.current != null;
        }
    }

    protected override bool IsAtEnd
    {
        get
        {
            return this.HasCurrent && ((ColumnLayout2) this.current).IsTerminal();
        }
    }
}
