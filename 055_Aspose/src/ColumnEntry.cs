/// <summary>
/// Pairs a LayoutNode2 with an integer index; both fields are public and mutable.
/// </summary>
internal sealed class ColumnEntry
{
    public LayoutNode2 node;
    public int index;
}
